/// <summary>
/// Holds one possible reward: its type, item code, count and rate.
/// </summary>
public class PitinRewardInfo
{
	public PITIN_REWARD_TYPE rewardType;
	public string rewardItemCode;
	public int rewardCount = 0;
	public int rewardRate = 0;
}
