/*
 * Super-booster button that shows the remaining stock and hides itself at start when the stock is
 * zero. Update polls the stock and rewrites the label only when the count changes. A click outside
 * the READY state spends one booster, charges the gauge, attaches the booster to the car and hides
 * the parent object.
 */
using UnityEngine;

public class DalligoSBoosterButtonLogic : MonoBehaviour 
{
	public GameObject objectLabel;
	/// <summary>
	/// Holds the last count shown, so the label is updated only when the count changes.
	/// </summary>
	int sbooster;
	
	void Start()
	{
		sbooster = AppGlobal.self.MySBooster;
		objectLabel.GetComponent<UILabel>().text = sbooster.ToString();
		if(sbooster <= 0)
		{
			gameObject.SetActive(false);
		}
	}

	void Update()
	{
		if( sbooster != AppGlobal.self.MySBooster )
		{
			sbooster = AppGlobal.self.MySBooster;
			objectLabel.GetComponent<UILabel>().text = sbooster.ToString();
		}
	}

	void OnClick()
	{
		if( AppGlobal.self.MySBooster > 0 && RunMainLogic.self.GameState != RunMainLogic.GAMESTATE.READY )
		{
			AppGlobal.self.MySBooster--;
			RunCarLogic.self.boosterGuageWindowLogic.ChargeGuage();
			RunCarLogic.self.realCarLogic.AtachBooster( true );
			transform.parent.gameObject.SetActive( false );
		}
	}

}
