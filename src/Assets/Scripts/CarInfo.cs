using UnityEngine;

public class CarInfo
{
	public int priceCoin = 0;
	public int priceGem = 0;
	
	/// <summary>
	/// Six per-level stat values, while both price arrays below hold only five entries.
	/// </summary>
	public float[] speed = new float[6];
	public float[] battery = new float[6];
	public float[] tire = new float[6];
	public float[] motor = new float[6];
	
	public int[] upgradePrice =  new int[5];	//업그레이드시 드는 코인. 0이면 맥스
	public int[] rapidUpgradePrice = new int[5]; // 빠른 업그레이드시 드는 젬
}
