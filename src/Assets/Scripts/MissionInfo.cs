/*
 * Describes one mission step with goal counts and a reward given as type, code and count,
 * defaulting to coins.
 */
using UnityEngine;

public class MissionInfo
{
	public MISSION_TYPE missionType;
	public MISSION_CATEGORY missionCategory;
	public int step = 0;
	public int goalCnt = 0;
	public int goalTotalCnt = 0;

	public MISSION_REWARD_TYPE rewardType = MISSION_REWARD_TYPE.COIN;
	public string rewardCode = null;
	public int rewardCnt = 0;
}

public enum MISSION_REWARD_TYPE
{
	COIN,
	GEM,
	CAR,
	SKILL,
	ITEM
}
