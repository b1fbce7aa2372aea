/*
 * Scrolls a material's main and decal texture offsets along chosen axes and pulses its alpha
 * between roughly 0.1 and 0.5. Each frame it reads the offsets and colour back from the material,
 * changes them and writes them again, so the material itself holds the state.
 */
using UnityEngine;

public class UVAnimation2 : MonoBehaviour
{
	public enum Axis { x, y };
	public Axis mainAnimationAxis;
	public Axis decalAnimationAxis;
	
	public float mainAnimationSpeed = 0.1f;
	public float decalAnimationSpeed = 0.1f;
	public float colorSpeed = 0.1f;
	
	private Vector2 mainAnimation;
	private Vector2 decalAnimation;
	private Color color;
	private bool decreasing;
	
	// Update is called once per frame
	void Update () {
		mainAnimation = gameObject.GetComponent<Renderer>().material.GetTextureOffset("_MainTex");
		decalAnimation = gameObject.GetComponent<Renderer>().material.GetTextureOffset("_DecalTex");
		color = gameObject.GetComponent<Renderer>().material.GetColor("_Color");
		
		switch (mainAnimationAxis) {
			case Axis.x:
				// Speeds are added once per frame and not scaled by deltaTime, so the scroll rate
				// follows the frame rate.
				mainAnimation.x+=mainAnimationSpeed;
				break;
			case Axis.y:
				mainAnimation.y+=mainAnimationSpeed;		
				break;
		}
		
		switch (decalAnimationAxis) {
			case Axis.x:
				decalAnimation.x+=decalAnimationSpeed;
				
				break;
			case Axis.y:
				decalAnimation.y+=decalAnimationSpeed;		
				break;
		}
		
		// Alpha above 0.5 turns the pulse downward and alpha below 0.1 turns it upward, so a step
		// can pass either bound by up to colorSpeed.
		if (color.a > 0.5f) {
			decreasing = true;
		}
		else if (color.a < 0.1f) {
			decreasing = false;
		}
		
		if (decreasing == false) {
			color.a+=colorSpeed;
		} else {
			color.a-=colorSpeed;
		}
		
		gameObject.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", mainAnimation);
		gameObject.GetComponent<Renderer>().material.SetTextureOffset("_DecalTex", decalAnimation);	
		gameObject.GetComponent<Renderer>().material.SetColor("_Color", color);
	}
}
