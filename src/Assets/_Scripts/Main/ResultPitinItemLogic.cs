/*
 * Fills one pit-in reward row from a reward's type by choosing an icon sprite and a localized,
 * formatted count label. Gold and gem use sprite slot 1 and items use slot 0; the other slot is
 * disabled so only one icon shows. The two string arrays are parallel lookups: index 0 is gem, 1
 * is coin, and 2 to 4 are the three item kinds.
 */
using UnityEngine;

/// <summary>
/// Result pitin item logic.
/// </summary>
public class ResultPitinItemLogic : MonoBehaviour {
    /// <summary>
    /// The label reward count.
    /// </summary>
    public UILabel labelRewardCnt;
    /// <summary>
    /// The sprite reward image.
    /// </summary>
    public UISprite[] spriteRewardImage;
    /// <summary>
    /// The go.
    /// </summary>
    public GameObject go;

    /// <summary>
    /// The name of the reward sprite.
    /// </summary>
    private readonly string[] rewardSpriteNameList = {"Common_Deco_MissionRewardGem", "Common_Deco_MissionRewardCoin",
        "chago_buff_icon_booster", "chago_stats_motor", "chago_stats_speed"};

    /// <summary>
    /// Must stay in the same order as rewardSpriteNameList, because both arrays are read with the
    /// same index.
    /// </summary>
    private readonly string[] localizeKeyList = { "Gem", "Coin", "ChagoItemName0", "ChagoItemName1", "ChagoItemName2" };

    /// <summary>
    /// Show or hide Component.
    /// </summary>
    /// <param name="isActive">true : show this component, false : hide this component.</param>
    public void SetActive( bool isActive ) {
    	// Toggles the separately assigned go object rather than this component's own GameObject.
    	go.SetActive( isActive );
    }

    /// <summary>
    /// Sets the data.
    /// </summary>
    /// <param name="rewardInfo">Reward info.</param>
    public void SetData( PitinRewardInfo rewardInfo ) {
        // GOLD reads index 1 of both arrays and GEM reads index 0, following the gem-then-coin
        // order of the lists.
        if( rewardInfo.rewardType == PITIN_REWARD_TYPE.GOLD ) {
            spriteRewardImage[1].enabled = true; spriteRewardImage[0].enabled = false;
            spriteRewardImage[1].spriteName = rewardSpriteNameList[1];
            // The #,##0 pattern groups thousands. For example, 12345 becomes "12,345" followed by
            // the localized name, with the separator taken from the current culture.
            labelRewardCnt.text = string.Format( "{0:#,##0} {1}", rewardInfo.rewardCount, AppGlobal.GetLocalizeStringByKey( localizeKeyList[1] ) );
        } else if( rewardInfo.rewardType == PITIN_REWARD_TYPE.GEM ) {
            spriteRewardImage[1].enabled = true; spriteRewardImage[0].enabled = false;
            spriteRewardImage[1].spriteName = rewardSpriteNameList[0];
            labelRewardCnt.text = string.Format( "{0:#,##0} {1}", rewardInfo.rewardCount, AppGlobal.GetLocalizeStringByKey( localizeKeyList[0] ) );
        } else if( rewardInfo.rewardType == PITIN_REWARD_TYPE.ITEM ) {
            spriteRewardImage[1].enabled = false; spriteRewardImage[0].enabled = true;            
            // Enum.Parse needs rewardItemCode to match an ITEM_TYPE name exactly and throws on an
            // unknown code. A parsed type other than the three below leaves the previous sprite
            // name and label unchanged.
            ITEM_TYPE itemCode = (ITEM_TYPE)System.Enum.Parse( typeof( ITEM_TYPE ), rewardInfo.rewardItemCode );
            
            if( itemCode == ITEM_TYPE.BOOSTER ) {
                spriteRewardImage[0].spriteName = rewardSpriteNameList[2];
                // Items show as name then count, so a count of 3 reads "<name> x3".
                labelRewardCnt.text = string.Format( "{0} x{1}", AppGlobal.GetLocalizeStringByKey( localizeKeyList[2] ), rewardInfo.rewardCount );
            }
            else if( itemCode == ITEM_TYPE.ENHANCED_PARTS ) {
                spriteRewardImage[0].spriteName = rewardSpriteNameList[3];
                labelRewardCnt.text = string.Format( "{0} x{1}", AppGlobal.GetLocalizeStringByKey( localizeKeyList[3] ), rewardInfo.rewardCount );
            }
            else if( itemCode == ITEM_TYPE.ENHANCED_SPEED ) {
                spriteRewardImage[0].spriteName = rewardSpriteNameList[4];
                labelRewardCnt.text = string.Format( "{0} x{1}", AppGlobal.GetLocalizeStringByKey( localizeKeyList[4] ), rewardInfo.rewardCount );
            }
        }
    }
}
