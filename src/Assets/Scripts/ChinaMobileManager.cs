/*
 * Bridges the game to the Android activity. One persistent instance forwards music, billing,
 * more-games and exit requests to Java methods. It turns the string replies arriving at
 * OnisMusicEnabled and OnPayResult into typed events, and a reply with no subscriber is dropped.
 */
using UnityEngine;

public class ChinaMobileManager : MonoBehaviour {

	private static ChinaMobileManager _self=null;
	public static ChinaMobileManager self {
		get { return _self;}
	}

	private AndroidJavaObject androidJavaObject;
	
	public delegate void delegateOnisMusicEnabled(bool isMusicEnabled);
	public delegate void delegateOnPayResult(PAY_RESULT payResult, SKU_TYPE sku);

	public delegateOnisMusicEnabled eventOnisMusicEnabled = null;
	public delegateOnPayResult eventOnPayResult = null;


	/// <summary>
	/// Keeps the first instance across scenes; duplicates destroy themselves and return before
	/// fetching the activity, so only the kept instance can make Java calls, and only after its
	/// Awake has run.
	/// </summary>
	void Awake()
	{
		if (_self == null) 
		{
			_self = this;
			DontDestroyOnLoad(gameObject);	
		} 
		else 
		{
			Destroy(gameObject);
			return;
		}
		
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		androidJavaObject = jc.GetStatic<AndroidJavaObject>("currentActivity");
	}

	public void CheckGameBackgroundMusic()
	{
		androidJavaObject.Call("isMusicEnabled");		//콜백 메소드 : OnisMusicEnabled(string result)
	}

	/// <summary>
	/// Passes the SKU name alongside its item code so the reply can name it; gem4 and any unlisted
	/// SKU send an empty code.
	/// </summary>
	public void DoBilling(SKU_TYPE sku)
	{
		string itemCode = string.Empty;
		switch (sku)
		{
			case SKU_TYPE.gem0:
			{
				itemCode = "001";
			}
			break;
			
			case SKU_TYPE.gem1:
			{
				itemCode = "002";
			}
			break;
			
			case SKU_TYPE.gem2:
			{
				itemCode = "003";
			}
			break;
			
			case SKU_TYPE.gem3:
			{
				itemCode = "004";
			}
			break;
						
			case SKU_TYPE.newbiePackage:
			{
				itemCode = "005";
			}
			break;
			
			case SKU_TYPE.luxuryPackage:
			{
				itemCode = "006";
			}
			break;
			
			case SKU_TYPE.gemPackage:
			{
				itemCode = "004";
			}
			break;

			case SKU_TYPE.gem4:
			{
				itemCode = string.Empty;
			}
			break;

			default:
				break;

		}
		
		androidJavaObject.Call("doBilling", itemCode, sku.ToString());		//콜백 메소드 : void OnPayResult(string result)
	}

	
	public void ViewMoreGames()
	{		
		androidJavaObject.Call("viewMoreGames");
	}
	
	public void ExitGame()
	{
		androidJavaObject.Call("exitGame");
	}
	
	/// <summary>
	/// Any non-empty reply other than exactly OFF counts as enabled; an empty or null reply raises
	/// no event.
	/// </summary>
	void OnisMusicEnabled(string result)
	{
		if (string.IsNullOrEmpty(result))
			return;
		
		bool isMusicEnabled = true;
		if (result.Equals("OFF"))
			isMusicEnabled = false;
		
		if(eventOnisMusicEnabled!= null)
			eventOnisMusicEnabled(isMusicEnabled);
	}
	
	/// <summary>
	/// Expects the result and SKU enum names joined by '|', such as a PAY_RESULT name followed by
	/// |gem0; parts past the second are ignored, and each kind of failure reports its own error
	/// code with SKU NONE.
	/// </summary>
	void OnPayResult(string result)
	{
		if (string.IsNullOrEmpty(result)) 
		{
			if(eventOnPayResult!= null)
				eventOnPayResult(PAY_RESULT.ERROR_RESULT_NULL, SKU_TYPE.NONE);
			return;
		}
		
		string[] splitString = result.Split('|');
		if (splitString.Length < 2) 
		{
			if(eventOnPayResult!= null)
				eventOnPayResult(PAY_RESULT.ERROR_PARSE, SKU_TYPE.NONE);
			return;
		}
		
		try
		{
			PAY_RESULT resCode =(PAY_RESULT)System.Enum.Parse(typeof(PAY_RESULT), splitString[0]);
			SKU_TYPE sku = (SKU_TYPE)System.Enum.Parse(typeof(SKU_TYPE), splitString[1]);
			
			if(eventOnPayResult!= null)
				eventOnPayResult(resCode, sku);
		}
		catch(System.Exception)
		{			
			if(eventOnPayResult!= null)
				eventOnPayResult(PAY_RESULT.ERROR_ENUM_PARSE, SKU_TYPE.NONE);
		}
	}
}
