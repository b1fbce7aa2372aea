using UnityEngine;
using System.Collections;

// The controller of scene_mandlgo: loads the car being built, lays out its runners,
// and hands the FingerGestures events to the piece under the finger.
public class Workbench : MonoBehaviour
{
	public static Workbench self;

	public Model model;
	public int _currentRunner;
	public int assemIndex;

	public Vector3 runnerPosition = new Vector3(0.0f, 0.0f, -6.0f);
	public float runnerSpacing = 30.0f;
	public float magnetDistance = 1.5f;

	private GameObject _popup;
	private PartNode _selected;
	private bool _sliding;
	private bool _completed;

	void Awake()
	{
		self = this;
		Runner._moving = false;

		// E.g. MyCarID 2 and SelectModel 1 load "Mandlgo/Car/Car21". Model.Awake runs inside
		// AddComponent, so _runners is filled before the loop.
		string path = string.Format("Mandlgo/Car/Car{0}{1}", AppGlobal.self.MyCarID, AppGlobal.self.SelectModel);
		GameObject car = Instantiate(Resources.Load(path), transform.position, Quaternion.identity) as GameObject;
		car.transform.parent = transform;
		model = car.AddComponent<AppModel>();

		// every runner waits below the working position, in a row
		for(int i = 0; i < model._runners.Count; i++)
		{
			Runner runner = model._runners[i];
			// Runner i sits at x = i × 30, one verticalDistance below the row. Start raises the
			// current one.
			runner.transform.localPosition = runnerPosition + new Vector3(i * runnerSpacing, 0.0f, -runner.verticalDistance);
		}
	}

	void Start()
	{
		model._runners[_currentRunner].moveVertical(true);
	}

	void Update()
	{
		// _completed makes assemIndex rise only once.
		if(model.completedAssemble && !_completed)
		{
			_completed = true;
			assemIndex++;
		}
	}

	void LateUpdate()
	{
		// Recomputed after the runner coroutines have run, so the flag clears once every move has
		// ended.
		Runner._moving = _sliding || runnersMoving();
	}

	public void SetPopup(GameObject popup)
	{
		_popup = popup;
	}

	public void moveRunnerHorizontal(int direction)
	{
		_currentRunner += direction;
		// Out of range is clamped back with no slide.
		if(_currentRunner < 0 || _currentRunner >= model._runners.Count)
		{
			_currentRunner = Mathf.Clamp(_currentRunner, 0, model._runners.Count - 1);
			return;
		}

		_sliding = true;
		Runner._moving = true;
		StartCoroutine(TaskMoveRunnerHorizontal(direction));
	}

	IEnumerator TaskMoveRunnerHorizontal(int direction)
	{
		// Waits for the lowering to finish. Direction +1 shifts every runner left by
		// runnerSpacing, so the next runner lands in the current spot.
		while(runnersMoving())
		{
			yield return null;
		}

		foreach(Runner runner in model._runners)
		{
			runner.moveHorizontal(-direction * runnerSpacing);
		}

		while(runnersMoving())
		{
			yield return null;
		}

		model._runners[_currentRunner].moveVertical(true);
		_sliding = false;
	}

	private bool runnersMoving()
	{
		foreach(Runner runner in model._runners)
		{
			if(runner.isMoving)
			{
				return true;
			}
		}
		return false;
	}

	void OnFingerDown(FingerDownEvent e)
	{
		if(isPaused() || Runner._moving)
		{
			return;
		}

		// The previous selection is released before any new pick.
		if(_selected)
		{
			_selected._clicked = false;
		}
		_selected = null;

		if(e.Selection == null)
		{
			return;
		}

		PartNode node = e.Selection.GetComponent<PartNode>();
		if(node == null || !isMovable(node))
		{
			return;
		}

		_selected = node;
		node.OnFingerDownPart(e);
	}

	void OnDrag(DragGesture gesture)
	{
		if(isPaused() || Runner._moving || _selected == null || !isMovable(_selected))
		{
			return;
		}

		_selected.OnDragPart(gesture, this, isMagnetic(_selected));
	}

	void OnFingerUp(FingerUpEvent e)
	{
		if(isPaused() || _selected == null)
		{
			return;
		}

		PartNode node = _selected;
		_selected = null;

		// Magnetism is read before OnFingerUpPart runs.
		bool magnetic = isMagnetic(node);
		node.OnFingerUpPart(e);
		if(magnetic)
		{
			node.dock();
		}
	}

	private bool isPaused()
	{
		// Input is ignored at timeScale 0, under an active popup, or after completion.
		return Time.timeScale == 0 || (_popup && _popup.activeInHierarchy) || model.completedAssemble;
	}

	// a piece can be handled on the current runner or loose on the table, not once docked
	private bool isMovable(PartNode node)
	{
		return node.transform.parent == model._runners[_currentRunner].transform || node.transform.parent == model._workingRoot.transform;
	}

	// a loose piece near its slot
	private bool isMagnetic(PartNode node)
	{
		if(node._part == null || node.transform.parent != model._workingRoot.transform)
		{
			return false;
		}

		Vector3 distance = node.transform.position - node._part.transform.position;
		// Distance is measured in the x–z plane only.
		distance.y = 0.0f;
		return distance.magnitude < magnetDistance;
	}
}
