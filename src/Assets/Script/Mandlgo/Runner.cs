using UnityEngine;
using System.Collections;

// The frame (sprue) whose children are the pieces still to twist off.
public class Runner : MonoBehaviour
{
	/// <summary>
	/// Shared by all runners. It is set on any move, and Workbench.LateUpdate recomputes it each
	/// frame.
	/// </summary>
	public static bool _moving;

	public float verticalDistance = 8.0f;
	public float moveTime = 0.5f;

	private bool moving;

	public bool isMoving { get { return moving; } }

	public virtual void moveVertical(bool up)
	{
		// Vertical moves go along local z.
		move(new Vector3(0.0f, 0.0f, up ? verticalDistance : -verticalDistance));
	}

	public void moveHorizontal(float distance)
	{
		move(new Vector3(distance, 0.0f, 0.0f));
	}

	private void move(Vector3 offset)
	{
		moving = true;
		_moving = true;
		// The target is taken from the position at call time, so a move started mid-way ends
		// offset.
		StartCoroutine(TaskMove(transform.localPosition + offset));
	}

	IEnumerator TaskMove(Vector3 target)
	{
		Vector3 start = transform.localPosition;
		float time = 0.0f;
		while(time < moveTime)
		{
			time += Time.deltaTime;
			transform.localPosition = Vector3.Lerp(start, target, Mathf.Clamp(time / moveTime, 0.0f, 1.0f));
			yield return null;
		}
		// Snaps to the exact target after the timed lerp.
		transform.localPosition = target;
		moving = false;
	}
}
