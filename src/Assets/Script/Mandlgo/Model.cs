using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// The car being assembled. Added to the loaded car, whose children "Runner..." hold the pieces
// and whose child "Body" holds the slots; the pieces and slots match by name.
public abstract class Model : MonoBehaviour
{
	/// <summary>
	/// Parent of the pieces twisted off a runner.
	/// </summary>
	public GameObject _workingRoot;
	public List<Runner> _runners = new List<Runner>();
	public List<Part> _parts = new List<Part>();
	public List<PartNode> _nodes = new List<PartNode>();

	public bool completedAssemble;

	public Vector3 bodyPosition = new Vector3(0.0f, 0.0f, 5.0f);
	public float nodeSpacing = 3.0f;
	public float assembleTime = 0.5f;

	public abstract Part newPart(GameObject g);
	public abstract Runner newRunner(GameObject g);
	public abstract PartNode newPartNode(GameObject g);

	void Awake()
	{
		_workingRoot = new GameObject("WorkingRoot");
		_workingRoot.transform.parent = transform;
		_workingRoot.transform.localPosition = Vector3.zero;

		// the placeholder art has no poses: the slots and the pieces are laid out in a row
		Transform body = transform.FindChild("Body");
		body.localPosition = bodyPosition;
		for(int i = 0; i < body.childCount; i++)
		{
			Transform slot = body.GetChild(i);
			slot.localPosition = rowPosition(i, body.childCount);
			_parts.Add(newPart(slot.gameObject));
		}

		for(int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if(!t.name.StartsWith("Runner"))
			{
				continue;
			}

			// AppPartNode and CheckEmptyParts match on these tags.
			t.tag = "Runner";
			_runners.Add(newRunner(t.gameObject));

			for(int j = 0; j < t.childCount; j++)
			{
				Transform piece = t.GetChild(j);
				piece.localPosition = rowPosition(j, t.childCount);
				piece.tag = "PartNode";

				PartNode node = newPartNode(piece.gameObject);
				node._model = this;
				// Every piece starts on its runner. _assembled is true only when a Body slot has
				// the same name, so pieces without a slot never count toward completion.
				node._attached = true;
				node._part = findPart(piece.name);
				node._assembled = node._part != null;
				_nodes.Add(node);
			}
		}
	}

	private Vector3 rowPosition(int index, int count)
	{
		// The row is centred on 0. E.g. count 3 and spacing 3 give x = -3, 0, 3.
		return new Vector3((index - (count - 1) * 0.5f) * nodeSpacing, 0.0f, 0.0f);
	}

	private Part findPart(string name)
	{
		// The first slot with the name wins, so duplicate names share it.
		foreach(Part part in _parts)
		{
			if(part.name.Equals(name))
			{
				return part;
			}
		}
		return null;
	}

	/// <summary>
	/// Complete once every slotted piece is docked. It is never set back to false here.
	/// </summary>
	public void checkCompleted()
	{
		foreach(PartNode node in _nodes)
		{
			if(node._assembled && !node._docked)
			{
				return;
			}
		}
		completedAssemble = true;
	}

	public void AssembleAT()
	{
		StartCoroutine(TaskAssembleAT());
	}

	/// <summary>
	/// Pieces are reparented first so the lerp targets the slot's local origin. left,
	/// startPositions and startRotations share indices.
	/// </summary>
	IEnumerator TaskAssembleAT()
	{
		List<PartNode> left = new List<PartNode>();
		List<Vector3> startPositions = new List<Vector3>();
		List<Quaternion> startRotations = new List<Quaternion>();
		foreach(PartNode node in _nodes)
		{
			if(node._assembled && !node._docked)
			{
				node._clicked = false;
				node._attached = true;
				node.transform.parent = node._part.transform;
				if(node.GetComponent<Rigidbody>())
				{
					node.GetComponent<Rigidbody>().isKinematic = true;
				}
				left.Add(node);
				startPositions.Add(node.transform.localPosition);
				startRotations.Add(node.transform.localRotation);
			}
		}

		float time = 0.0f;
		while(time < assembleTime)
		{
			time += Time.deltaTime;
			// The clamp keeps the last frame from overshooting the slot pose.
			float rate = Mathf.Clamp(time / assembleTime, 0.0f, 1.0f);
			for(int i = 0; i < left.Count; i++)
			{
				left[i].transform.localPosition = Vector3.Lerp(startPositions[i], Vector3.zero, rate);
				left[i].transform.localRotation = Quaternion.Lerp(startRotations[i], Quaternion.identity, rate);
			}
			yield return null;
		}

		foreach(PartNode node in left)
		{
			node.dock();
		}
	}
}
