// Stand-in for FingerGestures 3's gestures (Gesture, DragGesture, SwipeGesture): plain data the sender fills in.
using UnityEngine;

public abstract class Gesture
{
	public FingerGestures.IFingerList Fingers { get; set; }
	public Vector2 Position { get; set; }
	public GameObject Selection { get; set; }
}

public class DragGesture : Gesture
{
	public Vector2 DeltaMove { get; set; }
}

public class SwipeGesture : Gesture
{
	public FingerGestures.SwipeDirection Direction { get; set; }
	public Vector2 Move { get; set; }
}
