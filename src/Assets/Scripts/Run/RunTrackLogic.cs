/*
 * Builds an endless road out of pooled track pieces and fills each piece with pickups and hazards.
 * Start creates every piece (each wrapped in a nested Track with its own waypoint path) and every
 * item up front. ManualInit then lays a start piece plus one piece ahead. Each time the car's
 * trigger calls ProcessTrackPassedByTrigger, runningTrack moves to its next link, its path goes to
 * carLogic, one old piece returns to its idle parent and, 0.2 s later, CreateTrack appends another
 * piece. The name returned through delegateMakeNameByMode chooses the pool, the heading change and
 * the item layout, while itemLastPosition, line and straitCount carry item spacing from piece to
 * piece. Start must have finished (trackLoad set) before ManualInit, since GetTrack searches pools
 * filled there.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RunTrackLogic:MonoBehaviour
{
	/// <summary>
	/// Receives the waypoint path of whichever piece becomes running, through SetPath in
	/// ProcessTrackPassedByTrigger and SetPathForContinuePlay.
	/// </summary>
	public RunCarLogic carLogic;
	
	/// <summary>
	/// Indexes TrackCountByLevel, so it must stay within 0..14. MakeTrackName raises it by one at
	/// each pitin boundary below the last entry, and CreateItem reads it to pick traps.
	/// </summary>
	public int trackLevel;
	/// <summary>
	/// Theme index 0..2. It selects the pooled piece variant in GetTrack, the bolt pool in GetBolt
	/// and trap0 versus trap1 in GetTrap0. MakeTrackName sets it to 1 when trackLevel reaches 2 and
	/// to 2 when trackLevel reaches 4.
	/// </summary>
	public int trackType;
	
	/// <summary>
	/// Shared counter appended to every Track's path object name, so each instantiated path gets a
	/// distinct name.
	/// </summary>
	static int cloneIndex = 0;
	
	/// <summary>
	/// One bolt prefab per trackType; Start builds a 220-object pool from each.
	/// </summary>
	public GameObject[] prefabBolt;
	public GameObject prefabBattery;
	
	//item
	public GameObject prefabXBox1;
	public GameObject prefabBlock1;
	public GameObject prefabWing;
	public GameObject prefabBomb;
	public GameObject prefabCloud;
	
	public GameObject prefabTire;
	public GameObject prefabTrap0;
	public GameObject prefabTrap1;
	public GameObject prefabTrap2;
	public GameObject prefabTrap3;
	public GameObject prefabTrap4;
	public GameObject prefabTrap5;
	public GameObject prefabTrapTutorial;
	public GameObject prefabBus;
	public GameObject prefabCoin0;
	public GameObject prefabMotor;
	public GameObject prefabRandomBox;
	/// <summary>
	/// Two tile prefabs picked by FindAndSetTrack: index 1 on a chance roll and on the point right
	/// after a successful roll, otherwise index 0.
	/// </summary>
	public GameObject[] prefabSpecialTiles;
	public GameObject prefabXBattery2L;
	public GameObject prefabXBattery2R;
	public GameObject prefabXBatteryMoveC;
	public GameObject prefabXBatteryMoveL;
	public GameObject prefabXBatteryMoveR;
	
	public GameObject prefabTrackPitin;
	
	/// <summary>
	/// Indexed by trackType 0..2, like each prefabTrack array below; Start reads entries 0, 1 and 2
	/// of each.
	/// </summary>
	public GameObject[] prefabTrackStart;
	public GameObject prefabTrackStartTutorial;
	public GameObject prefabTrackE0Tutorial;
	public GameObject prefabTrackN0Tutorial;
	public GameObject prefabTrackN01Tutorial;
	public GameObject[] prefabTrackE00;
	public GameObject[] prefabTrackE01;
	public GameObject[] prefabTrackN00;
	public GameObject[] prefabTrackN01;
	public GameObject[] prefabTrackN10;
	public GameObject[] prefabTrackN11;
	public GameObject[] prefabTrackN20;
	public GameObject[] prefabTrackN21;
	public GameObject[] prefabTrackW00;
	public GameObject[] prefabTrackW01;
	
    private GameObject cloneTrackPitin;
    
	private GameObject[] cloneTrackStart = new GameObject[3];
    private GameObject cloneTrackStartTutorial;
    /// <summary>
    /// Five clones per theme for each pooled piece name, addressed as [trackType][uniqueIndex];
    /// GetTrack cycles through the five with the matching n/e/w index field.
    /// </summary>
    private GameObject[][] cloneTrackN00List = new GameObject[3][];
    private GameObject[][] cloneTrackN01List = new GameObject[3][];
    private GameObject[][] cloneTrackN10List = new GameObject[3][];
    private GameObject[][] cloneTrackN11List = new GameObject[3][];
    private GameObject[][] cloneTrackN20List = new GameObject[3][];
    private GameObject[][] cloneTrackN21List = new GameObject[3][];
    private GameObject[][] cloneTrackE00List = new GameObject[3][];
    private GameObject[][] cloneTrackE01List = new GameObject[3][];
    private GameObject[][] cloneTrackW00List = new GameObject[3][];
    private GameObject[][] cloneTrackW01List = new GameObject[3][];
    
    private GameObject cloneTrackE0Tutorial;
    private GameObject cloneTrackN0Tutorial;
    private GameObject cloneTrackN01Tutorial;
    
    /// <summary>
    /// Limit checked by CreateNextTrack, which compares it against trackList.Count, so at 1 each
    /// CreateTrack call appends exactly one piece.
    /// </summary>
    private int maxTracks = 1;   
    /// <summary>
    /// Length of a piece and the distance between the centres of consecutive pieces. Item positions
    /// are fractions of it, so 0 maps to -175 and 1 to +175 from the centre.
    /// </summary>
    private float trackSize = 350f;   
    
    /// <summary>
    /// Idle parents: pieces and items wait here between uses, while a laid piece is parented to
    /// this object and its items to the piece model.
    /// </summary>
    public Transform parentCloneTrack;
    public Transform parentCloneItem;
    
    /// <summary>
    /// trackList is the live chain in travel order, from the oldest kept piece to the newest.
    /// trackRealList holds every pooled Track and is only added to in Start and searched
    /// afterwards.
    /// </summary>
    private List<Track> trackList = new List<Track>();
    private List<Track> trackRealList = new List<Track>();    
    
    /// <summary>
    /// Round-robin cursors into the five clones of each pooled name for the current trackType;
    /// GetTrack advances them and ResetTrackIndex zeroes them when the theme changes.
    /// </summary>
    private int n00Index;
    private int n01Index;
    private int n10Index;
    private int n11Index;
    private int n20Index;
    private int n21Index;
    
    private int w00Index;
    private int w01Index;
    private int e00Index;
    private int e01Index;
    
	/// <summary>
	/// Piece the car is currently on. ProcessTrackPassedByTrigger moves it to its next link, so a
	/// piece must already exist ahead of it when the trigger fires.
	/// </summary>
	private Track runningTrack;
    
    /// <summary>
    /// Step, as a fraction of trackSize, between consecutive items inside a run: 0.014 × 350 = 4.9
    /// units.
    /// </summary>
    private readonly float coingap = 0.014f; //5
    /// <summary>
    /// Step at the start of a run or at a lane change: 0.04 × 350 = 14 units, doubled when the lane
    /// jumps from one edge to the other.
    /// </summary>
    private readonly float linegap = 0.04f; //15
    
	/// <summary>
	/// Slot counter within the current layout. Slot = straitCount % MaxCoinByLine decides lane
	/// changes and item kind, and every layout method resets it to 0 when done.
	/// </summary>
	private int straitCount = 0;
    /// <summary>
    /// Current lane -1, 0 or 1, offset 0.9 units per lane across the piece. It is kept between
    /// pieces, so the first lane change on a new piece compares against the last lane used.
    /// </summary>
    private int line = 0;
    /// <summary>
    /// Slots per run. In CreateItem, slot 0 starts a run on a new lane, slots 5, 6 and 7 hold
    /// special items, and slots 0 to 4 hold bolts or coins.
    /// </summary>
    private readonly int MaxCoinByLine = 8;
    
    /// <summary>
    /// Normal pieces per level before a pitin: when the counter since the last pitin reaches
    /// TrackCountByLevel[trackLevel], that piece becomes a pitin. Level 0 thus yields 8 other
    /// pieces, then the pitin as the 9th.
    /// </summary>
    public int[] TrackCountByLevel = {9,9,14,14,14,19,19,19,19,24,24,24,24,24,24};
    /// <summary>
    /// Tutorial level 0 length: counts 1, 2 and 3 produce the three tutorial pieces and count 4 the
    /// pitin.
    /// </summary>
    public int TrackCountTutorial = 4;        
    
    /// <summary>
    /// Every 5th count since a pitin becomes a turn or event piece instead of a plain N0 piece.
    /// </summary>
    public readonly int EventTrackIndexByLevel = 5;
    
    /// <summary>
    /// Counts pieces named since the last pitin. MakeTrackName increments it before choosing, so
    /// during CreateItem it already holds the count of the piece being filled.
    /// </summary>
    private int noramlTrackCountAfterPitin = 0;
    
    //item
    private int boltIndex = 0;
	/// <summary>
	/// Each pool has a round-robin cursor like this one, advanced by its Get method and wrapped to
	/// 0 at the pool length.
	/// </summary>
	private int wingIndex = 0;
	private int bombIndex = 0;
	private int cloudIndex = 0;
	private int tireIndex = 0;
    private int motorIndex = 0;
	private int coin0Index = 0;
	private int trap0Index = 0;
	private int trap1Index = 0;
	private int trap2Index = 0;
	private int trap3Index = 0;
	private int trap4Index = 0;
	private int trap5Index = 0;
	private int busIndex = 0;
	private int randomBoxIndex = 0;
    private int batteryIndex = 0;
    private int xbattery2LIndex = 0;
    private int xbattery2RIndex = 0;
    private int xbatteryMoveLIndex = 0;
    private int xbatteryMoveCIndex = 0;
    private int xbatteryMoveRIndex = 0;
    
    //item Clone
    private GameObject[][] cloneBoltList;
	/// <summary>
	/// Fixed-size item pools filled in Start. A Get call hands out the object at the cursor, so a
	/// pool of 10 yields the same object again on the 11th call.
	/// </summary>
	private GameObject[] cloneWingList;
	private GameObject[] cloneBombList;
	private GameObject[] cloneCloudList;
	private GameObject[] cloneBatteryList;
	private GameObject[] cloneBattery1List;
	private GameObject[] cloneTireList;
    private GameObject[] cloneMotorList;
	private GameObject[] cloneCoin0List;
	private GameObject[] cloneTrap0List;
	private GameObject[] cloneTrap1List;
	private GameObject[] cloneTrap2List;
	private GameObject[] cloneTrap3List;
	private GameObject[] cloneTrap4List;
	private GameObject[] cloneTrap5List;
	private GameObject[] cloneBusList;
	private GameObject[] cloneRandomBoxList;
    private GameObject[] cloneXBattery2LList;
    private GameObject[] cloneXBattery2RList;
    private GameObject[] cloneXBatteryMoveLList;
    private GameObject[] cloneXBatteryMoveCList;
    private GameObject[] cloneXBatteryMoveRList;
    private GameObject cloneTrapTutorial;
    
    /// <summary>
    /// Fraction along the piece where the last layout stopped. CreateItem and CreateItemForBegin
    /// start from it, and values above 1 mean items spilled past the piece end.
    /// </summary>
    private float itemLastPosition;
    
    private bool requestPitin = false;
    
    public bool RequestPitin
    {
        get
        {
            return requestPitin;
        }
        set
        {
            requestPitin = value;
        }
    }
	
    /// <summary>
    /// Naming strategy that CreateNextTrack calls for each new piece; Start binds it to
    /// MakeTrackName.
    /// </summary>
    private DelegateMakeNameByMode delegateMakeNameByMode;
    
	/// <summary>
	/// Heading a piece leaves toward. CreateNextTrack maps North to +z, East to +x, South to -z and
	/// West to -x, with yaw 0, 90, 180 and 270.
	/// </summary>
	public enum DIRECTION
	{
		North,
		East,
        South,
		West
	}

   	
    /// <summary>
    /// Set in Awake to the latest instance so other objects can reach the track logic statically.
    /// </summary>
    public static RunTrackLogic self = null;
       
    /// <summary>
    /// Becomes true only at the end of Start, once every pool exists; GetTrack cannot find pieces
    /// before that.
    /// </summary>
    public bool trackLoad;
    /// <summary>
    /// Set when an N1, N2, E0 or W0 piece gets its items, and cleared by InitTrack. Until it is
    /// set, CreateItem puts a battery instead of trap0 on the centre lane at level 0.
    /// </summary>
    public bool isPassFirstEvent = false;
   	
	void Awake()
	{	
        self = this;
	}
	
	/// <summary>
	/// Creates every piece and item up front. Each pooled track clone gets a Track wrapper whose
	/// path object is attached at the origin and later moved with the model.
	/// </summary>
	void Start()
	{
        // Seeds from the current millisecond, so the seed takes one of 1000 values.
        UnityEngine.Random.seed = DateTime.Now.Millisecond;
        // Random.Range with int arguments excludes the upper bound, so lanes are -1, 0 or 1; every
        // lane pick in this class uses the same call shape.
        line = UnityEngine.Random.Range(-1,2);
        
		// For each theme i, five clones of each of the ten pooled piece kinds: 3 × 10 × 5 = 150
		// Track wrappers.
		for(int i=0;i<3;i++)
		{
			cloneTrackN00List[i] = new GameObject[5];
			for(int j=0;j<cloneTrackN00List[i].Length;j++)
			{
                cloneTrackN00List[i][j] = (GameObject)Instantiate(prefabTrackN00[i],Vector3.zero,Quaternion.identity);
                cloneTrackN00List[i][j].transform.parent = parentCloneTrack;   
 	      
                // The name decides which path prefab the Track loads and which layout
                // CreateTrackModel picks; type and uniqueIndex are the keys GetTrack matches.
                Track t = new Track("TrackN00");
                t.model = cloneTrackN00List[i][j];   
                t.AttachPath();
                t.type = i;
                t.uniqueIndex = j;
                trackRealList.Add(t);				
			}    
			
			cloneTrackN01List[i] = new GameObject[5];
			for(int j=0;j<cloneTrackN01List[i].Length;j++)
			{
                cloneTrackN01List[i][j] = (GameObject)Instantiate(prefabTrackN01[i],Vector3.zero,Quaternion.identity);
                cloneTrackN01List[i][j].transform.parent = parentCloneTrack;     
	            
                Track t = new Track("TrackN01");
                t.model = cloneTrackN01List[i][j];   
                t.AttachPath();
                t.type = i;
                t.uniqueIndex = j;
                trackRealList.Add(t);			
            }  	
            
            cloneTrackN10List[i] = new GameObject[5];
			for(int j=0;j<cloneTrackN10List[i].Length;j++)
			{
                cloneTrackN10List[i][j] = (GameObject)Instantiate(prefabTrackN10[i],Vector3.zero,Quaternion.identity);
                cloneTrackN10List[i][j].transform.parent = parentCloneTrack;   
         
                Track t = new Track("TrackN10");
                t.model = cloneTrackN10List[i][j];   
                t.AttachPath();
                t.type = i;
                t.uniqueIndex = j;
                trackRealList.Add(t);				
			}    
			
			cloneTrackN11List[i] = new GameObject[5];
			for(int j=0;j<cloneTrackN11List[i].Length;j++)
			{
                cloneTrackN11List[i][j] = (GameObject)Instantiate(prefabTrackN11[i],Vector3.zero,Quaternion.identity);
                cloneTrackN11List[i][j].transform.parent = parentCloneTrack;     
	          
                Track t = new Track("TrackN11");
                t.model = cloneTrackN11List[i][j];   
                t.AttachPath();
                t.type = i;
                t.uniqueIndex = j;
                trackRealList.Add(t);			
            } 
            
            cloneTrackN20List[i] = new GameObject[5];
			for(int j=0;j<cloneTrackN10List[i].Length;j++)
			{
                cloneTrackN20List[i][j] = (GameObject)Instantiate(prefabTrackN20[i],Vector3.zero,Quaternion.identity);
                cloneTrackN20List[i][j].transform.parent = parentCloneTrack;   
         
                Track t = new Track("TrackN20");
                t.model = cloneTrackN20List[i][j];   
                t.AttachPath();
                t.type = i;
                t.uniqueIndex = j;
                trackRealList.Add(t);				
			}    
			
			cloneTrackN21List[i] = new GameObject[5];
			for(int j=0;j<cloneTrackN21List[i].Length;j++)
			{
                cloneTrackN21List[i][j] = (GameObject)Instantiate(prefabTrackN21[i],Vector3.zero,Quaternion.identity);
                cloneTrackN21List[i][j].transform.parent = parentCloneTrack;     
	          
                Track t = new Track("TrackN21");
                t.model = cloneTrackN21List[i][j];   
                t.AttachPath();
                t.type = i;
                t.uniqueIndex = j;
                trackRealList.Add(t);			
            } 
            
			cloneTrackE00List[i] = new GameObject[5];
			for(int j=0;j<cloneTrackE00List[i].Length;j++)
			{
                cloneTrackE00List[i][j] = (GameObject)Instantiate(prefabTrackE00[i],Vector3.zero,Quaternion.identity);
                cloneTrackE00List[i][j].transform.parent = parentCloneTrack;   
 	               
                Track t = new Track("TrackE00");
                t.model = cloneTrackE00List[i][j];   
                t.AttachPath();
                t.type = i;
                t.uniqueIndex = j;
                trackRealList.Add(t);				
			}  	
			
			cloneTrackE01List[i] = new GameObject[5];
			for(int j=0;j<cloneTrackE01List[i].Length;j++)
			{
                cloneTrackE01List[i][j] = (GameObject)Instantiate(prefabTrackE01[i],Vector3.zero,Quaternion.identity);
                cloneTrackE01List[i][j].transform.parent = parentCloneTrack;     

                Track t = new Track("TrackE01");
                t.model = cloneTrackE01List[i][j];   
                t.AttachPath();
                t.type = i;
                t.uniqueIndex = j;
                trackRealList.Add(t);		
            } 
            
			cloneTrackW00List[i] = new GameObject[5];
			for(int j=0;j<cloneTrackW00List[i].Length;j++)
			{
                cloneTrackW00List[i][j] = (GameObject)Instantiate(prefabTrackW00[i],Vector3.zero,Quaternion.identity);
                cloneTrackW00List[i][j].transform.parent = parentCloneTrack;   
 	               
                Track t = new Track("TrackW00");
                t.model = cloneTrackW00List[i][j];   
                t.AttachPath();
                t.type = i;
                t.uniqueIndex = j;
                trackRealList.Add(t);				
			}  	
			
			cloneTrackW01List[i] = new GameObject[5];
			for(int j=0;j<cloneTrackW01List[i].Length;j++)
			{
                cloneTrackW01List[i][j] = (GameObject)Instantiate(prefabTrackW01[i],Vector3.zero,Quaternion.identity);
                cloneTrackW01List[i][j].transform.parent = parentCloneTrack;     

                Track t = new Track("TrackW01");
                t.model = cloneTrackW01List[i][j];   
                t.AttachPath();
                t.type = i;
                t.uniqueIndex = j;
                trackRealList.Add(t);		
            } 		
      
		}
		
		// Pitin and tutorial pieces exist once each; GetTrack finds the pitin by name alone for
		// every theme.
		cloneTrackPitin = Instantiate(prefabTrackPitin);                        
        cloneTrackPitin.transform.parent = parentCloneTrack;  
        
		Track trackPitin = new Track("TrackPitin");
                trackPitin.model =cloneTrackPitin;   
                trackPitin.AttachPath();
                trackRealList.Add(trackPitin);
               
        cloneTrackE0Tutorial = Instantiate(prefabTrackE0Tutorial);                        
        cloneTrackE0Tutorial.transform.parent = parentCloneTrack; 
		Track trackE0Tutorial = new Track("TrackE0Tutorial");
                trackE0Tutorial.model =cloneTrackE0Tutorial;   
                trackE0Tutorial.AttachPath();
                trackRealList.Add(trackE0Tutorial);
 		
 		// One start piece per theme, each with uniqueIndex 0, which is the index GetTrack uses for
 		// names outside its switch.
 		for(int i=0;i<3;i++)
 		{
            cloneTrackStart[i] = Instantiate(prefabTrackStart[i]);
	        cloneTrackStart[i].transform.parent = parentCloneTrack;  
	        
	        Track t = new Track("TrackStart");
	        t.model = cloneTrackStart[i];
	        t.AttachPath();
	        t.type = i;
	        t.uniqueIndex = 0;
	        trackRealList.Add(t);
 		}
 		
        // These two tutorial wrappers keep the default type and uniqueIndex of 0. GetTrack matches
        // them through its general branch, comparing those values against trackType and index 0.
        cloneTrackStartTutorial = Instantiate(prefabTrackStartTutorial);
        cloneTrackStartTutorial.transform.parent = parentCloneTrack;   
	          
        Track trackStartTutorial = new Track("TrackStartTutorial");
        trackStartTutorial.model = cloneTrackStartTutorial;   
        trackStartTutorial.AttachPath();
        trackRealList.Add(trackStartTutorial);   	 
        
        cloneTrackN0Tutorial = Instantiate(prefabTrackN0Tutorial);      
        cloneTrackN0Tutorial.transform.parent = parentCloneTrack;   
	          
        Track trackN0Tutorial = new Track("TrackN0Tutorial");
        trackN0Tutorial.model = cloneTrackN0Tutorial;   
        trackN0Tutorial.AttachPath();
        trackRealList.Add(trackN0Tutorial);
        
        cloneTrackN01Tutorial = Instantiate(prefabTrackN01Tutorial);      
        cloneTrackN01Tutorial.transform.parent = parentCloneTrack;   
	          
        Track trackN01Tutorial = new Track("TrackN01Tutorial");
        trackN01Tutorial.model = cloneTrackN01Tutorial;   
        trackN01Tutorial.AttachPath();
        trackRealList.Add(trackN01Tutorial);
 		
        // Item pools. Each object is renamed to its prefab name, dropping the (Clone) suffix that
        // Instantiate adds.
        cloneBombList = new GameObject[10];
        for(int i=0;i<cloneBombList.Length;i++)
        {
            cloneBombList[i] = (GameObject)Instantiate(prefabBomb,Vector3.zero,Quaternion.identity);
            cloneBombList[i].transform.parent = parentCloneItem;
            cloneBombList[i].name = prefabBomb.name;
        }   
        
        cloneCloudList = new GameObject[10];
        for(int i=0;i<cloneCloudList.Length;i++)
        {
            cloneCloudList[i] = (GameObject)Instantiate(prefabCloud,Vector3.zero,Quaternion.identity);
            cloneCloudList[i].transform.parent = parentCloneItem;
            cloneCloudList[i].name = prefabCloud.name;
        }
          
        // 100 batteries: slot 7 side lanes, the low-level centre lane, the bus fallback and
        // several pickup rolls all draw from this pool.
        cloneBatteryList = new GameObject[100];
        for(int i=0;i<cloneBatteryList.Length;i++)
        {
            cloneBatteryList[i] = (GameObject)Instantiate(prefabBattery,Vector3.zero,Quaternion.identity);
            cloneBatteryList[i].transform.parent = parentCloneItem;
            cloneBatteryList[i].name = prefabBattery.name;
        }   
        
        cloneXBattery2LList = new GameObject[10];
        for(int i=0;i<cloneXBattery2LList.Length;i++)
        {
            cloneXBattery2LList[i] = (GameObject)Instantiate(prefabXBattery2L,Vector3.zero,Quaternion.identity);
            cloneXBattery2LList[i].transform.parent = parentCloneItem;
            cloneXBattery2LList[i].name = prefabXBattery2L.name;
        }  
        
        cloneXBattery2RList = new GameObject[10];
        for(int i=0;i<cloneXBattery2RList.Length;i++)
        {
            cloneXBattery2RList[i] = (GameObject)Instantiate(prefabXBattery2R,Vector3.zero,Quaternion.identity);
            cloneXBattery2RList[i].transform.parent = parentCloneItem;
            cloneXBattery2RList[i].name = prefabXBattery2R.name;
        }  
        
        cloneXBatteryMoveLList = new GameObject[10];
        for(int i=0;i<cloneXBatteryMoveLList.Length;i++)
        {
            cloneXBatteryMoveLList[i] = (GameObject)Instantiate(prefabXBatteryMoveL,Vector3.zero,Quaternion.identity);
            cloneXBatteryMoveLList[i].transform.parent = parentCloneItem;
            cloneXBatteryMoveLList[i].name = prefabXBatteryMoveL.name;
        }  
        
        cloneXBatteryMoveCList = new GameObject[10];
        for(int i=0;i<cloneXBatteryMoveCList.Length;i++)
        {
            cloneXBatteryMoveCList[i] = (GameObject)Instantiate(prefabXBatteryMoveC,Vector3.zero,Quaternion.identity);
            cloneXBatteryMoveCList[i].transform.parent = parentCloneItem;
            cloneXBatteryMoveCList[i].name = prefabXBatteryMoveC.name;
        } 
        
        cloneXBatteryMoveRList = new GameObject[10];
        for(int i=0;i<cloneXBatteryMoveRList.Length;i++)
        {
            cloneXBatteryMoveRList[i] = (GameObject)Instantiate(prefabXBatteryMoveR,Vector3.zero,Quaternion.identity);
            cloneXBatteryMoveRList[i].transform.parent = parentCloneItem;
            cloneXBatteryMoveRList[i].name = prefabXBatteryMoveR.name;
        } 
         
        cloneWingList = new GameObject[20];
        for(int i=0;i<cloneWingList.Length;i++)
        {
            cloneWingList[i] = (GameObject)Instantiate(prefabWing,Vector3.zero,Quaternion.identity);
            cloneWingList[i].transform.parent = parentCloneItem;
            cloneWingList[i].name = prefabWing.name;
        }
        
        cloneTireList = new GameObject[30];
        for(int i=0;i<cloneTireList.Length;i++)
        {
            cloneTireList[i] = (GameObject)Instantiate(prefabTire,Vector3.zero,Quaternion.identity);
            cloneTireList[i].transform.parent = parentCloneItem;
            cloneTireList[i].name = prefabTire.name;
        }

        cloneMotorList = new GameObject[30];
        for(int i=0;i<cloneMotorList.Length;i++)
        {
            cloneMotorList[i] = (GameObject)Instantiate(prefabMotor,Vector3.zero,Quaternion.identity);
            cloneMotorList[i].transform.parent = parentCloneItem;
            cloneMotorList[i].name = prefabMotor.name;
        }
        
        cloneCoin0List = new GameObject[150];
        for(int i=0;i<cloneCoin0List.Length;i++)
        {
            cloneCoin0List[i] = (GameObject)Instantiate(prefabCoin0,Vector3.zero,Quaternion.identity);
            cloneCoin0List[i].transform.parent = parentCloneItem;
            cloneCoin0List[i].name = prefabCoin0.name;
        }
        
        cloneTrap0List = new GameObject[70];
        for(int i=0;i<cloneTrap0List.Length;i++)
        {
            cloneTrap0List[i] = (GameObject)Instantiate(prefabTrap0,Vector3.zero,Quaternion.identity);
            cloneTrap0List[i].transform.parent = parentCloneItem;
            cloneTrap0List[i].name = prefabTrap0.name;
        }
        
        cloneTrap1List = new GameObject[70];
        for(int i=0;i<cloneTrap1List.Length;i++)
        {
            cloneTrap1List[i] = (GameObject)Instantiate(prefabTrap1,Vector3.zero,Quaternion.identity);
            cloneTrap1List[i].transform.parent = parentCloneItem;
            cloneTrap1List[i].name = prefabTrap1.name;
        }
 
        cloneTrap2List = new GameObject[50];
        for(int i=0;i<cloneTrap2List.Length;i++)
        {
            cloneTrap2List[i] = (GameObject)Instantiate(prefabTrap2,Vector3.zero,Quaternion.identity);
            cloneTrap2List[i].transform.parent = parentCloneItem;
            cloneTrap2List[i].name = prefabTrap2.name;
        } 
 
        cloneTrap3List = new GameObject[20];
        for(int i=0;i<cloneTrap3List.Length;i++)
        {
            cloneTrap3List[i] = (GameObject)Instantiate(prefabTrap3,Vector3.zero,Quaternion.identity);
            cloneTrap3List[i].transform.parent = parentCloneItem;
            cloneTrap3List[i].name = prefabTrap3.name;
        }       
        
        cloneTrap4List = new GameObject[20];
        for(int i=0;i<cloneTrap4List.Length;i++)
        {
            cloneTrap4List[i] = (GameObject)Instantiate(prefabTrap4,Vector3.zero,Quaternion.identity);
            cloneTrap4List[i].transform.parent = parentCloneItem;
            cloneTrap4List[i].name = prefabTrap4.name;
        }      
        
        cloneTrap5List = new GameObject[20];
        for(int i=0;i<cloneTrap5List.Length;i++)
        {
            cloneTrap5List[i] = (GameObject)Instantiate(prefabTrap5,Vector3.zero,Quaternion.identity);
            cloneTrap5List[i].transform.parent = parentCloneItem;
            cloneTrap5List[i].name = prefabTrap5.name;
        } 
        
        cloneBusList = new GameObject[5];
        for(int i=0;i<cloneBusList.Length;i++)
        {
            cloneBusList[i] = (GameObject)Instantiate(prefabBus,Vector3.zero,Quaternion.identity);
            cloneBusList[i].transform.parent = parentCloneItem;
            cloneBusList[i].name = prefabBus.name;
        } 
        
        // Three bolt pools of 220, one per theme; GetBolt draws from the one matching trackType
        // with a single shared cursor.
        cloneBoltList = new GameObject[3][];
        for(int j=0;j<3;j++)
        {
            cloneBoltList[j] = new GameObject[220];
	        for(int i=0;i<cloneBoltList[j].Length;i++)
	        {
	            cloneBoltList[j][i] = (GameObject)Instantiate(prefabBolt[j],Vector3.zero,Quaternion.identity);
	            cloneBoltList[j][i].transform.parent = parentCloneItem;
	            cloneBoltList[j][i].name = prefabBolt[j].name;
	        }
        }
        
        cloneRandomBoxList = new GameObject[20];
        for(int i=0;i<cloneRandomBoxList.Length;i++)
        {
            cloneRandomBoxList[i] = (GameObject)Instantiate(prefabRandomBox,Vector3.zero,Quaternion.identity);
            cloneRandomBoxList[i].transform.parent = parentCloneItem;
            cloneRandomBoxList[i].name = prefabRandomBox.name;
        } 
        
        
        cloneTrapTutorial = (GameObject)Instantiate(prefabTrapTutorial,Vector3.zero,Quaternion.identity);
        cloneTrapTutorial.transform.parent = parentCloneItem;
        cloneTrapTutorial.name = prefabTrapTutorial.name;

        // Binds the naming strategy; MakeTrackNameForMaximun has the same signature.
        delegateMakeNameByMode = new DelegateMakeNameByMode(MakeTrackName);
		
        trackLoad = true;
	}
	
     	
    /// <summary>
    /// Lays the first two pieces: the start piece for the current theme (or the tutorial start in
    /// PITIN tutorial mode), then one piece ahead via CreateTrack. It assumes trackList is empty,
    /// since CreateTrack extends its last element.
    /// </summary>
    private void InitTrack(RunMainLogic.RUSH_MODE mode)
    {        
        isPassFirstEvent = false;
        string name = "TrackStart";
        
        if(mode == RunMainLogic.RUSH_MODE.PITIN && RunMainLogic.self.isTutorial)
        {
	         name = "TrackStartTutorial";
         }
         
		// For start names GetTrack keeps index 0, so the wrapper matched by name, trackType and
		// index 0 is returned.
		Track t = GetTrack(name);
        trackList.Add(t);
        CreateTrackModel(t); 
        CreateTrack();        
    }
    
    /// <summary>
    /// Last name produced by MakeTrackName or MakeTrackNameForMaximun; both methods write it before
    /// returning it.
    /// </summary>
    private string lastTrackName = "TrackStart";
   	
    /// <summary>
    /// Entry point for a run: builds the first pieces and makes the first one running. The car path
    /// is not set here.
    /// </summary>
    public void ManualInit(RunMainLogic.RUSH_MODE mode)
    {
        InitTrack(mode);
        runningTrack = trackList[0];       
    }
    
    /// <summary>
    /// Returns the pooled Track for a name. For the ten pooled names it takes the current cursor as
    /// index and advances it, wrapping after 5, so consecutive requests for TrackN00 give clones 0,
    /// 1, 2, 3, 4, 0. Names outside the switch use the index argument.
    /// </summary>
    private Track GetTrack(string name, int index = 0)
	{
       	switch(name)
	    {
	    case "TrackN00":
	    	   index = n00Index;
	           n00Index++;
	           if(n00Index >= cloneTrackN00List[trackType].Length)
	           {
	               n00Index = 0;
	           }
	           break;
	    case "TrackN01":
	    		index = n01Index;
	            n01Index++;
	            if(n01Index >= cloneTrackN01List[trackType].Length)
	            {
	                n01Index = 0;
	            }
	            break;  
	    case "TrackN10":
       	index = n10Index;
           n10Index++;
           if(n10Index >= cloneTrackN10List[trackType].Length)
           {
               n10Index = 0;
           }
           break;
        case "TrackN11":
        	index = n11Index;
            n11Index++;
            if(n11Index >= cloneTrackN11List[trackType].Length)
            {
                n11Index = 0;
            }
            break; 
            
	    case "TrackN20":
       	index = n20Index;
           n20Index++;
           if(n20Index >= cloneTrackN20List[trackType].Length)
           {
               n20Index = 0;
           }
           break;
        case "TrackN21":
        	index = n21Index;
            n21Index++;
            if(n21Index >= cloneTrackN21List[trackType].Length)
            {
                n21Index = 0;
            }
            break;
            
        case "TrackE00":
        	index = e00Index;
            e00Index++;
            if(e00Index >= cloneTrackE00List[trackType].Length)
            {
                e00Index = 0;
            }
            break;  
	    case "TrackE01":
        	index = e01Index;
            e01Index++;
            if(e01Index >= cloneTrackE01List[trackType].Length)
            {
                e01Index = 0;
            }
            break;     
            
        case "TrackW00":
        	index = w00Index;
            w00Index++;
            if(w00Index >= cloneTrackW00List[trackType].Length)
            {
                w00Index = 0;
            }
            break;  
	    case "TrackW01":
        	index = w01Index;
            w01Index++;
            if(w01Index >= cloneTrackW01List[trackType].Length)
            {
                w01Index = 0;
            }
            break; 
        }

        // Linear scan of all wrappers. The pitin, E0 tutorial and N0 tutorial pieces match on name
        // alone; every other name must also match trackType and index.
        foreach(Track t in trackRealList)
        {

        	if(name.Equals("TrackPitin"))
        	{
	            if(t.trackName.Equals(name))
	            {
	            	return t;
	            }
	        }
	        else if(name.Equals("TrackE0Tutorial"))
	        {
	            if(t.trackName.Equals(name))
	            {
	            	return t;
	            }
	        }
	        else if(name.Equals("TrackN0Tutorial"))
	        {
	            if(t.trackName.Equals(name))
	            {
	            	return t;
	            }
 	      }
            else
            {
	            if(t.type == trackType && t.uniqueIndex == index)
	            {
	            	if(t.trackName.Equals(name))
	            	{
	            		return t;
	            	}
	            }
	        }
        }
        // Null when nothing matches, for example for an unknown name; callers use the result
        // without a check.
        Debug.Log("!GetTrack Error! "+name);
        return null;
    }
    
    /// <summary>
    /// Signature shared by MakeTrackName and MakeTrackNameForMaximun.
    /// </summary>
    private delegate string DelegateMakeNameByMode();
   
   	/// <summary>
   	/// Appends one piece after the current last (named by the delegate), then places it and lays
   	/// its items. After CreateNextTrack, the last element is that new piece.
   	/// </summary>
   	private void CreateTrack()
    {    
        CreateNextTrack(trackList[trackList.Count-1]);
        CreateTrackModel(trackList[trackList.Count-1]); 
    }
    
    /// <summary>
    /// Deferred CreateTrack, started by name from ProcessTrackPassedByTrigger, so the new piece
    /// appears 0.2 s after the car enters the next one.
    /// </summary>
    IEnumerator TaskCreateTrackDelay()
    {
        yield return new WaitForSeconds(0.2f);   
        
       CreateTrack();
    }
    
    /// <summary>
    /// Restarts the chain after a continue. Every live piece and item goes back to its idle parent,
    /// trackList empties, and a fresh N00 or N01 piece is laid with one more ahead. runningTrack
    /// still points at the old piece until SetPathForContinuePlay runs.
    /// </summary>
    public void ContinuePlay()
    {
        for(int i=0;i<trackList.Count;i++)
        {
            // Reparenting is all it takes to park an item; its pool slot is handed out again later
            // by the Get methods.
            for(int j=trackList[i].itemList.Count-1;j>=0;j--)
            {
              trackList[i].itemList[j].transform.parent = parentCloneItem;
            }
            trackList[i].itemList.Clear();
            trackList[i].itemList.TrimExcess();
            trackList[i].model.transform.parent = parentCloneTrack;
        }       

        trackList.Clear();
        
        // 0 or 1 with equal chance.
        int variant = UnityEngine.Random.Range(0,2);
        string name;
        if(variant == 0)
        {
            name = "TrackN00";
        }
        else
        {
            name = "TrackN01";
        }
        
        // The pooled Track keeps the position, rotation and direction from its last use, and
        // CreateTrackModel places it there.
        Track t = GetTrack(name);
        trackList.Add(t);
        
        // Zeroed so the countdown to the next pitin restarts from this piece.
        noramlTrackCountAfterPitin= 0;
        
        CreateTrackModel(t);
        CreateTrack();
        
    }
    
    /// <summary>
    /// Second step of a continue, after ContinuePlay: makes the new first piece running and hands
    /// its path to the car, with false as the second argument.
    /// </summary>
    public void SetPathForContinuePlay()
    {
        runningTrack = trackList[0];
        
        carLogic.SetPath(runningTrack.pathManager,false);
    }
    
    /// <summary>
    /// Recycles at most one passed piece behind the car. The loop stops before index - 1, so the
    /// piece just behind the running one is kept; with [A, B, C, D] and C running, only A is
    /// checked.
    /// </summary>
    private void RemovePassedTrack()
    {
        int index = trackList.IndexOf(runningTrack);

        for(int i=0;i<index-1;i++)
        {
            if(trackList[i].passed)
            {
                for(int j=trackList[i].itemList.Count-1;j>=0;j--)
                {
                    trackList[i].itemList[j].transform.parent = parentCloneItem;
                }
                trackList[i].itemList.Clear();
                trackList[i].itemList.TrimExcess();
                trackList[i].model.transform.parent = parentCloneTrack;
                // RemoveAt shifts later elements down, so the loop ends after one removal.
                trackList.RemoveAt(i);
                break;
            }
        }
    }
    
    /// <summary>
    /// Called on a theme change so the new theme's clones are handed out from 0.
    /// </summary>
    private void ResetTrackIndex()
    {
        n00Index = 0;
        n01Index = 0;
        n10Index = 0;
        n11Index = 0;
        n20Index = 0;
        n21Index = 0;
        w00Index = 0;
        w01Index = 0;
        e00Index = 0;
        e01Index = 0;
    }
    
    /// <summary>
    /// Called when the car enters a new piece. The running piece is marked passed before advancing,
    /// so RemovePassedTrack can recycle it on a later call once it is far enough behind.
    /// </summary>
    public void ProcessTrackPassedByTrigger()
    {
    	//running은 트랙으로 진입한 그 순간이다
    	
		runningTrack.passed = true;
		runningTrack = runningTrack.next;
        if(MapWindowLogic.self)
        {
            MapWindowLogic.self.MoveSlider();
        }
        
        carLogic.SetPath(runningTrack.pathManager,true);
        
        RemovePassedTrack();
        // The next piece is added only after the delay, so for 0.2 s the new running piece is the
        // last one in trackList.
        StartCoroutine("TaskCreateTrackDelay");
    }
    
	/// <summary>
	/// Links one new piece after lastTrack and adds it to trackList. The recursion passes
	/// trackList.Count, which is at least 2 after the add, so with maxTracks at 1 it returns at
	/// once.
	/// </summary>
	private void CreateNextTrack(Track lastTrack,int tracksCount = 0)
	{
        if(tracksCount >= maxTracks)
        {
            return;
        }
        
  		// The delegate call also updates level, theme and the pitin counter, so it must run
  		// exactly once per piece created.
  		Track newTrack = GetTrack(delegateMakeNameByMode());
	  
	 	// The new piece's exit heading comes from its own name and the previous heading; its
	 	// placement below uses the previous heading.
	 	newTrack.SetPosition(lastTrack.direction);

		Vector3 newPosition = lastTrack.position;
		newPosition.y = 0f;
		
		Quaternion newRot = Quaternion.identity;
		// Example: a last piece at (0, 0, 700) heading East gives a new piece at (350, 0, 700)
		// with yaw 90.
		switch(lastTrack.direction)
		{
			case DIRECTION.North:
				newPosition.z += trackSize;
			break;		
			case DIRECTION.East:
				newRot = Quaternion.Euler(0,90,0);
				newPosition.x += trackSize;
			break;			
			case DIRECTION.South:
				newRot = Quaternion.Euler(0,180,0);
				newPosition.z -= trackSize;
			break;			
			case DIRECTION.West:
				newRot = Quaternion.Euler(0,270,0);
				newPosition.x -= trackSize;
			break;
		}	 			               

		newTrack.position = newPosition;   
		newTrack.rotation = newRot;   
		
		// Double links let ProcessTrackPassedByTrigger walk forward through next.
		lastTrack.next = newTrack;
		newTrack.prev = lastTrack;
		trackList.Add(newTrack);

            CreateNextTrack(newTrack,trackList.Count);
    }

    /// <summary>
    /// Names the next piece and advances the level state. Precedence: tutorial pitin at count 4,
    /// then level pitin at TrackCountByLevel[trackLevel], then tutorial pieces, then an event piece
    /// every 5th count, else TrackN00 or TrackN01. Example at level 0 outside the tutorial: counts
    /// 1 to 4 and 6 to 8 give N0 pieces, 5 gives an event piece, and 9 gives the pitin and starts
    /// level 1.
    /// </summary>
    private string MakeTrackName()
    {
        int value = 0;

        noramlTrackCountAfterPitin++;
        
        // In the tutorial the pitin comes at count 4 and moves trackLevel to 1, so the tutorial
        // branch below only runs for counts 1 to 3.
        if(RunMainLogic.self.isTutorial && trackLevel == 0 && noramlTrackCountAfterPitin == TrackCountTutorial)
        {
	       trackLevel++;
           noramlTrackCountAfterPitin = 0;
           lastTrackName = "TrackPitin";
         }
         else if(noramlTrackCountAfterPitin == TrackCountByLevel[trackLevel])
		{
			//다음 Level하기 전의 Track
			if(trackLevel < TrackCountByLevel.Length-1)
			{
				//트랙 레벨 상승
			    if(trackLevel < 15)
			    {
			        // trackLevel stops at 14, the last index of TrackCountByLevel. At 14 the count
			        // still resets, and pitins keep coming every 24 pieces.
			        trackLevel++;
                }
                
                // Each theme change happens once: level 2 switches to theme 1 and level 4 to theme
                // 2, and the cursors restart. Starting from level 0 outside the tutorial, this
                // happens on the 18th and the 46th named piece, counting pitins.
                if(trackType < 2 && trackLevel == 2)
                {
                    trackType = 1;
                    ResetTrackIndex();
                }
                else if(trackType < 2 && trackLevel == 4)
                {
                    trackType = 2;
                    ResetTrackIndex();
                }
			}
            noramlTrackCountAfterPitin= 0;
			lastTrackName = "TrackPitin";
		}
		else
		{
			// Counts 1, 2 and 3 give TrackN01Tutorial, TrackE0Tutorial and TrackN0Tutorial in that
			// order.
			if(RunMainLogic.self.isTutorial && trackLevel == 0)
			{
				if(noramlTrackCountAfterPitin == TrackCountTutorial-1)
                {
                    lastTrackName = "TrackN0Tutorial";
                }
                else if(noramlTrackCountAfterPitin == TrackCountTutorial-2)
                {
	                lastTrackName = "TrackE0Tutorial";
	            }
                else if(noramlTrackCountAfterPitin == TrackCountTutorial-3)
                {
	                lastTrackName = "TrackN01Tutorial";
	            }
            }
            else if(noramlTrackCountAfterPitin % EventTrackIndexByLevel == 0)
			{
                // Equal odds of a TrackN1x, TrackN2x, TrackE0x or TrackW0x piece; value stays 0
                // for E and W.
                int index = UnityEngine.Random.Range(0,4);

                if(index == 0)
                {
                	  lastTrackName = "TrackN";
                	  value = 1;
                }
                else if(index == 1)
                {
                	   lastTrackName = "TrackN";
                		value = 2;
                }
                else if(index == 2)
                {
                	  lastTrackName = "TrackE";
                }
                else
                {
                	  lastTrackName = "TrackW";
                }
                
                int variant = UnityEngine.Random.Range(0,2);
                
                // Example: index 0 and variant 1 give TrackN + 1 + 1 = TrackN11; index 2 and
                // variant 0 give TrackE00.
                lastTrackName = lastTrackName+value+variant;
			}
			else if(noramlTrackCountAfterPitin%2==0)
			{	                
				// Both parity branches build the same kind of name, TrackN00 or TrackN01.
				lastTrackName = "TrackN";
				
				int variant = UnityEngine.Random.Range(0,2);
				lastTrackName = lastTrackName+value+variant;
			}
			else if(noramlTrackCountAfterPitin%2==1)
			{
                lastTrackName = "TrackN";
				int variant = UnityEngine.Random.Range(0,2);
                lastTrackName = lastTrackName+value+variant;
            }
		}
        
        return lastTrackName;
    }
    
    
   
    
    /// <summary>
    /// Alternative naming with no pitin and no tutorial. Reaching TrackCountByLevel[trackLevel]
    /// raises trackLevel, raises RunMainLogic.self.runLevel while it is below 15, doubles
    /// scoreMultiple while it is below 32, then resets the count. trackType is never changed here.
    /// </summary>
    private string MakeTrackNameForMaximun()
    {
        int value = 0;

        noramlTrackCountAfterPitin++;
        
         if(noramlTrackCountAfterPitin == TrackCountByLevel[trackLevel])
		{
			//다음 Level하기 전의 Track
			if(trackLevel < TrackCountByLevel.Length-1)
			{
				//트랙 레벨 상승
			    if(trackLevel < 15)
			    {
			        trackLevel++;
                }
                
                if(RunMainLogic.self.runLevel < 15)
				{
					RunMainLogic.self.runLevel++;
				}
				
				// Doubling is blocked from 32 up, so starting from 1 the multiplier goes 2, 4, 8,
				// 16, 32 and then stays.
				if(RunMainLogic.self.scoreMultiple < 32)
				{
					RunMainLogic.self.scoreMultiple = RunMainLogic.self.scoreMultiple*2;
				}
			}
            noramlTrackCountAfterPitin= 0;
		}
        
	    // After a reset the count is 0, and 0 % 5 is 0, so the piece at each level boundary is an
	    // event piece.
	    if(noramlTrackCountAfterPitin % EventTrackIndexByLevel == 0)
		{
            int index = UnityEngine.Random.Range(0,4);

            if(index == 0)
            {
            	  lastTrackName = "TrackN";
            	  value = 1;
            }
            else if(index == 1)
            {
            	   lastTrackName = "TrackN";
            		value = 2;
            }
            else if(index == 2)
            {
            	  lastTrackName = "TrackE";
            }
            else
            {
            	  lastTrackName = "TrackW";
            }
            
            int variant = UnityEngine.Random.Range(0,2);
            
            lastTrackName = lastTrackName+value+variant;
		}
		else
		{	                
			lastTrackName = "TrackN";
			
			int variant = UnityEngine.Random.Range(0,2);
			lastTrackName = lastTrackName+value+variant;
		}

        return lastTrackName;
    }
    
    /// <summary>
    /// Places a pooled piece in the world and fills it with items, choosing the layout from the
    /// name. The Tutorial check must come first, because TrackN0Tutorial would otherwise match N0
    /// and TrackStartTutorial would match St.
    /// </summary>
    private void CreateTrackModel(Track newTrack)
    {
        newTrack.model.transform.position = newTrack.position;
        newTrack.model.transform.rotation = newTrack.rotation;
        // Parenting under this object moves the piece out of its idle parent; RemovePassedTrack
        // and ContinuePlay put it back.
        newTrack.model.transform.parent = this.transform;
        
        // Re-applies the model's pose to the path so its waypoints line up with the moved piece.
        newTrack.AttachPath();


        // FindAndSetTrack restores zero-scaled colliders and lays fresh special tiles; the E0
        // tutorial piece is left as it is.
        if(!newTrack.trackName.Equals("TrackE0Tutorial"))
        {
            FindAndSetTrack(newTrack.model.transform);
        }
        
		if(newTrack.trackName.Contains("Tutorial"))
		{
			itemLastPosition = 0;
		}
		else if(newTrack.trackName.Substring(5,2).Equals("N0"))
		{
	        // Plain straight pieces get the mixed layout of runs, traps and pickups.
	        CreateItem(newTrack);
        }
        else if(newTrack.trackName.Substring(5,2).Equals("N1"))
		{    
   	     	// Event pieces get a short lead-in of bolts, then a bolt run near their end; for E and
   	     	// W pieces the run is laid across the turn.
   	     	isPassFirstEvent = true;   	
            CreateItemForBegin(newTrack);          
            CreateItemForN(newTrack);
		}
        else if(newTrack.trackName.Substring(5,2).Equals("N2"))
		{
	      	isPassFirstEvent = true;     	
            CreateItemForBegin(newTrack);          
            CreateItemForN(newTrack);
		}
		else if(newTrack.trackName.Substring(5,2).Equals("E0"))
		{  
	     	isPassFirstEvent = true;        	  
            CreateItemForBegin(newTrack);
            CreateItemForE(newTrack);
        }
		else if(newTrack.trackName.Substring(5,2).Equals("W0"))
		{  
	       	isPassFirstEvent = true;        	  
            CreateItemForBegin(newTrack);
            CreateItemForW(newTrack);
        }
        else if(newTrack.trackName.Substring(5,2).Equals("Pi"))
        {
        	// Pitin and fever layouts restart spacing at 0 for the next piece, discarding the
        	// fever's end position.
        	CreateItemForFever(newTrack);        
        	itemLastPosition = 0;
        }        
        else if(newTrack.trackName.Substring(5,2).Equals("St"))
        {

        	// The start layout keeps its end position, so the next piece continues the spacing.
        	CreateItemStart(newTrack);      
        	          	
        }
        else if(newTrack.trackName.Substring(5,2).Equals("Fe"))
        {  
        	CreateItemForFever(newTrack);
          itemLastPosition = 0;
           
        } 
        else
        {
        	itemLastPosition = 0;
        }
        
        // Its parity decides, in CreateItem, whether items stop exactly at the piece end.
        trackCreatedCount++;
    }
    
    private readonly int MaxTrackToEvent = 2;
    /// <summary>
    /// Starts at 1 and counts every piece laid. CreateItem stops items right at the end of pieces
    /// where trackCreatedCount % MaxTrackToEvent equals 1.
    /// </summary>
    private int trackCreatedCount = 1;//event code
    
    /// <summary>
    /// Lays the main layout on an N0 piece, advancing itemPosition slot by slot from where the
    /// previous piece stopped. Each 8-slot run keeps one lane for slots 0 to 5; slots 6 and 7
    /// re-roll the lane and hold special items, as does slot 5.
    /// </summary>
    private void CreateItem(Track track)
    {        
        float angle = 0;
        bool promise = false;
        bool Strait = false;
        int tLane = UnityEngine.Random.Range(-1,2);
        int rndItem = 0;
        
        float position = 0;
        float itemPosition = 0;
        
        // Spill-over from the previous piece becomes a start position on this one: 1.06 becomes
        // 0.06, and with linegap the loop starts from 0.10 before the first slot adds its own gap.
        if(itemLastPosition > 1)
        {
	      	itemLastPosition--;
	    }

        itemPosition = itemLastPosition+linegap;
		 
		Vector3 pos;
		
		    do
			{
				
		        // Slot 0 starts a run: a new lane, a linegap (two if the lane jumps between -1 and
		        // 1), and a new rndItem that chooses bolts (0 to 7) or coins (8 or 9) for the
		        // whole run.
		        if(straitCount%MaxCoinByLine == 0)
		        {
		            tLane = UnityEngine.Random.Range(-1,2);
		            
		            if(Mathf.Abs(line-tLane)==2)
		            {
		            	itemPosition+= linegap;
		            }
		            
		            itemPosition+= linegap;
		            line = tLane;

		            rndItem = UnityEngine.Random.Range(0,10);
		        }
		        else if(straitCount%MaxCoinByLine == MaxCoinByLine-1)
		        {
		        	// Slots 7 and 6 each re-roll the lane and step a linegap, so those items can
		        	// land on any lane regardless of the run's lane.
		        	tLane = UnityEngine.Random.Range(-1,2);
		        	line = tLane;
		        	itemPosition += linegap;
		        	
		        }
		        else if(straitCount%MaxCoinByLine == MaxCoinByLine-2)
		        {
		        	tLane = UnityEngine.Random.Range(-1,2);
		        	line = tLane;
		        	itemPosition += linegap;
		        	
		        }
		        else
		        {
		        	itemPosition += coingap;
		        }

		        // On the piece before a pitin, the layout ends as soon as a slot reaches 0.9,
		        // without placing that slot. On pieces with an odd trackCreatedCount it ends as
		        // soon as a slot reaches 1. Other pieces only stop after slot 4 once at or past 1,
		        // so they can spill past the end.
		        if(noramlTrackCountAfterPitin == TrackCountByLevel[trackLevel]-1)
		        {
		        	if(itemPosition >= 0.9f)
		        	{    
				    	break;
					}
		        }
		        else if(trackCreatedCount % MaxTrackToEvent == MaxTrackToEvent-1)//event code
		        {
			        	if(itemPosition >= 1)
			        	{
							break;			        	
			        	}
		        }
				
		        pos = track.position;
				pos.y = 0.2f;
				
				// Maps the fraction to an offset from the piece centre along its heading: 0.5
				// gives 0, 0.9 gives 140.
				position = (itemPosition*trackSize) - (trackSize*0.5f);		
		
				// Yaw picks the axis and sign of the offset; the lane offset goes across the
				// heading at 0.9 units per lane, and angle turns the item to face along the piece.
				if(Mathf.Abs(track.rotation.eulerAngles.y-90f)<0.1f)
				{					
					pos.x += position;
					pos.z -= line*0.9f;
					angle = 90;
				}
				else if(Mathf.Abs(track.rotation.eulerAngles.y-270f)<1f)
				{
				   	pos.x -= position;
				   	pos.z += line*0.9f;
				   	angle = 270;
				}
				else if(Mathf.Abs(track.rotation.eulerAngles.y)<1f)
				{
				   	pos.z += position;
				   	pos.x += line*0.9f;
				   	angle = 0;
				}
				else if(Mathf.Abs(track.rotation.eulerAngles.y-180f)<1f)
				{
				   	pos.z -= position;
				   	pos.x -= line*0.9f;
				   	angle = 180;
                }				

                GameObject item = null;

				// Slot 7, on its freshly rolled lane.
				if(straitCount%MaxCoinByLine == MaxCoinByLine-1)
				{
                    int rnd = UnityEngine.Random.Range(0,100);
                    
                    // Battery chance falls with runLevel: rnd <= 30 - 2 × runLevel, so 31 of 100
                    // at runLevel 0, 21 at 5, 1 at 15 and none from 16.
                    if(rnd <= 30-RunMainLogic.self.runLevel*2)
				    {
                        item = GetBattery();
                    }
                    else if(trackLevel < 1 && line == 0)
				    {
                        // At level 0 the centre lane gets trap0 only after the first event piece
                        // and when rnd is above 50; otherwise it gets a battery.
                        if(isPassFirstEvent && rnd > 50)
                        {
				            item = GetTrap0();
				        }
                        else
                        {
				            item = GetBattery();
				        }
                    }
                    else if(line == 0)
				    {
				        // Centre-lane traps get harder with trackLevel: trap2 when rnd exceeds 90,
				        // 60 or 30 at levels 1, 2 and 3, otherwise trap0.
				        if(trackLevel == 1 && rnd > 90)
				        {
					        item = GetTrap2();
					    }
					    else if(trackLevel == 2 && rnd > 60)
					    {
					        item = GetTrap2();
					    }
					    else if(trackLevel == 3 && rnd > 30)
					    {
					        item = GetTrap2();
					    }
					    else if(trackLevel > 3)
					    {
	                        // Above level 3 a second roll splits trap3, trap4 and trap2; at
	                        // runLevel 10 those are rolls 0 to 39, 40 to 69 and 70 to 99.
	                        int rnd2 = UnityEngine.Random.Range(0,100);
                            
	                        if(rnd2 < 30+RunMainLogic.self.runLevel)
	                        {
					            item = GetTrap3();
					        }
	                        else if(rnd2 < 60+RunMainLogic.self.runLevel)
	                        {
					            item = GetTrap4();
					        }
	                        else
	                        {
					            item = GetTrap2();
					        }
					    }
					    else
					    {
		                    item = GetTrap0();
	                    }
				    }
				    else
				    {
				        item = GetBattery();
				    }
				    if(item != null)
				    {
                        item.transform.parent = track.model.transform;
		                item.transform.position = pos;
		                item.transform.rotation = Quaternion.Euler(0,angle,0);
		                track.itemList.Add(item);
                    }
				}
				else if(straitCount%MaxCoinByLine == MaxCoinByLine-2)
				{
	                // Slot 6: random box 10, tire 40, motor 40 and battery 10 out of 100.
	                int rnd = UnityEngine.Random.Range(0,100);
			
					if(rnd < 10)
					{
						item = GetRandomBox();
					}
					else if(rnd < 50)
					{
		                item = GetTire();
		            }
					else if(rnd < 90)
					{
		                item = GetMotor();
		            }
					else
					{
                        item = GetBattery();
					}
					if(item != null)
				    {

	                    item.transform.parent = track.model.transform;
	                    item.transform.position = pos;
	                    item.transform.rotation = Quaternion.Euler(0,angle,0);
	                    track.itemList.Add(item);
	                }
				}
				else if(straitCount%MaxCoinByLine == MaxCoinByLine-3)
				{
                    int rnd = UnityEngine.Random.Range(0,100);
					
					// Slot 5: hazard chance (runLevel - 2) × 6 percent, so none up to runLevel 2
					// and 48 at runLevel 10; otherwise a pickup.
					if(rnd < (RunMainLogic.self.runLevel-2)*6)
				    {
                        rnd = UnityEngine.Random.Range(0,100);
                        if(rnd < 30)
                        {
					        item = GetBomb();
                        }
                        else if(rnd < 60)
                        {
					        item = GetCloud();
                        }
				        else if(line == 0)
				        {
					        item = GetTrap5();
				        }
				        else
				        {
		                    item = GetTrap0();
	                    }
				    }
				    else
				    {
				        rnd = UnityEngine.Random.Range(0,100);
			
					    if(rnd < 10)
					    {
						    item = GetRandomBox();
						}
					    else if(rnd < 40)
					    {
		                    item = GetWing();
		                }
					    else if(rnd < 60)
					    {
		                    item = GetTire();
		                }
					    else if(rnd < 80)
					    {
		                    item = GetMotor();
		                }
					    else
					    {
                            item = GetBattery();
					    }
                    }
					if(item != null)
    				{
                        item.transform.parent = track.model.transform;
                        item.transform.position = pos;
                        item.transform.rotation = Quaternion.Euler(0,angle,0);
                        track.itemList.Add(item);
                    }
				}
				else
				{
					//Bus
					int rndBus = UnityEngine.Random.Range(10,100);
					
					// rndBus is 10 to 99, so there is no bus below runLevel 2, and promise allows
					// at most one bus per call. At runLevel 5 a slot has 40 chances in 90.
					if(!promise && rndBus < RunMainLogic.self.runLevel*10)
					{
						promise = true;
                        
                        item = GetBus();
                        item.transform.parent = track.model.transform;
                        item.transform.position = pos;
                        item.transform.rotation = Quaternion.Euler(0,angle,0);
	                    
						// GetBus does not reset scale, so the bus's zero-scaled collider children
						// are restored here.
						FindAndResetColliders(item.transform);
						
                        track.itemList.Add(item);
				    }
				    else
				    {
                        item = GetBattery();
                    }
				    
                    
					//Bolt
					if(rndItem < 8)
					{
						// The run's rndItem chooses: bolt on 0 to 7, coin on 8 or 9, placed at the
						// same spot as any bus.
						item = GetBolt();
					}
					else
					{
						item = GetCoin();
					}
                    item.transform.parent = track.model.transform;
					item.transform.position = pos;
					track.itemList.Add(item);
					
					
					// Slot 4 is the only slot where a piece without an early stop can end its
					// layout.
					if(straitCount%MaxCoinByLine == MaxCoinByLine-4)
					{
						Strait = true;
			    	}
					else
					{
						Strait = false;
					}
				}


				if(itemPosition >= 1 && Strait)
				{
					break;
				}
				
				straitCount++;
				
			}while(true);
		        	    
        // Resetting here makes every layout on the next piece begin at slot 0.
        straitCount = 0;
       	// Values above 1 carry into the next piece through the decrement at the top of CreateItem.
       	itemLastPosition = itemPosition;

    }
    
    
	/// <summary>
	/// Lead-in on event pieces: bolts from the carried-over position, one per coingap, until the
	/// position reaches 0.1. Starting from 0 with no edge-to-edge lane jump, that gives six bolts
	/// at 0.04, 0.054, 0.068, 0.082, 0.096 and 0.110.
	/// </summary>
	private void CreateItemForBegin(Track track)
    {
        int tLane = UnityEngine.Random.Range(-1,2);
        
        float position = 0;
        float itemPosition = 0;

        itemPosition = itemLastPosition;
        
		Vector3 pos;
		
	    do
		{			
           
          if(straitCount%MaxCoinByLine == 0)
          {
              tLane = UnityEngine.Random.Range(-1,2);

              if(Mathf.Abs(line-tLane)==2)
              {
              	itemPosition+= linegap;
              }
              
              itemPosition+= linegap;
              line = tLane;
          }
          else
          {
		      itemPosition += coingap;
          }
		        
          pos = track.position;
	      pos.y = 0.2f;
	      
	      position = (itemPosition*trackSize) - (trackSize*0.5f);

		if(Mathf.Abs(track.rotation.eulerAngles.y-90f)<0.1f)
		{					
			pos.x += position;
			pos.z -= line*0.9f;
		}
		else if(Mathf.Abs(track.rotation.eulerAngles.y-270f)<1f)
		{
		   	pos.x -= position;
		   	pos.z += line*0.9f;
		}
		else if(Mathf.Abs(track.rotation.eulerAngles.y)<1f)
		{
		   	pos.z += position;
		   	pos.x += line*0.9f;
		}
		else if(Mathf.Abs(track.rotation.eulerAngles.y-180f)<1f)
		{
		   	pos.z -= position;
		   	pos.x -= line*0.9f;
        }         
        
        
				if(true)
				{

                    GameObject item = GetBolt();
	                item.transform.parent = track.model.transform;
	                item.transform.position = pos;
	                track.itemList.Add(item);
				}

				
				if(itemPosition >= 0.1f)
				{    
			    	break;
				}
				
				straitCount++;
				
			}while(true);
		        	    
        straitCount = 0;
       	// Zeroed, but the layout called right after sets its own start and overwrites this.
       	itemLastPosition = 0;
    }
    


	/// <summary>
	/// Bolt run across an E piece. It starts at 0.9 and offsets from the piece centre by
	/// itemPosition × 175, across the entry heading. One run usually suffices: 0.94 + 7 × 0.014 =
	/// 1.038 at slot 7, so 8 bolts between 164.5 and about 181.7 units out.
	/// </summary>
	private void CreateItemForE(Track track)
    {

        bool Strait = false;
        int tLane = UnityEngine.Random.Range(-1,2);
        
        float position = 0;
        float itemPosition = 0;
	
        itemPosition = 0.9f;
		 
		Vector3 pos;
		
	    do
		{			
           
          if(straitCount%MaxCoinByLine == 0)
          {
              tLane = UnityEngine.Random.Range(-1,2);
              
              if(Mathf.Abs(line-tLane)==2)
              {
              	itemPosition+= linegap;
              }
              
              itemPosition+= linegap;
              line = tLane;
          }
          else
          {
		      itemPosition += coingap;
          }
		        
          pos = track.position;
	      pos.y = 0.2f;
	      
	      position = (itemPosition*trackSize*0.5f);		

	
			if(Mathf.Abs(track.rotation.eulerAngles.y-90f)<0.1f)
			{					
				pos.z -= position;
			  	pos.x -= line*0.9f;
			}
			else if(Mathf.Abs(track.rotation.eulerAngles.y-270f)<1f)
			{
			   	pos.z -= position;
			   	pos.x += line*0.9f;
			}
			else if(Mathf.Abs(track.rotation.eulerAngles.y)<1f)
			{
			   	pos.x += position;
			   	pos.z += line*0.9f;
			}
			else if(Mathf.Abs(track.rotation.eulerAngles.y-180f)<1f)
			{
			   	pos.x -= position;
			   	pos.z -= line*0.9f;
              }              
        

				if(true)
				{
                    GameObject item = GetBolt();
                    item.transform.parent = track.model.transform;
	                item.transform.position = pos;
	                track.itemList.Add(item);
				}

				
				
				// Layouts end only on slot 7, so each one finishes with a complete run of 8.
				if(straitCount%MaxCoinByLine == MaxCoinByLine-1)
				{
					Strait = true;
		    	}
				else
				{
					Strait = false;
				}
				
				if(itemPosition >= 1 && Strait)
				{    
			    	break;
				}
				
				
				straitCount++;
				
			}while(true);
		        	    
        straitCount = 0;
       	// Ending above 1 seeds the next N0 piece's start through CreateItem's decrement.
       	itemLastPosition = itemPosition;
    }
    
   /// <summary>
   /// Same start, stopping rule and run shape as CreateItemForE, with its own axis signs for each
   /// yaw.
   /// </summary>
   private void CreateItemForW(Track track)
    {

        bool Strait = false;
        int tLane = UnityEngine.Random.Range(-1,2);
        
        float position = 0;
        float itemPosition = 0;
	
        itemPosition = 0.9f;
		 
		Vector3 pos;
		
	    do
		{			
           
          if(straitCount%MaxCoinByLine == 0)
          {
              tLane = UnityEngine.Random.Range(-1,2);
              
              if(Mathf.Abs(line-tLane)==2)
              {
              	itemPosition+= linegap;
              }
              
              itemPosition+= linegap;
              line = tLane;
          }
          else
          {
		      itemPosition += coingap;
          }
		        
          pos = track.position;
	      pos.y = 0.2f;
	      
	      position = (itemPosition*trackSize*0.5f);		

	
			if(Mathf.Abs(track.rotation.eulerAngles.y-90f)<0.1f)
			{					
				pos.z += position;
			  	pos.x += line*0.9f;
			}
			else if(Mathf.Abs(track.rotation.eulerAngles.y-270f)<1f)
			{
			   	pos.z -= position;
			   	pos.x -= line*0.9f;
			}
			else if(Mathf.Abs(track.rotation.eulerAngles.y)<1f)
			{
			   	pos.x -= position;
			   	pos.z += line*0.9f;
			}
			else if(Mathf.Abs(track.rotation.eulerAngles.y-180f)<1f)
			{
			   	pos.x += position;
			   	pos.z -= line*0.9f;
              }              
        
				if(true)
				{
                    GameObject item = GetBolt();

                    item.transform.parent = track.model.transform;
	                item.transform.position = pos;
	                track.itemList.Add(item);
				}

				
		
				
				if(straitCount%MaxCoinByLine == MaxCoinByLine-1)
				{
					Strait = true;
		    	}
				else
				{
					Strait = false;
				}
				
				if(itemPosition >= 1 && Strait)
				{    
			    	break;
				}
				
				
				straitCount++;
				
			}while(true);
		        	    
        straitCount = 0;
       	itemLastPosition = itemPosition;
    }


	/// <summary>
	/// Same bolt run for N1 and N2 pieces, but measured along the heading like CreateItem. From
	/// 0.94 to 1.038 it gives offsets of 154 to about 188 from the centre, so the bolts sit near
	/// and past the far end.
	/// </summary>
	private void CreateItemForN(Track track)
    {

        bool Strait = false;
        int tLane = UnityEngine.Random.Range(-1,2);
        
        float position = 0;
        float itemPosition = 0;
	
        itemPosition = 0.9f;
		 
		Vector3 pos;
		
	    do
		{			
           
          if(straitCount%MaxCoinByLine == 0)
          {
              tLane = UnityEngine.Random.Range(-1,2);
              
              if(Mathf.Abs(line-tLane)==2)
              {
              	itemPosition+= linegap;
              }
              
              itemPosition+= linegap;
              line = tLane;
          }
          else
          {
		      itemPosition += coingap;
          }
		        
          pos = track.position;
	      pos.y = 0.2f;
	      
	      position = (itemPosition*trackSize) - (trackSize*0.5f);		

	
			if(Mathf.Abs(track.rotation.eulerAngles.y-90f)<0.1f)
			{					
				pos.x += position;
			  	pos.z -= line*0.9f;
			}
			else if(Mathf.Abs(track.rotation.eulerAngles.y-270f)<1f)
			{
			   	pos.x -= position;
			   	pos.z += line*0.9f;
			}
			else if(Mathf.Abs(track.rotation.eulerAngles.y)<1f)
			{
			   	pos.z += position;
			   	pos.x += line*0.9f;
			}
			else if(Mathf.Abs(track.rotation.eulerAngles.y-180f)<1f)
			{
			   	pos.z -= position;
			   	pos.x -= line*0.9f;
              }              
        
				if(true)
				{
                    GameObject item = GetBolt();

                    item.transform.parent = track.model.transform;
	                item.transform.position = pos;
	                track.itemList.Add(item);
				}

				
		
				
				if(straitCount%MaxCoinByLine == MaxCoinByLine-1)
				{
					Strait = true;
		    	}
				else
				{
					Strait = false;
				}
				
				if(itemPosition >= 1 && Strait)
				{    
			    	break;
				}
				
				
				straitCount++;
				
			}while(true);
		        	    
        straitCount = 0;
       	itemLastPosition = itemPosition;
    }    
    
   //special
   private void CreateItemStart(Track track)
    {
        // Start-piece layout: from itemLastPosition + 0.2, runs of 7 bolts followed by a wing on
        // slot 7, ending on the first slot 7 at or past 1. From 0 with no edge-to-edge jumps, each
        // run adds 0.04 + 7 × 0.014 = 0.138, so 6 runs give 42 bolts and 6 wings, ending at 1.028.
        bool Strait = false;
        int tLane = UnityEngine.Random.Range(-1,2);

        float position = 0;
        float itemPosition = itemLastPosition+0.2f;
        
		float angle =0;
		Vector3 pos;
		
	    do
		{			
           
          if(straitCount%MaxCoinByLine == 0)
          {
              tLane = UnityEngine.Random.Range(-1,2);
              
              if(Mathf.Abs(line-tLane)==2)
              {
              	itemPosition+= linegap;
              }
              
              itemPosition+= linegap;
              line = tLane;
          }
          else
          {
		      itemPosition += coingap;
          }
		        
          pos = track.position;
	      pos.y = 0.2f;
	      
	      position = (itemPosition*trackSize) - (trackSize*0.5f);		

	
			if(Mathf.Abs(track.rotation.eulerAngles.y-90f)<0.1f)
			{					
				pos.x += position;
			  	pos.z -= line*0.9f;
				
			  	angle = 90;
			}
			else if(Mathf.Abs(track.rotation.eulerAngles.y-270f)<1f)
			{
			   	pos.x -= position;
			   	pos.z += line*0.9f;
			   	
			   	angle = 270;
			}
			else if(Mathf.Abs(track.rotation.eulerAngles.y)<1f)
			{
			   	pos.z += position;
			   	pos.x += line*0.9f;
			   	angle = 0;
			}
			else if(Mathf.Abs(track.rotation.eulerAngles.y-180f)<1f)
			{
			   	pos.z -= position;
			   	pos.x -= line*0.9f;
			   	angle = 180;
              }  
				
        
		
		
				// Unlike CreateItem, slots 1 to 7 all step by coingap, and the lane changes only
				// at slot 0.
				if(straitCount%MaxCoinByLine == MaxCoinByLine-1)
				{
                    GameObject item = GetWing();
                    item.transform.parent = track.model.transform;
					item.transform.position = pos;
                    item.transform.rotation = Quaternion.Euler(0,angle,0);
                    track.itemList.Add(item);

					Strait = true;
		    	}
				else
				{
		                GameObject item = GetBolt();
                        item.transform.parent = track.model.transform;
						item.transform.position = pos;
						track.itemList.Add(item);
						
						Strait = false;
				}
				
				if(itemPosition >= 1 && Strait)
				{    
			    	break;
				}
				
				straitCount++;
				
			}while(true);
		        	    
        straitCount = 0;
       	itemLastPosition = itemPosition;
    }    
    
	/// <summary>
	/// Fills pitin and fever pieces with three-wide rows every coingap, from 0.3 while below 0.95:
	/// 47 rows and 141 items. Each slot is a tire, motor or battery on a reward roll, otherwise a
	/// bolt.
	/// </summary>
	private void CreateItemForFever(Track track)
    {
		bool direction = true;
        float position = 0;
        float itemPosition = 0.3f;
			
		while(itemPosition <0.95f)
		{			

	        Vector3 pos = track.position;
		      pos.y = 0.2f;
		      
		      position = (itemPosition*trackSize) - (trackSize*0.5f);		
	
		
				// direction true means the piece runs along x, so the side items shift in z; false
				// shifts them in x.
				if(Mathf.Abs(track.rotation.eulerAngles.y-90f)<0.1f)
				{					
					direction = true;
					pos.x += position;
				}
				else if(Mathf.Abs(track.rotation.eulerAngles.y-270f)<1f)
				{
				   	direction = true;
				   	pos.x -= position;
				}
				else if(Mathf.Abs(track.rotation.eulerAngles.y)<1f)
				{
				   	direction = false;
				   	pos.z += position; 
				}
				else if(Mathf.Abs(track.rotation.eulerAngles.y-180f)<1f)
				{
				   	direction = false; 
				   	pos.z -= position;
	            }              
        
	
					// A roll under 30 makes the centre a reward: on a second roll, tire below 30,
					// motor below 60, battery otherwise.
					int rnd = UnityEngine.Random.Range(0,100);
					
					GameObject item;
					if(rnd < 30)
					{
						rnd = UnityEngine.Random.Range(0,100);
						if(rnd < 30)
						{
		                    item = GetTire();
		                }
						else if(rnd < 60)
						{
		                    item = GetMotor();
		                }
						else
						{
                            item = GetBattery();
						}
						
						if(item != null)
					    {

	                        item.transform.parent = track.model.transform;
	                        item.transform.position = pos;
	                        item.transform.rotation = Quaternion.Euler(0,track.rotation.eulerAngles.y,0);
	                        track.itemList.Add(item);
	                    }
					}
					else
					{ 
                        item = GetBolt();

                        item.transform.parent = track.model.transform;
		                item.transform.position = pos;
		                track.itemList.Add(item);
					}
		        	
				//양쪽			
				Vector3 temp = pos;
					
				// The left item sits 0.9 below the centre on the cross axis; temp keeps the centre
				// position for the right item.
				if(direction)
				{
					pos.z += -0.9f;
				}
				else
				{
					pos.x += -0.9f;
				}
					
				// The side slots test the same rnd, which a reward roll has overwritten. So a side
				// gets a reward only when the slot before it rolled a tire, and a row whose first
				// roll is 30 or more is all bolts.
				if(rnd < 30)
				{
					rnd = UnityEngine.Random.Range(0,100);
					if(rnd < 30)
					{
	                    item = GetTire();
	                }
					else if(rnd < 60)
					{
	                    item = GetMotor();
	                }
					else
					{
                        item = GetBattery();
					}
						
					if(item != null)
				    {

	                    item.transform.parent = track.model.transform;
	                    item.transform.position = pos;
	                    item.transform.rotation = Quaternion.Euler(0,track.rotation.eulerAngles.y,0);
	                    track.itemList.Add(item);
	                }
				}
				else
				{ 
	                        item = GetBolt();

                        item.transform.parent = track.model.transform;
		                item.transform.position = pos;
		                track.itemList.Add(item);
				}
		
		
				pos = temp;
					
				if(direction)
				{
					pos.z += 0.9f;
				}
				else
				{
					pos.x += 0.9f;
				}
					
				if(rnd < 30)
				{
					rnd = UnityEngine.Random.Range(0,100);
					if(rnd < 30)
					{
	                    item = GetTire();
	                }
					else if(rnd < 60)
					{
	                    item = GetMotor();
	                }
					else
					{
                        item = GetBattery();
					}
						
					if(item != null)
				    {

	                    item.transform.parent = track.model.transform;
	                    item.transform.position = pos;
	                    item.transform.rotation = Quaternion.Euler(0,track.rotation.eulerAngles.y,0);
	                    track.itemList.Add(item);
	                }
				}
				else
				{ 
	                 item = GetBolt();

                        item.transform.parent = track.model.transform;
		                item.transform.position = pos;
		                track.itemList.Add(item);
				}
	            
	            // Rows advance by coingap only, with no lane changes, unlike the run-based
	            // layouts.
	            itemPosition+= coingap;

			}
			// CreateTrackModel resets this to 0 right after for pitin and fever pieces.
			itemLastPosition = itemPosition;
    }
    
    /// <summary>
    /// Restores every descendant on the Collider layer whose local scale is exactly zero to a scale
    /// of one; the root itself is skipped.
    /// </summary>
    private void FindAndResetColliders(Transform parent)
    {
    	Transform[] trans = parent.GetComponentsInChildren<Transform>();
        
        foreach(Transform tran in trans)
        {
			if(tran == parent)
            {
                continue;
            }
           		
			if(LayerMask.LayerToName(tran.gameObject.layer).Equals("Collider"))
            {
				if(tran.localScale.Equals(Vector3.zero))
				{
					tran.localScale = Vector3.one;
                }
            }
        }
    }
    
    /// <summary>
    /// Prepares a reused piece: restores zero-scaled Collider-layer children and replaces the tile
    /// under each special_tile_point with a new one. Special tiles come in pairs: a successful roll
    /// makes this point and the next one index 1.
    /// </summary>
    private void FindAndSetTrack(Transform parent)
    {
        bool passed = false;
        
    	// Collected before any tile is added, so the tiles instantiated below are not visited in
    	// this pass.
    	Transform[] trans = parent.GetComponentsInChildren<Transform>();
    	
        foreach(Transform tran in trans)
        {
			if(tran == parent)
            {
                continue;
            }
            

            	if(LayerMask.LayerToName(tran.gameObject.layer).Equals("Collider"))
	            {
					if(tran.localScale.Equals(Vector3.zero))
					{
						tran.localScale = Vector3.one;
						continue;
	                }
	            }
            	if(tran.name.Equals("special_tile_point"))
            	{

                	int index = 0;
                	if(passed)
                	{
                    	index = 1;
                		passed = false;
                	}
                	else
                	{

                    	// Chance is 10 percent per runLevel, capped at 50: runLevel 3 gives 30,
                    	// and runLevel 7 gives 50.
                    	int chance = RunMainLogic.self.runLevel*10;
                		if(chance > 50)
                			chance =  50;
                    	int rndSpecialItem = UnityEngine.Random.Range(0,100); 
                    	if(rndSpecialItem < chance)
                    	{
                        	index = 1;
                    		passed = true;
		            	}
		            }

		        
		            // Destroy takes effect at the end of the frame, so the old tile and the new
		            // one coexist until then.
		            if(tran.childCount > 0)
		            	Destroy(tran.GetChild(0).gameObject);   // the tile laid when this piece was last used
		            GameObject special = (GameObject)Instantiate(prefabSpecialTiles[index]);

		            special.name = prefabSpecialTiles[index].name; 
		            
		            special.transform.parent = tran;
		            // Local offset is copied from the prefab's own transform, and the rotation is
		            // reset to match the point's.
		            special.transform.localPosition = prefabSpecialTiles[index].transform.localPosition;
		            special.transform.localRotation = Quaternion.identity;
		        }	
		           
        }
    } 
    
#region get item
    /// <summary>
    /// Pool getters all work like this: take the object at the cursor, reset its scale to one,
    /// advance the cursor, and wrap it to 0 at the pool length.
    /// </summary>
    private GameObject GetWing()
    {
        GameObject item = cloneWingList[wingIndex];
		item.transform.localScale = Vector3.one;
		wingIndex++;
		if(wingIndex >= cloneWingList.Length)
		{
			wingIndex = 0;
		}
        return item;
    }

 
    private GameObject GetBomb()
    {
        GameObject item = cloneBombList[bombIndex];
		item.transform.localScale = Vector3.one;
		bombIndex++;
		if(bombIndex >= cloneBombList.Length)
		{
			bombIndex = 0;
		}
        return item;
    }
    
    private GameObject GetCloud()
    {
        GameObject item = cloneCloudList[cloudIndex];
		item.transform.localScale = Vector3.one;
		cloudIndex++;
		if(cloudIndex >= cloneCloudList.Length)
		{
			cloudIndex = 0;
		}
        return item;
    }
    
     
    private GameObject GetTire()
    {
        GameObject item = cloneTireList[tireIndex];
		item.transform.localScale = Vector3.one;
		tireIndex++;
		if(tireIndex >= cloneTireList.Length)
		{
			tireIndex = 0;
		}
        return item;
    }
    
    private GameObject GetMotor()
    {
        GameObject item = cloneMotorList[motorIndex];
		item.transform.localScale = Vector3.one;
		motorIndex++;
		if(motorIndex >= cloneMotorList.Length)
		{
			motorIndex = 0;
		}
        return item;
    }
    
    private GameObject GetBattery()
    {
        GameObject item = cloneBatteryList[batteryIndex];
		item.transform.localScale = Vector3.one;
		batteryIndex++;
		if(batteryIndex >= cloneBatteryList.Length)
		{
			batteryIndex = 0;
		}
        return item;
    }

    private GameObject GetXBattery2R()
    {
        GameObject item = cloneXBattery2RList[xbattery2RIndex];
		item.transform.localScale = Vector3.one;
		xbattery2RIndex++;
		if(xbattery2RIndex >= cloneXBattery2RList.Length)
		{
			xbattery2RIndex = 0;
		}
        return item;
    }
    
    private GameObject GetXBattery2L()
    {
        GameObject item = cloneXBattery2LList[xbattery2LIndex];
		item.transform.localScale = Vector3.one;
		xbattery2LIndex++;
		if(xbattery2LIndex >= cloneXBattery2LList.Length)
		{
			xbattery2LIndex = 0;
		}
        return item;
    }
    
    private GameObject GetXBatteryMoveR()
    {
        GameObject item = cloneXBatteryMoveRList[xbatteryMoveRIndex];
		item.transform.localScale = Vector3.one;
		xbatteryMoveRIndex++;
		if(xbatteryMoveRIndex >= cloneXBatteryMoveRList.Length)
		{
			xbatteryMoveRIndex = 0;
		}
        return item;
    }
    
    private GameObject GetXBatteryMoveL()
    {
        GameObject item = cloneXBatteryMoveLList[xbatteryMoveLIndex];
		item.transform.localScale = Vector3.one;
		xbatteryMoveLIndex++;
		if(xbatteryMoveLIndex >= cloneXBatteryMoveLList.Length)
		{
			xbatteryMoveLIndex = 0;
		}
        return item;
    }
    
    private GameObject GetXBatteryMoveC()
    {
        GameObject item = cloneXBatteryMoveCList[xbatteryMoveCIndex];
		item.transform.localScale = Vector3.one;
		xbatteryMoveCIndex++;
		if(xbatteryMoveCIndex >= cloneXBatteryMoveCList.Length)
		{
			xbatteryMoveCIndex = 0;
		}
        return item;
    }
    
    /// <summary>
    /// Theme 0 uses the trap0 pool; themes 1 and 2 share the trap1 pool and its cursor.
    /// </summary>
    private GameObject GetTrap0()
    {
        GameObject item;
        if(trackType == 0)
        {
	        item = cloneTrap0List[trap0Index];
			item.transform.localScale = Vector3.one;
			trap0Index++;
			if(trap0Index >= cloneTrap0List.Length)
			{
				trap0Index = 0;
			}
		}
		else
        {
	        item = cloneTrap1List[trap1Index];
			item.transform.localScale = Vector3.one;
			trap1Index++;
			if(trap1Index >= cloneTrap1List.Length)
			{
				trap1Index = 0;
			}
		}
        return item;
    }
    
    private GameObject GetTrap2()
    {
        GameObject item = cloneTrap2List[trap2Index];
		item.transform.localScale = Vector3.one;
		trap2Index++;
		if(trap2Index >= cloneTrap2List.Length)
		{
			trap2Index = 0;
		}
        return item;
    }
    
    private GameObject GetTrap3()
    {
        GameObject item = cloneTrap3List[trap3Index];
		item.transform.localScale = Vector3.one;
		trap3Index++;
		if(trap3Index >= cloneTrap3List.Length)
		{
			trap3Index = 0;
		}
        return item;
    }
    
    private GameObject GetTrap4()
    {
        GameObject item = cloneTrap4List[trap4Index];
		item.transform.localScale = Vector3.one;
		trap4Index++;
		if(trap4Index >= cloneTrap4List.Length)
		{
			trap4Index = 0;
		}
        return item;
    }
    
    private GameObject GetTrap5()
    {
        GameObject item = cloneTrap5List[trap5Index];
		item.transform.localScale = Vector3.one;
		trap5Index++;
		if(trap5Index >= cloneTrap5List.Length)
		{
			trap5Index = 0;
		}
        return item;
    }
    /// <summary>
    /// Single shared instance; each call returns the same object.
    /// </summary>
    private GameObject GetTrapTutorial()
    {
        GameObject item = cloneTrapTutorial;
		item.transform.localScale = Vector3.one;
        return item;
    }
    
    /// <summary>
    /// Leaves scale alone; CreateItem restores the bus's collider children with
    /// FindAndResetColliders instead.
    /// </summary>
    private GameObject GetBus()
    {
        GameObject item = cloneBusList[busIndex];
		busIndex++;
		if(busIndex >= cloneBusList.Length)
		{
			busIndex = 0;
		}
        return item;
    }
    
    
    /// <summary>
    /// Returns the normal at a vertex index from the first direct child of the running piece that
    /// is tagged trackMesh and has a normal at that index; Vector3.up when none qualifies.
    /// </summary>
    public Vector3 GetNormal(int index)
    {
        for(int i=0;i<runningTrack.model.transform.childCount;i++)
        {
            Transform t = runningTrack.model.transform.GetChild(i);
            if(t.tag.Equals("trackMesh"))
            {

                MeshFilter m = t.GetComponent<MeshFilter>();
                    
                Mesh mesh = m.mesh;
                
              if(mesh != null && index < mesh.normals.Length)
              {
            	return mesh.normals[index];
             }
             
            }
        }
        
        return Vector3.up;
    }
    
    /// <summary>
    /// World position of a direct child named CameraPivot on the running piece, or Vector3.zero if
    /// there is none.
    /// </summary>
    public Vector3 GetCameraPivot()
    {
        for(int i=0;i<runningTrack.model.transform.childCount;i++)
        {
            Transform t = runningTrack.model.transform.GetChild(i);
            if(t.name.Equals("CameraPivot"))
            {
            	return t.position;
            }
        }
        return Vector3.zero;
    }
    
    /// <summary>
    /// The cursor is shared by all three bolt pools, so after a theme change it continues from
    /// where the previous theme's pool left it.
    /// </summary>
    private GameObject GetBolt()
    {
        GameObject item = cloneBoltList[trackType][boltIndex];
		item.transform.localScale = Vector3.one;
		boltIndex++;
		if(boltIndex >= cloneBoltList[trackType].Length)
		{
			boltIndex = 0;
		}
        return item;
    }
    
	private GameObject GetCoin()
    {
        GameObject item = cloneCoin0List[coin0Index];
		item.transform.localScale = Vector3.one;
		coin0Index++;
		if(coin0Index >= cloneCoin0List.Length)
		{
			coin0Index = 0;
		}
        return item;
    }
    
	private GameObject GetRandomBox()
    {
        GameObject item = cloneRandomBoxList[randomBoxIndex];
		item.transform.localScale = Vector3.one;
		randomBoxIndex++;
		if(randomBoxIndex >= cloneRandomBoxList.Length)
		{
			randomBoxIndex = 0;
		}
        return item;
    }
#endregion    
    
    /// <summary>
    /// Wrapper around one pooled piece: its world placement, its exit heading, its items while
    /// laid, links to neighbours in the chain, and its own instantiated waypoint path.
    /// </summary>
    public class Track
    {
        /// <summary>
        /// Clone slot 0 to 4 within its theme; GetTrack matches it against the cursor value.
        /// </summary>
        public int uniqueIndex;
        /// <summary>
        /// Theme 0 to 2, matched against trackType; left at 0 for pitin and tutorial pieces.
        /// </summary>
        public int type;
        public Vector3 position = Vector3.zero;
        public Quaternion rotation = Quaternion.identity;
        public GameObject model;

        public Track prev;
		public Track next;

        /// <summary>
        /// Heading the piece exits toward, set by SetPosition; the next piece's rotation and offset
        /// derive from it.
        /// </summary>
        public DIRECTION direction;
       	/// <summary>
       	/// Set by ProcessTrackPassedByTrigger; RemovePassedTrack only recycles pieces that have it
       	/// set.
       	/// </summary>
       	public bool passed;  
       	       	
		/// <summary>
		/// Items parented to this piece while it is laid; emptied when the piece is recycled.
		/// </summary>
		public List<GameObject> itemList = new List<GameObject>();
   	   	
        public string trackName;
        public string pathName;
        public string realPathName;
        
        public PathManager pathManager;
		
		/// <summary>
		/// Loads the waypoint prefab named from the first seven characters of the piece name plus
		/// Path, falling back to TrackN0Path, and instantiates its own copy. TrackN01 gives
		/// TrackN0Path, TrackPitin gives TrackPiPath, and TrackE0Tutorial gives TrackE0Path. Names
		/// shorter than seven characters would throw in Substring.
		/// </summary>
		public Track(string trackName)
		{
			this.trackName = trackName;
			pathName = trackName.Substring(0,7)+"Path";

            GameObject g = Resources.Load("Dalligo/Waypoint/"+pathName) as GameObject;

            if(g == null)
            {
	            pathName = "TrackN0Path";
				g = Resources.Load("Dalligo/Waypoint/"+pathName) as GameObject;
			}

            GameObject g2 = (GameObject)Instantiate(g,Vector3.zero,Quaternion.identity);
            // cloneIndex gives every path object a distinct suffix, such as TrackN0Path0, then
            // TrackN0Path1.
            g2.name = pathName+RunTrackLogic.cloneIndex;
            
            realPathName = g2.name;
            
            pathManager = g2.GetComponent<PathManager>();
    

            RunTrackLogic.cloneIndex++;
		}
	
		/// <summary>
		/// Sets the exit heading from the sixth character of the name. N and T keep the previous
		/// heading, E turns clockwise (North to East) and W turns anticlockwise (North to West).
		/// Example: TrackE01 after a North piece exits East.
		/// </summary>
		public void SetPosition(DIRECTION prevDirection = DIRECTION.North)
		{
			switch(trackName.Substring(5,1))
			{
			case "N":
				direction = prevDirection;
				break;
			case "E":
				switch(prevDirection)
				{
				case DIRECTION.North://+ 0 90
					direction = DIRECTION.East;
					break;
				case DIRECTION.East:// 90 180
					direction = DIRECTION.South;
					break;
				case DIRECTION.South://180 270
					direction = DIRECTION.West;
					break;
				case DIRECTION.West://270 360
					direction = DIRECTION.North;
					break;
				}
				break;
			case "W":
				switch(prevDirection)
				{
				case DIRECTION.North://+
					direction = DIRECTION.West;
					break;
				case DIRECTION.East:
					direction = DIRECTION.North;
					break;
				case DIRECTION.South:
					direction = DIRECTION.East;
					break;
				case DIRECTION.West:
					direction = DIRECTION.South;
					break;
				}
				break;
			case "T":
				direction = prevDirection;
				break;
			// Other names, such as TrackStart, TrackStartTutorial and TrackPitin, keep the
			// previous heading; only the exact name TrackTutorial turns clockwise.
			default:
				if(trackName.Equals("TrackTutorial"))
				{
					switch(prevDirection)
					{
					case DIRECTION.North://+
						direction = DIRECTION.East;
						break;
					case DIRECTION.East:
						direction = DIRECTION.South;
						break;
					case DIRECTION.South:
						direction = DIRECTION.West;
						break;
					case DIRECTION.West:
						direction = DIRECTION.North;
						break;
					}
				}
				else
				{					
					direction = prevDirection;
				}
				break;
			}
		}
		
        /// <summary>
        /// Copies the model's pose to the path and parents the path to the model, so afterwards the
        /// path follows the model. model must be set first.
        /// </summary>
        public void AttachPath()
        {
        	pathManager.transform.rotation = model.transform.rotation;
         	pathManager.transform.position = model.transform.position;
         	pathManager.transform.parent = model.transform;
        }
        

    }
}
