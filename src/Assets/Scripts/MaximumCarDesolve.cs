/*
 * Dissolves a car object. StartDesolve switches the renderer's material to the dissolve shader and
 * sets its emission colour, thickness and pattern, giving the pattern a random offset. It then
 * starts a coroutine that lowers _DissolvePower every frame until the value drops below 0.2.
 */
using UnityEngine;
using System.Collections;

public class MaximumCarDesolve : MonoBehaviour {
	public Shader dissolveShader;
	public Texture2D dissolvePattern;
  public Color dissolveEmissionColor;
  float sliceAmount;
  
	public float dissolveSpeed = 0.1f;

	public void StartDesolve ()
  {
		((Renderer)transform.GetComponent("Renderer")).material.SetFloat("_DissolvePower", 0.0f);
		((Renderer)transform.GetComponent("Renderer")).material.shader = dissolveShader;
		((Renderer)transform.GetComponent("Renderer")).material.SetColor("_DissolveEmissionColor", dissolveEmissionColor);
		((Renderer)transform.GetComponent("Renderer")).material.SetFloat("_DissolveEmissionThickness", -0.05f);
		((Renderer)transform.GetComponent("Renderer")).material.SetTexture("_DissolveTex", dissolvePattern);
		((Renderer)transform.GetComponent("Renderer")).material.SetTextureOffset ("_DissolveTex", new Vector2(Random.Range(1f, 10f), Random.Range(1f, 10f)));
	
		StartCoroutine("TaskDesolve");
	}
	
	IEnumerator TaskDesolve() {
	  while(true) {
	  	// Power is 0.65 + sin(0.9) × sliceAmount, about 0.65 − 0.783 × elapsed × dissolveSpeed.
	  	// With the default speed of 0.1 it falls below 0.2 after about 5.7 seconds. sliceAmount is
	  	// not reset, so a second call continues from where the last one stopped.
	  	sliceAmount -= Time.deltaTime * dissolveSpeed;
			((Renderer)transform.GetComponent("Renderer")).material.SetFloat("_DissolvePower", 0.65f + Mathf.Sin(0.9f) * sliceAmount);
	  	
	  	if (GetComponent<Renderer>().material.GetFloat("_DissolvePower") < 0.2f) {
	  		break;
	  	}
	  	
	  	yield return 0;
	  }
	}
}
