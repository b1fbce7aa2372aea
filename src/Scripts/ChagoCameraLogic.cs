using UnityEngine;

public class ChagoCameraLogic : MonoBehaviour {
	
	private RenderTexture rt;
	public UITexture targetTexture;

	// Use this for initialization
	void Start () {
		float aspect = (float)Screen.height/(float)Screen.width;
		// Width fixed at 270, height follows the aspect, e.g. a 1080x1920 screen gives 270x480.
		rt = new RenderTexture(270, (int)(270.0f*aspect), 24);
	
		GetComponent<Camera>().targetTexture = rt;	

		targetTexture.mainTexture = rt;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDestroy () {
		// The render texture is not freed with the component, so it is destroyed here.
		Destroy(rt);
	}
}
