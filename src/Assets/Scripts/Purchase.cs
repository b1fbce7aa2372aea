/*
 * Pairs a SKU with its price and two extra values.
 */
using UnityEngine;

public class PurchaseInfo
{
	public SKU_TYPE sku = 0;
	public int price = 0;
	public int value = 0;
	public int value2 = 0;


}
