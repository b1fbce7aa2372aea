/*
 * Plays a fixed-length reward celebration: an Animation plus three particle systems under
 * effectGo, with textures chosen for the reward and the count. TaskPlayEffect and
 * TaskPlayEffectForTutorial differ only in hold time, 4 s versus 2 s. Both end by stopping and
 * clearing the particles and hiding effectGo. Clear does the same teardown immediately, so callers
 * can cut an effect short.
 */
using UnityEngine;
using System.Collections;

public class PitinRewardEffectLogic : MonoBehaviour 
{
	public GameObject effectGo;
	public Animation aniEffect;
	public ParticleSystem particleCloud;
	public ParticleSystem particleBlurline;
	public ParticleSystem particleStar;
	public MeshRenderer rdItem;
	public MeshRenderer rdCount;
	/// <summary>
	/// Reward textures are read by index: 0 gem, 1 gold, 2 enhanced parts, 3 enhanced speed, 4
	/// booster.
	/// </summary>
	public Texture[] txtureRewardList;
	public Texture[] textureCountList;

	public IEnumerator TaskPlayEffect( PitinRewardInfo rewardInfo, int count )
	{
		SetUI(rewardInfo, count);
		effectGo.SetActive(true);
		aniEffect.Play();
		particleCloud.Play();
		particleBlurline.Play();
		particleStar.Play();

		yield return new WaitForSeconds(4.0f);
		// Stop followed by Clear removes particles already emitted, so nothing lingers when
		// effectGo is next shown.
		particleCloud.Stop();
		particleCloud.Clear();
		particleBlurline.Stop();
		particleBlurline.Clear();
		particleStar.Stop();
		particleStar.Clear();
		effectGo.SetActive(false);
	}
	public IEnumerator TaskPlayEffectForTutorial( PitinRewardInfo rewardInfo, int count )
	{
		SetUI(rewardInfo, count);
		effectGo.SetActive(true);
		aniEffect.Play();
		particleCloud.Play();
		particleBlurline.Play();
		particleStar.Play();

		yield return new WaitForSeconds(2.0f);
		particleCloud.Stop();
		particleCloud.Clear();
		particleBlurline.Stop();
		particleBlurline.Clear();
		particleStar.Stop();
		particleStar.Clear();
		effectGo.SetActive(false);
	}
	
	public void Clear()
	{
		particleCloud.Stop();
		particleCloud.Clear();
		particleBlurline.Stop();
		particleBlurline.Clear();
		particleStar.Stop();
		particleStar.Clear();
		effectGo.SetActive(false);
	}

	/// <summary>
	/// Sets the textures through Renderer.material, which Unity gives each renderer as its own
	/// instance, before the effect becomes visible.
	/// </summary>
	void SetUI(PitinRewardInfo rewardInfo, int count)
	{
		// Only counts of 1, 2 and 8 have count textures (indices 0 to 2). Any other count keeps
		// whatever texture was set last.
		if( count == 1 )
			rdCount.material.SetTexture("_MainTex", textureCountList[0]);
		else if( count == 2 )
			rdCount.material.SetTexture("_MainTex", textureCountList[1]);
		else if( count == 8 )
			rdCount.material.SetTexture("_MainTex", textureCountList[2]);

		if( rewardInfo.rewardType == PITIN_REWARD_TYPE.GEM )
			rdItem.material.SetTexture("_MainTex", txtureRewardList[0]);
		else if( rewardInfo.rewardType == PITIN_REWARD_TYPE.GOLD )
			rdItem.material.SetTexture("_MainTex", txtureRewardList[1]);
		else if( rewardInfo.rewardType == PITIN_REWARD_TYPE.ITEM )
		{
			// Enum.Parse throws if rewardItemCode is not an ITEM_TYPE name. An unmatched item type
			// keeps the previous item texture.
			ITEM_TYPE itemType = (ITEM_TYPE)System.Enum.Parse(typeof(ITEM_TYPE), rewardInfo.rewardItemCode);
			if ( itemType == ITEM_TYPE.BOOSTER )
				rdItem.material.SetTexture("_MainTex", txtureRewardList[4]);
			else if( itemType == ITEM_TYPE.ENHANCED_PARTS )
				rdItem.material.SetTexture("_MainTex", txtureRewardList[2]);
			else if( itemType == ITEM_TYPE.ENHANCED_SPEED )
				rdItem.material.SetTexture("_MainTex", txtureRewardList[3]);
		}
	}
}
