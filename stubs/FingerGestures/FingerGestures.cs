// Stand-in for FingerGestures 3's FingerGestures singleton with its Finger, finger list and swipe directions.
using System.Collections.Generic;
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	static FingerGestures instance;

	public static FingerGestures Instance
	{
		get { return instance; }
	}

	// The scene's FingerGestures object becomes the singleton and outlives scene loads.
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else Destroy(gameObject);
	}

	public enum SwipeDirection
	{
		None = 0,
		Right = 1 << 0,
		Left = 1 << 1,
		Up = 1 << 2,
		Down = 1 << 3,
		UpperLeftDiagonal = 1 << 4,
		UpperRightDiagonal = 1 << 5,
		LowerRightDiagonal = 1 << 6,
		LowerLeftDiagonal = 1 << 7,
	}

	// A finger touching the screen, at a screen position.
	public class Finger
	{
		public Vector2 Position { get; set; }

		public Finger(Vector2 position)
		{
			Position = position;
		}
	}

	public interface IFingerList
	{
		Finger this[int index] { get; }
	}

	public class FingerList : IFingerList
	{
		List<Finger> list = new List<Finger>();

		public FingerList(params Finger[] fingers)
		{
			list.AddRange(fingers);
		}

		public Finger this[int index]
		{
			get { return list[index]; }
		}
	}
}
