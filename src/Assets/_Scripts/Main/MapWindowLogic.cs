using UnityEngine;

/// <summary>
/// Map window logic.
/// </summary>
public class MapWindowLogic : MonoBehaviour {
    /// <summary>
    /// The self.
    /// </summary>
    public static MapWindowLogic self;
    /// <summary>
    /// The speed slider.
    /// </summary>
    public UISlider slider;
    /// <summary>
    /// The sprite event.
    /// </summary>
    public UISprite[] spriteEvent;

    /// <summary>
    /// The index of the track.
    /// </summary>
    private int trackIndex;

    /// <summary>
    /// The tracklevel.
    /// </summary>
    private int tracklevel;
    /// <summary>
    /// Together with the factor 10, this gives a 255-unit span. A marker at fraction f sits at x =
    /// -27 + 255f, so f = 0 gives -27, f = 0.5 gives 100.5 and f = 1 gives 228.
    /// </summary>
    private readonly float termSlider = 25.5f;

    /// <summary>
    /// Gets the index of the track.
    /// </summary>
    /// <value>The index of the track.</value>
    public int TrackIndex {
        get { return trackIndex; }
    }

    /// <summary>
    /// Gets the tracklevel.
    /// </summary>
    /// <value>The tracklevel.</value>
    public int TrackLevel {
        get { return tracklevel; }
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake() {
        // Static handle to the last instance that ran Awake.
        self = this;
    }

    /// <summary>
    /// Inits the map.
    /// </summary>
    public void InitMap() {
        // Assumes spriteEvent holds at least four sprites. Only the first marker stays visible
        // after init.
        for( int i = 1; i < 4; i++ )
            spriteEvent[i].enabled = false;

        // The first event is always in the same position.
        spriteEvent[0].enabled = true;
        Vector3 pos = spriteEvent[0].transform.localPosition;
        // The tutorial places the marker at 2/(TrackCountTutorial+1) of the span; for example, 3
        // tracks puts it at 0.5, which is x = 100.5.
        if (RunMainLogic.self.isTutorial) {
            pos.x = -27f + (2f / ((float)RunTrackLogic.self.TrackCountTutorial + 1f) * 10f * termSlider);
        }
        else
            pos.x = -27f + ( (float)RunTrackLogic.self.EventTrackIndexByLevel / (float)RunTrackLogic.self.TrackCountByLevel[ tracklevel ] ) * 10 * termSlider;
        
        spriteEvent[0].transform.localPosition = pos;
    }

    /// <summary>
    /// Pitins this instance.
    /// </summary>
    public void Pitin() {
        // Pitin fills the slider, and Pitout rewinds it to zero for the next level.
        slider.value = 1;
    }

    /// <summary>
    /// Pitouts this instance.
    /// </summary>
    public void Pitout() {
        trackIndex = 0;
        slider.value = 0;

        // The level clamps at the last entry, so pitouts past the final level replay that level's
        // track count.
        if( tracklevel < RunTrackLogic.self.TrackCountByLevel.Length - 1 )
            tracklevel++;
        int trackCount = RunTrackLogic.self.TrackCountByLevel[ tracklevel ];

        Vector3 pos = Vector3.zero;
        for( int i = 0; i < 4; i++ ) {
            // Marker i sits at track (i+1) * EventTrackIndexByLevel, and markers past trackCount
            // are hidden. For example, an interval of 3 over 10 tracks shows markers at 3, 6 and 9
            // and hides the fourth.
            if( (i+1) * RunTrackLogic.self.EventTrackIndexByLevel <= trackCount ) {
                spriteEvent[i].enabled = true;
                pos = spriteEvent[i].transform.localPosition;
                pos.x = -27f + ( ( (i + 1) * RunTrackLogic.self.EventTrackIndexByLevel ) / (float)trackCount ) * 10 * termSlider;
                spriteEvent[i].transform.localPosition = pos;
            }
            else {
                spriteEvent[i].enabled = false;                
            }
        }
    }

    /// <summary>
    /// Moves the slider.
    /// </summary>
    public void MoveSlider() {
        // The index is incremented before the ratio is taken, so the first call already shows
        // 1/count. In the tutorial the divisor is count+1, so count calls end at count/(count+1).
        trackIndex++;
        if (!AppGlobal.self.IsPlayTutorial())
            slider.value = (trackIndex / ((float)RunTrackLogic.self.TrackCountByLevel[tracklevel]));
        else
            slider.value = (trackIndex / ((float)RunTrackLogic.self.TrackCountTutorial + 1f));
    }
}
