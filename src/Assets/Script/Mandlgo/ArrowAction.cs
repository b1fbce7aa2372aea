/*
 * Draws a two-point line at a fixed height and scrolls its texture each frame, so the pattern
 * moves along the line.
 */
using UnityEngine;

public class ArrowAction : MonoBehaviour {
	public LineRenderer _line;

	private Vector3 _start;
	private Vector3 _end;
	private float _offsetX = 1.0f;

	void Start()
	{
		_line = gameObject.GetComponent<LineRenderer>();
		_line.SetVertexCount(2);
	}

	public void setPoints(Vector3 a, Vector3 b)
	{
		// Both ends are set to y = 10, so the line lies flat whatever heights a and b have.
		_start = new Vector3(a.x, 10, a.z);
		_end = new Vector3(b.x, 10, b.z);

		_line.SetPosition(0, _start);
		_line.SetPosition(1, _end);
	}

	void Update()
	{
		// The offset falls by 5 per second and wraps from below -10 back to 1, which is about 2.2
		// seconds per cycle.
		_offsetX -= 5.0f * Time.deltaTime;
		if(_offsetX < -10)
			_offsetX = 1;

		float distance = (_end - _start).magnitude;
		// The texture repeats 5 times per unit of length, so longer lines get more repeats rather
		// than a stretched pattern.
		GetComponent<Renderer>().material.mainTextureScale = new Vector2(distance * 5.0f, 1.0f);
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(_offsetX, 1.0f));
	}
}
