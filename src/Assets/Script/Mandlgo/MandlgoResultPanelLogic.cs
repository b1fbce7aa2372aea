/*
 * Watches Workbench.self.assemIndex every frame, and each change from the last value seen starts
 * TaskResultActive. After half a second that coroutine shows the result window, the balloon stats
 * for the selected model, the best-score window and the home button. It also starts
 * TaskChangeLight, which dims the background light toward 0.1, holds it, then raises it back to
 * 0.6.
 */
using UnityEngine;
using System.Collections;

public class MandlgoResultPanelLogic : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so other scripts such as the auto button reach this panel through it.
	/// </summary>
	public static MandlgoResultPanelLogic self;

	public GameObject objectResultWindow;
	public GameObject objectBestScoreWindow;
	public GameObject objectJackpot;
	public GameObject objectBallon;
	public GameObject objectMenuHomeButton;

	public UILabel labelCoin;
	public UILabel labelShadow;

	[HideInInspector]
	public bool useAuto;

	private int assemIndex = 0;
	private Light bgLight;

	void Awake()
	{
		self = this;
	}

	void Start()
	{
		useAuto = false;
		assemIndex = 0;
		// Both indexes start at 0 together, so only later changes made by the workbench show the
		// results.
		Workbench.self.assemIndex = assemIndex;

		bgLight = GameObject.Find("BG Light").GetComponent<Light>();
	}

	void Update ()
	{
		if(assemIndex != Workbench.self.assemIndex)
		{
			assemIndex = Workbench.self.assemIndex;
			StartCoroutine("TaskResultActive");
		}
	}

	IEnumerator TaskResultActive()
	{
		yield return new WaitForSeconds(0.5f);

		objectResultWindow.SetActive(true);
		objectResultWindow.GetComponent<UIButtonPlayAnimation>().PlayForward(0);
		objectBallon.SetActive(true);
		objectBallon.GetComponent<MandlgoResultBallonLogic>().SetBallonValue(AppGlobal.self.SelectModel);
		objectBestScoreWindow.SetActive(true);
		StartCoroutine("TaskChangeLight");

		objectMenuHomeButton.SetActive(true);
	}

	IEnumerator TaskChangeLight()
	{
		float dwell = 0.25f;
		float oldtime = Util.time();
		while(true)
		{
			float diff = Util.time() - oldtime;
			// Over 0.25 seconds the clamped progress runs from 0 to 1, and each frame the
			// intensity moves toward 0.1 by getCos of that progress.
			float rate = Util.getCos(Mathf.Clamp(diff/dwell, 0, 1));
			bgLight.intensity = Mathf.Lerp(bgLight.intensity, 0.1f, rate);
			if(diff > dwell)
				break;
			yield return 0;
		}
		// The dim light holds for 1.75 seconds before the second ramp raises it.
		yield return new WaitForSeconds(1.75f);
		dwell = 0.25f;
		oldtime = Util.time();
		while(true)
		{
			float diff = Util.time() - oldtime;
			float rate = Util.getCos(Mathf.Clamp(diff/dwell, 0, 1));
			bgLight.intensity = Mathf.Lerp(bgLight.intensity, 0.6f, rate);

			if(diff > dwell)
				break;
			yield return 0;
		}
		// Set exactly because the loop stops on the first frame past dwell, whatever the last lerp
		// reached.
		bgLight.intensity = 0.6f;
	}
}
