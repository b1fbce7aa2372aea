using UnityEngine;

// A piece of the car: on its runner, loose on the table, or docked into its slot (_part).
public class PartNode : MonoBehaviour
{
	public Model _model;
	public Part _part;

	/// <summary>
	/// _clicked is held by the finger. _attached is on a runner or docked. _assembled has a slot.
	/// _docked sits in its slot.
	/// </summary>
	public bool _clicked;
	public bool _attached;
	public bool _assembled;
	public bool _docked;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnFingerDownPart(FingerDownEvent e)
	{
		_clicked = true;
	}

	public virtual void OnFingerUpPart(FingerUpEvent e)
	{
		_clicked = false;
	}

	public virtual void OnDragPart(DragGesture gesture, Workbench bench, bool magneticForceActive)
	{
	}

	public virtual void OnDragPart(float deltaX, float deltaY, float posX, float posY, Workbench bench, bool magneticForceActive)
	{
	}

	public virtual void ClearEffects()
	{
	}

	public virtual void DestroyEffects()
	{
	}

	/// <summary>
	/// Needs _part set. checkCompleted runs last so it sees this node already docked.
	/// </summary>
	public void dock()
	{
		_clicked = false;
		_attached = true;
		_docked = true;

		transform.parent = _part.transform;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;

		Rigidbody body = GetComponent<Rigidbody>();
		if(body)
		{
			body.isKinematic = true;
			body.useGravity = false;
		}

		ClearEffects();
		_model.checkCompleted();
	}
}
