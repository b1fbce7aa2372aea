// Stand-in for FingerGestures 3's finger events (FingerEvent, FingerDownEvent, FingerUpEvent): plain data the sender fills in.
using UnityEngine;

public class FingerEvent
{
	public Vector2 Position { get; set; }
	public GameObject Selection { get; set; }
}

public class FingerDownEvent : FingerEvent
{
}

public class FingerUpEvent : FingerEvent
{
}
