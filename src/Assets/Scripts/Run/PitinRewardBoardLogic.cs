/*
 * Shows a single reward on a board. A gold or gem reward shows its image next to a plain white
 * count. An item reward hides every image and shows a green "name xN" label, moved to a different
 * position.
 */
using UnityEngine;

public class PitinRewardBoardLogic : MonoBehaviour 
{
	public GameObject go;
	public GameObject[] objectRewardImage;
	public UILabel	labelRewardCount;

	readonly Vector3 rewardCountPosForGoods = new Vector3(  55.0f, -40.0f, 0.0f );
	readonly Vector3 rewardCountPosForItem  = new Vector3(  12.0f, -40.0f, 0.0f );
	/// <summary>
	/// These keys follow the same order as the item checks below: booster, enhanced parts, enhanced
	/// speed.
	/// </summary>
	readonly string[]  localizeKeyList      = new string[] { "ChagoItemName0", "ChagoItemName1", "ChagoItemName2" };
	public void SetWindow( PitinRewardInfo rewardInfo )
	{
		// GOLD maps to image 0, GEM to image 1, and ITEM to −1, which matches no image. A reward
		// type outside the switch keeps the default 0 and shows the gold image.
		int index = 0;
		switch(rewardInfo.rewardType)
		{
		case PITIN_REWARD_TYPE.GOLD:	index = 0; break;
		case PITIN_REWARD_TYPE.GEM	:	index = 1; break;
		case PITIN_REWARD_TYPE.ITEM	:	index = -1; break;
		}

		int length = objectRewardImage.Length;
		for( int i = 0; i < length; i++ )
		{
			if( index == i )	objectRewardImage[i].SetActive( true );	
			else				objectRewardImage[i].SetActive( false);	
		}


		// For items, the label shifts left from x 55 to x 12, presumably to sit where the hidden
		// image would be.
		if( index == -1 ) 
		{
			labelRewardCount.transform.localPosition = rewardCountPosForItem;
			labelRewardCount.color = Color.green;
			// Enum.Parse throws if rewardItemCode is not an ITEM_TYPE name. An item type outside
			// the three checks leaves the label text unchanged.
			ITEM_TYPE itemType = (ITEM_TYPE)System.Enum.Parse(typeof(ITEM_TYPE), rewardInfo.rewardItemCode);
			if     ( itemType == ITEM_TYPE.BOOSTER       ) labelRewardCount.text = string.Format( "{0} x{1}", AppGlobal.GetLocalizeStringByKey( localizeKeyList[0]), rewardInfo.rewardCount );
			else if( itemType == ITEM_TYPE.ENHANCED_PARTS ) labelRewardCount.text = string.Format( "{0} x{1}", AppGlobal.GetLocalizeStringByKey( localizeKeyList[1]), rewardInfo.rewardCount );
			else if( itemType == ITEM_TYPE.ENHANCED_SPEED ) labelRewardCount.text = string.Format( "{0} x{1}", AppGlobal.GetLocalizeStringByKey( localizeKeyList[2]), rewardInfo.rewardCount );
		} 
		else 
		{
			labelRewardCount.transform.localPosition = rewardCountPosForGoods;
			labelRewardCount.color = Color.white;
			labelRewardCount.text = rewardInfo.rewardCount.ToString();
		}
	}

	public void SetActiveWindow( bool isActive )
	{
		go.SetActive( isActive );
	}
	
}
