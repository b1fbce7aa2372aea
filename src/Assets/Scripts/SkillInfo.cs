using UnityEngine;

public class SkillInfo
{
	/// <summary>
	/// This is the SKILL_TYPE member with value zero, which is the first unless numbered otherwise.
	/// </summary>
	public SKILL_TYPE 	skillType = default(SKILL_TYPE);
	public int			grade = 0;
	public int			value1 = 0;
	public int			value2 = 0;
	public int			upgradePrice = 0; //업그레이드시 드는 비용. 0이면 마지막
}
