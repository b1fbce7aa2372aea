/*
 * Holds one item's type, price, count and an extra numeric value.
 */
using UnityEngine;

	public class ItemInfo
	{
		public ITEM_TYPE			itemType = default(ITEM_TYPE);
		public int 					itemPrice = 0;
		public int					itemCount = 0;
		public int					value1 = 0;
	}
