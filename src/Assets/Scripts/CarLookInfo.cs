/*
 * Holds one car's coin and gem prices, four stats and required level.
 */
using UnityEngine;

public class CarLookInfo
{
	public int priceCoin = 0;
	public int priceGem = 0;

	public float speed = 0f;
	public float battery = 0f;
	public float tire = 0f;
	public float motor = 0f;

	public int needLevel = 0;
}
