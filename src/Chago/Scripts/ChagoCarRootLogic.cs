/*
 * Shows a slowly spinning 3D preview of the selected car. Awake seeds AppGlobal's selection from
 * the owned car and last model, and Start registers four ChagoMainLogic callbacks and builds the
 * first model. Each callback starts TaskChangeCar, which waits briefly, destroys the old child and
 * loads a new one from Resources using AppGlobal's temporary car and model. Upgraded looks get the
 * shader with a shadow texture and play their animation; others get the gray shader and a reset
 * rotation.
 */
using UnityEngine;
using System.Collections;

public class ChagoCarRootLogic : MonoBehaviour
{
	#region Variable
	public Texture textureSugiShadow;
	public Shader sugiShader;
	public Shader grayShader;
	/// <summary>
	/// The spawned model gets this name so TaskChangeCar can find and remove it.
	/// </summary>
	private readonly string carName = "objectCar";
	#endregion
	
	#region Unity Function
	private void Awake()
	{
		AppGlobal.self.SetSelectCar(AppGlobal.self.MyCarID);
		AppGlobal.self.SetSelectCarLook(AppGlobal.self.SelectModelLast);	
	}
	
	private void Start()
	{
		ChagoMainLogic.self.SetOnScrollCar(OnScrollCar);
		ChagoMainLogic.self.SetOnScrollCarLook(OnScrollCarLook);
		ChagoMainLogic.self.SetOnPurchaseCar(OnPurchaseCar);
		ChagoMainLogic.self.SetOnUpgradeCarLook(OnUpgradeCarLook);
		
		SetDisplayCar(AppGlobal.self.MyCarID, AppGlobal.self.SelectModelLast);
	}
	
	void LateUpdate ()
	{
		 // Turns the root 10 degrees per second around the vertical axis.
		 transform.Rotate(Vector3.up * Time.deltaTime * 10);	
	}
	
	IEnumerator TaskChangeCar()
	{
		yield return new WaitForSeconds(0.1f);
		Transform transformCar = transform.FindChild(carName);
		if(transformCar)
		{
			// DestroyImmediate removes the child at once, so the later GameObject.Find lookups in
			// SetDisplayCar don't see the old model's Body and acc; Destroy would wait until the
			// end of the frame.
			DestroyImmediate(transformCar.gameObject);	
		}
		
		// Resets the root to 230 degrees, so every new model starts its spin from the same angle.
		transform.localRotation = Quaternion.Euler(0f, 230f, 0f);
		SetDisplayCar(AppGlobal.self.MyCarTempID, AppGlobal.self.SelectModel);
	}
	#endregion
	
	#region Method
	public void SetDisplayCar(int carType, int carGrade)
	{
		// For example, carType 2 and carGrade 3 load Chago/Car/Car23.
		string path = string.Format("Chago/Car/Car{0}{1}", carType, carGrade);
		GameObject driverGo = Instantiate(Resources.Load(path)) as GameObject;
		driverGo.name = carName;
		driverGo.transform.parent = transform;
		
		if(AppGlobal.self.IsUpgradedCarLook(carType, carGrade))
		{
			// GameObject.Find searches every active object in the scene by name, not only the new
			// model's children.
			GameObject mainBody = GameObject.Find("Body");
			Texture sugiTexture = mainBody.GetComponent<Renderer>().material.GetTexture("_MainTex");
			
			//원래 쉐이더와 state를 동일하게 쉐이더를 적용해주는 함수
			if (mainBody)
			{
				// The texture is read before the shader swap and set again afterwards, along with
				// the shadow sampler.
				mainBody.GetComponent<Renderer>().material.shader = sugiShader;
				mainBody.GetComponent<Renderer>().material.SetTexture("_MainTex", sugiTexture);
				mainBody.GetComponent<Renderer>().material.SetTexture("_ShadowSampler", textureSugiShadow);
			}
			
			// The acc part is given the Body's texture, not its own.
			GameObject accBody = GameObject.Find("acc");
			if (accBody)
			{
				accBody.GetComponent<Renderer>().material.shader = sugiShader;
				accBody.GetComponent<Renderer>().material.SetTexture("_MainTex", sugiTexture);
				accBody.GetComponent<Renderer>().material.SetTexture("_ShadowSampler", textureSugiShadow);
			}
			driverGo.GetComponent<Animation>().Play();
		}else
		{
			
			GameObject mainBody = GameObject.Find("Body");
			Texture sugiTexture = mainBody.GetComponent<Renderer>().material.GetTexture("_MainTex");
			if (mainBody)
			{
				mainBody.GetComponent<Renderer>().material.shader = grayShader;
				mainBody.GetComponent<Renderer>().material.SetTexture("_MainTex", sugiTexture);
				
			}
			
			GameObject accBody = GameObject.Find("acc");
			if (accBody)
			{
				accBody.GetComponent<Renderer>().material.shader = grayShader;
				accBody.GetComponent<Renderer>().material.SetTexture("_MainTex", sugiTexture);
			}
			// Non-upgraded models face straight ahead and their animation is not played.
			driverGo.transform.localRotation = Quaternion.identity;
		}
		
	}
	
	private void SetBallon(GameObject parent)
	{
	}
	#endregion
	
	#region Callback
	private void OnScrollCar(int _carType, int _carGrade)
	{
		StartCoroutine("TaskChangeCar");
	}
	
	private void OnScrollCarLook(int _carType, int _carGrade)
	{
		StartCoroutine("TaskChangeCar");
	}
	
	private void OnPurchaseCar(int _carType, int _carGrade)
	{
		StartCoroutine("TaskChangeCar");
	}
	
	private void OnUpgradeCarLook(int _carType, int _carGrade)
	{
		StartCoroutine("TaskChangeCar");
	}
	#endregion
}
