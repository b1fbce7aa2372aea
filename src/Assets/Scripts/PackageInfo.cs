/*
 * Packages pair a SKU and price with rewards, each a type, code and count.
 */
using System.Collections.Generic;

public class PackageInfo
{
	public PACKAGE_TYPE type;
	public SKU_TYPE sku;
	public int price = 0;
	public List<PackageRewardInfo> rewardList = null;
}

public class PackageRewardInfo
{
	public PACKAGE_REWARD_TYPE type;
	public string code;
	public int count = 0;
}
