/*
 * Singleton that shows tips. ShowLabelTip shows text for two seconds and then fades it out.
 * Calling it again restarts the fade, so a new tip replaces the current one. Both the tip and the
 * pit machine button stay hidden during the tutorial.
 */
using UnityEngine;
using System.Collections;

public class DalligoTipLogic : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so the last instance to wake is the one used.
	/// </summary>
	public static DalligoTipLogic self;

	public UILabel labelTip;
	public GameObject objectPitMachineTipButton;

	void Awake()
	{
		self = this;
	}

	public void ShowLabelTip(string tipString)
	{
		if( AppGlobal.self.IsPlayTutorial() ) return;
		// The coroutine is started by name, so it must also be stopped by name for a new tip to
		// cut off the running fade.
		StopCoroutine( "TaskShowLabelTip" );
		StartCoroutine( "TaskShowLabelTip", tipString );
	}

	IEnumerator TaskShowLabelTip( string tipString )
	{
		labelTip.text = tipString;
		labelTip.alpha = 1.0f;
		labelTip.enabled = true;
		yield return new WaitForSeconds(2.0f);
		float alpha = 1.0f;
		while( alpha > 0.01f )
		{
			// Each frame the alpha moves a share of the way toward zero. At 60 fps that removes
			// about 3.3% per frame, so falling below 0.01 takes roughly 136 frames, about 2.3
			// seconds.
			alpha = Mathf.Lerp( alpha, 0.0f, Time.deltaTime * 2.0f );
			labelTip.alpha = alpha;
			yield return 0;
		}
		// Restoring full alpha after hiding lets the next tip start fully visible.
		labelTip.enabled = false;
		labelTip.alpha = 1.0f;
	}

	public void ShowPitMachineTipButton()
	{
		if( AppGlobal.self.IsPlayTutorial() ) return;
		objectPitMachineTipButton.SetActive( true );
	}

	public void HidePitMachineTipButton()
	{
		objectPitMachineTipButton.SetActive( false );
	}
}
