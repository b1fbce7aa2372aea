/*
 * Adds two particle ring effects and finger handling to a PartNode: a selection ring shown while
 * the part is clicked, and an idle ring shown while it is assembled but not attached. Update
 * switches the effects and the part's physics every frame from the base-class flags. It makes the
 * part kinematic and a trigger while held, and restores gravity once the part is tagged Assemble
 * or sits under the model's working root. Finger and drag handlers move the part on a fixed
 * horizontal plane under the finger. A hard drag pulls a part off the current runner; when that
 * runner has no PartNode-tagged objects left, the runner's moveVertical(false) and the bench's
 * moveRunnerHorizontal(1) are called.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class AppPartNode : PartNode
{
	public GameObject _effectRingSelect;
	public GameObject _effectRing;

	private float pickedHeight;
	/// <summary>
	/// Passed as z (distance from the camera) to ScreenToWorldPoint when placing the part under the
	/// finger.
	/// </summary>
	private float screenHeight = 23.1f;

	public AppPartNode ()
	{
	}

	public override void Start ()
	{
		base.Start();

		_effectRingSelect = Instantiate(Resources.Load("Mandlgo/Effect/RingEffectSelect"), Vector3.zero, Quaternion.identity) as GameObject;
		_effectRingSelect.transform.parent = transform;
		_effectRingSelect.transform.localPosition = Vector3.zero;

		ParticleSystem ps = _effectRingSelect.GetComponent<ParticleSystem>();
		ps.startDelay = 0.0f;

		// The idle ring is created cleared and stopped, so it plays only when Update finds the
		// part assembled and not attached.
		_effectRing = Instantiate(Resources.Load("Mandlgo/Effect/RingEffect"), Vector3.zero, Quaternion.identity) as GameObject;
		_effectRing.transform.parent = transform;
		_effectRing.transform.localPosition = Vector3.zero;

		ParticleSystem ps2 = _effectRing.GetComponent<ParticleSystem>();
		ps2.startDelay = 0.0f;
		ps2.Clear();
		ps2.Stop();
	}

	public override void Update()
	{
		if(_clicked)
		{
			// A destroyed effect compares equal to null in Unity, so this rebuilds the ring after
			// DestroyEffects.
			if(_effectRingSelect == null)
			{
				_effectRingSelect = Instantiate(Resources.Load("Mandlgo/Effect/RingEffectSelect"), Vector3.zero, Quaternion.identity) as GameObject;
				_effectRingSelect.transform.parent = transform;
				_effectRingSelect.transform.localPosition = Vector3.zero;

				ParticleSystem pss = _effectRingSelect.GetComponent<ParticleSystem>();
				pss.startDelay = 0.0f;
			}

			ParticleSystem ps = _effectRingSelect.GetComponent<ParticleSystem>();
			// Three times the mean collider side is simply the sum of the sides: a 0.2×0.3×0.4 box
			// gives 0.9, while a 1×1×1 box gives 3, which the cap below cuts to 1.5.
			ps.startSize = 3 * ((gameObject.GetComponent<BoxCollider>().size.x + gameObject.GetComponent<BoxCollider>().size.y + gameObject.GetComponent<BoxCollider>().size.z) / 3);
			if(ps.startSize > 1.5f)
			{
				ps.startSize = 1.5f;
			}
			ps.Play();

			if(_effectRing)
			{
				ParticleSystem ps2 = _effectRing.GetComponent<ParticleSystem>();
				ps2.Clear();
				ps2.Stop();
			}

			// While held, the part is kinematic with no gravity and its collider is a trigger, so
			// the physics step does not move it.
			if(gameObject.GetComponent<Rigidbody>())
			{
				gameObject.GetComponent<Rigidbody>().isKinematic = true;
				gameObject.GetComponent<Rigidbody>().useGravity = false;
			}

			if(gameObject.GetComponent<Collider>())
			{
				gameObject.GetComponent<Collider>().isTrigger = true;
			}
		}
		else
		{
			if(_effectRingSelect)
			{
				ParticleSystem pss = _effectRingSelect.GetComponent<ParticleSystem>();
				pss.Clear();
				pss.Stop();
			}

			// Rebuilt if destroyed, so the ring exists before it is played or stopped below.
			if(!_effectRing)
			{
				_effectRing = Instantiate(Resources.Load("Mandlgo/Effect/RingEffect"), Vector3.zero, Quaternion.identity) as GameObject;
				_effectRing.transform.parent = transform;
				_effectRing.transform.localPosition = Vector3.zero;

				ParticleSystem ps2 = _effectRing.GetComponent<ParticleSystem>();
				ps2.startDelay = 0.0f;
			}

			if(_assembled == true && _attached == false)
			{
				ParticleSystem ps2 = _effectRing.GetComponent<ParticleSystem>();
				// Uses the same size rule as the selection ring but without the 1.5 cap.
				ps2.startSize = 3 * ((gameObject.GetComponent<BoxCollider>().size.x + gameObject.GetComponent<BoxCollider>().size.y + gameObject.GetComponent<BoxCollider>().size.z) / 3);
				ps2.Play();
			}
			else
			{
				ParticleSystem ps2 = _effectRing.GetComponent<ParticleSystem>();
				ps2.Clear();
				ps2.Stop();
			}

			// Physics returns only for parts tagged Assemble or lying under the working root;
			// other released parts keep the mode they had, such as kinematic from being held.
			if(transform.tag.Equals("Assemble") || (_model._workingRoot && transform.parent == _model._workingRoot.transform))
			{
				if(gameObject.GetComponent<Rigidbody>())
				{
					gameObject.GetComponent<Rigidbody>().useGravity = true;
					gameObject.GetComponent<Rigidbody>().isKinematic = false;
				}

				if(gameObject.GetComponent<Collider>())
				{
					gameObject.GetComponent<Collider>().isTrigger = false;
				}
			}
		}
	}

	public override void OnFingerUpPart (FingerUpEvent e)
	{
		base.OnFingerUpPart(e);
	}

	public override void OnFingerDownPart (FingerDownEvent e)
	{
		base.OnFingerDownPart(e);

		// Runner._moving is read on the class, so a move of any runner blocks the pick.
		if(_attached == true || Runner._moving == true)
		{
			return;
		}

		// Only loose parts under the working root jump to the touch point; its world y is then
		// replaced by pickedHeight.
		if(transform.parent == _model._workingRoot.transform)
		{
			Vector3 p = e.Position;
			p.z = screenHeight;
			Vector3 wp = Camera.main.ScreenToWorldPoint(p);

			wp.y = pickedHeight;

			transform.position = wp;

			SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOMANDLGO, 2);
		}
	}

	public override void OnDragPart (DragGesture gesture, Workbench bench, bool magneticForceActive)
	{
		Vector3 deltaMove = gesture.DeltaMove;

		if(!magneticForceActive)
		{
			// Horizontal drag spins the part about the y axis, and vertical drag about the x axis.
			transform.Rotate(deltaMove.y, deltaMove.x, 0.0f);
		}

		if(transform.parent.tag.Equals("Runner") == true)
		{
			// Parts on any runner other than the current one ignore the drag.
			if(transform.parent != _model._runners[Workbench.self._currentRunner].transform)
			{
				return;
			}

			// Position stays frozen during gentle drags; one frame whose delta is longer than 10,
			// e.g. (8,7) of length about 10.6, frees the part.
			gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;

			if(deltaMove.magnitude > 10)
			{
				gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
				SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOMANDLGO, 0);
				// The part is reparented before CheckEmptyParts so it no longer counts among the
				// runner's children.
				transform.parent = _model._workingRoot.transform;
				_attached = false;
				CheckEmptyParts(bench);
			}
		}
		else
		{
			Vector3 p = gesture.Position;
			p.z = screenHeight;
			Vector3 wp = Camera.main.ScreenToWorldPoint(p);

			wp.y = pickedHeight;

			transform.position = wp;
		}
	}

	/// <summary>
	/// Same steps as the gesture overload, fed by raw deltas and a raw screen position.
	/// </summary>
	public override void OnDragPart (float deltaX, float deltaY, float posX, float posY, Workbench bench, bool magneticForceActive)
	{
		Vector3 deltaMove = new Vector3(deltaX, deltaY, 0);

		if(!magneticForceActive)
		{
			transform.Rotate(deltaMove.y, deltaMove.x, 0.0f);
		}

		if(transform.parent.tag.Equals("Runner") == true)
		{
			if(transform.parent != _model._runners[Workbench.self._currentRunner].transform)
			{
				return;
			}

			gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;

			if(deltaMove.magnitude > 10)
			{
				gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
				SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOMANDLGO, 0);
				transform.parent = _model._workingRoot.transform;
				_attached = false;
				CheckEmptyParts(bench);
			}
		}
		else
		{
			Vector3 p = new Vector3(posX, posY, 0);
			p.z = screenHeight;
			Vector3 wp = Camera.main.ScreenToWorldPoint(p);

			wp.y = pickedHeight;

			transform.position = wp;
		}
	}

	private void CheckEmptyParts(Workbench bench)
	{
		// A single descendant tagged PartNode ends the check; only a runner with none left
		// triggers the two moves below.
		Transform[] list = _model._runners[Workbench.self._currentRunner].GetComponentsInChildren<Transform>();
		foreach(Transform t in list)
		{
			if(t.gameObject.tag.Equals("PartNode"))
			{
				return;
			}
		}


		_model._runners[Workbench.self._currentRunner].moveVertical(false);
		bench.moveRunnerHorizontal(1);
		return;
	}

	public override void ClearEffects ()
	{
		if(_effectRing)
		{
			ParticleSystem psr = _effectRing.GetComponent<ParticleSystem>();
			psr.Clear();
			psr.Stop();
		}
		if(_effectRingSelect)
		{
			ParticleSystem psr = _effectRingSelect.GetComponent<ParticleSystem>();
			psr.Clear();
			psr.Stop();
		}

	}

	public override void DestroyEffects ()
	{
		// Each effect is unparented before Destroy, and both fields must be set, since this method
		// has no null check.
		_effectRing.transform.parent = null;
		Destroy(_effectRing);

		_effectRingSelect.transform.parent = null;
		Destroy(_effectRingSelect);
	}

	void OnCollisionEnter(Collision col)
	{
		// Sound 1 plays only on contact with an object named Bg0.
		if((col.gameObject).name.Equals("Bg0"))
		{
			SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOMANDLGO, 1);
		}

	}
}
