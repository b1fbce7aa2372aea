/*
 * Shows or hides the lock overlay and background for one collection slot, and loops a glass
 * animation while enabled. Like the car sprite script, it registers one refresh for the four
 * selection events. The slot under view unlocks once its selected look is upgraded, and every
 * other slot unlocks once that car is purchased.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChagoCollectionLockLogic : MonoBehaviour {

    public int index;
    public GameObject objectLock;
	
	public UISprite spriteBG;
	public UISpriteAnimation aniBGSprite;
	
    void Start()
    {
        ChagoMainLogic.self.SetOnScrollCar(new ChagoMainLogic.delegateScrollCar(OnScrollCar));
		ChagoMainLogic.self.SetOnScrollCarLook(new ChagoMainLogic.delegateScrollCarLook(OnScrollCarLook));
        ChagoMainLogic.self.SetOnPurchaseCar(new ChagoMainLogic.delegatePurchaseCar(OnPurchaseCar));
		ChagoMainLogic.self.SetOnUpgradeCarLook(new ChagoMainLogic.delegateUpgardeCarLook(OnUpgradeCarLook));
        UpdateState();
    }

    private void OnEnable()
    {
        // Started by name so that OnDisable can stop it with the string overload; each re-enable
        // starts a fresh loop.
        StartCoroutine("TaskGlassAnimation");
    }

    private void OnDisable()
    {
        StopCoroutine("TaskGlassAnimation");
    }

    private void UpdateState()
    {
		if(index == AppGlobal.self.MyCarTempID)
		{
			if (AppGlobal.self.IsUpgradedCarLook(index, AppGlobal.self.SelectModel ) == true)
			{
				objectLock.SetActive(false);
				spriteBG.enabled = false;
			}
			else
			{
				objectLock.SetActive(true);
				spriteBG.enabled = true;
			}
		}
		else
		{
			if (AppGlobal.self.IsPurchasedCar(index) == true)
			{
				objectLock.SetActive(false);
				spriteBG.enabled = false;
			}
			else
			{
				objectLock.SetActive(true);
				spriteBG.enabled = true;
			}
		}
    }

    IEnumerator TaskGlassAnimation()
    {
        // Adds frame time and resets the sprite animation roughly every 3 seconds, for example
        // after about 180 frames at 60 fps. yield 0 resumes on the next frame, so the loop runs
        // until it is stopped.
        float playTime = 0f;;
        while (true)
        {
            if (playTime >= 3f)
            {
                aniBGSprite.Reset();
                playTime = 0;
            }
            else
                playTime += Time.deltaTime;

            yield return 0;
        }
    }

    private void OnScrollCar(int carType, int carGrade)
    {
        UpdateState();
    }
	
	private void OnScrollCarLook(int carType, int carGrade)
    {
        UpdateState();
    }

    private void OnPurchaseCar(int carType, int carGrade)
    {
        UpdateState();
    }
	
	private void OnUpgradeCarLook(int carType, int carGrade)
    {
        UpdateState();
    }
}
