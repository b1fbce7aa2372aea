/*
 * Handles input during a run. Escape toggles pause outside the tutorial and non-playing states. An
 * upward swipe presses the klaxon. In START with swipe control (controllerType 0), a horizontal
 * touch drag changes the car's lane once per drag. In PITIN, a tap on the pit object stops its
 * roulette. When RunMainLogic.confuseControl is set, left and right are reversed.
 */
using UnityEngine;

public class InputManager: MonoBehaviour{
	public RunCarLogic carLogic;
	public GameObject boosterButton;
	public GameObject pitMachine;
	public GameObject shieldButton;
	public KlaxonButtonLogic klaxonButton;
	public Camera UICamera;

	private Vector2 inputPosition;
	private bool inputMove;
	private bool inputBegin;
	private bool moveL = false, moveR = false;
	/// <summary>
	/// Distance in pixels a drag must travel before it counts; Start replaces the default with a
	/// share of the screen width.
	/// </summary>
	private float singleSwipeDistance = 0.1f;

	void Start() {	
		// A screen 1080 wide gives 43.2 px at sensitivity 1 and 21.6 px at sensitivity 0.
		singleSwipeDistance = Screen.width * (0.02f + 0.02f * AppGlobal.self.SwipeSensitivity);
	}

	/// <summary>
	/// Ignores swipes that select a UI-layer object or start over UI, and swipes shorter than 100
	/// px (squared length 10000). An up or upper-diagonal swipe clicks the klaxon.
	/// </summary>
	void OnSwipe(SwipeGesture gesture) {
		if (gesture.Selection != null) {
			if (gesture.Selection.layer == LayerMask.NameToLayer("UI")) {
				return;
			}
		}

		if (CheckHitUI(gesture.Fingers[0].Position)) {
			return;
		}

		if (gesture.Move.sqrMagnitude < 10000) {
			return;
		}

		if (gesture.Direction.ToString().Equals("Up") || 
		    gesture.Direction.ToString().Equals("UpperLeftDiagonal") ||		    
		    gesture.Direction.ToString().Equals("UpperRightDiagonal")) {
				klaxonButton.ClickButton();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Escape is checked first, so on a frame it is pressed no touch handling runs.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (AppGlobal.self.IsPlayTutorial() ||
			    RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.RESET ||
			    RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.READY ||
			    RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.SIGNAL ||
			    RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.PREOVER ||
			    RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.OVER ||
			    RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.CONTINUE) {
				return;
			}
			
			RunMainLogic.self.objectPauseBtn.TogglePauseButton();
		}
		else if (RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.START) {
			DeviceHandleProcess();
		}
		else if (RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.PITIN) {
			// Only a single-touch tap tests the pit machine.
			if (Input.touchCount == 1) {
				if (Input.GetTouch(0).phase == TouchPhase.Began) {
					CheckPitin(Input.GetTouch(0).position);
				}
			}
		}
	}
	
	/// <summary>
	/// Keyboard lane control: releasing the right or left arrow moves one lane, reversed under
	/// confuseControl. Space sends a booster press during START.
	/// </summary>
	void EditerHandleProcess() {
		if (Input.GetKeyUp (KeyCode.RightArrow)) {
			if (RunMainLogic.self.confuseControl) {
				carLogic.ChangeTrack(-1, false);
			} else {
				carLogic.ChangeTrack(1, false);
			}
		} else if (Input.GetKeyUp (KeyCode.LeftArrow)) {
			if (RunMainLogic.self.confuseControl) {
				carLogic.ChangeTrack(1, false);
			} else {
				carLogic.ChangeTrack(-1, false);
			}
		}
		if(Input.GetKeyDown (KeyCode.Space)) {
			if (RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.START) {
				boosterButton.SendMessage("OnPress", true);
			}
		}

		if (Input.GetMouseButtonDown(0)) {
		}
		else if (Input.GetMouseButtonUp(0)) {	
		}
	}

	void DeviceHandleProcess() {
		// Button mode (1) skips drag lane changes.
		if (AppGlobal.self.controllerType == 1) {
			return;
		}

	  // A new drag starts only while no drag is tracked.
	  if (inputBegin == false && Input.touchCount == 1) {
			if (Input.GetTouch(0).phase == TouchPhase.Began) {              
				HandleProcessTouchBegan(Input.GetTouch(0).position);
			}
		}
		
		if (inputBegin == true && Input.touchCount == 1) {
			if (Input.GetTouch(0).phase == TouchPhase.Moved) {
				// A move over UI ends this frame's handling without a lane change.
				if (CheckHitUI(Input.GetTouch(0).position)) {
					return;
				}
				
				HandleProcessTouchUpdate(Input.GetTouch(0).position);
			}
		}
		
		// Ending the touch clears the tracked drag, so the next touch can begin a new one.
		if (Input.touchCount == 1) {
			if (Input.GetTouch(0).phase == TouchPhase.Ended) {
				HandelProcessTouchEnd();
			}
		}
	}
	
	void HandleProcessTouchBegan(Vector2 position) {
		inputPosition = position;
		inputMove = false;
		inputBegin = true;
	}

	/// <summary>
	/// Acts once the finger is more than singleSwipeDistance from inputPosition. A mostly vertical
	/// move ends the drag. Otherwise one lane change is made in the x direction, inputPosition
	/// moves to the current point and inputBegin is cleared, so DeviceHandleProcess sends no
	/// further moves from this touch.
	/// </summary>
	void HandleProcessTouchUpdate(Vector2 position) {
		float distance = Vector2.Distance(position, inputPosition);
			
		if (distance > singleSwipeDistance) {
			// Screen coordinates are non-negative, so this is the plain x difference; a positive
			// value means the finger moved right.
			float distX = Mathf.Abs(position.x) - Mathf.Abs(inputPosition.x);
			float distY = Mathf.Abs(position.y) - Mathf.Abs(inputPosition.y);
			
			// For example, dx 20 and dy 50 counts as vertical and cancels the drag without a lane
			// change.
			if (Mathf.Abs(distY) > Mathf.Abs(distX)) {
				moveL = false;
				moveR = false;
				inputBegin = false;
				return;
			}
				
			if (inputBegin == true) {
				if (distX > 0) {
					// Under confuseControl a rightward drag moves -1 instead of +1.
					if (RunMainLogic.self.confuseControl) {
						carLogic.ChangeTrack(-1, false);
					} else {
						carLogic.ChangeTrack(1, false);
					}
					moveR = true;
					moveL = false;
				} else {
					if (RunMainLogic.self.confuseControl) {
						carLogic.ChangeTrack(1, false);
					} else {
						carLogic.ChangeTrack(-1, false);
					}
					moveL = true;
					moveR = false;
				}
				
				inputPosition = position;
				inputBegin = false;
			} else {
				if (moveL == true) {
					if (distX > 0) {
						if (RunMainLogic.self.confuseControl) {
							carLogic.ChangeTrack(-1, false);
						} else {
							carLogic.ChangeTrack(1, false);
						}
						moveL = false;
						moveR = true;
						inputPosition = position;
						inputBegin = false;
					}
				} else if (moveR == true) {
					if (distX < 0) {
						if (RunMainLogic.self.confuseControl) {
							carLogic.ChangeTrack(1, false);
						} else {
							carLogic.ChangeTrack(-1, false);
						}
						moveL = true;
						moveR = false;
						inputPosition = position;
						inputBegin = false;
					}
				}
			}
		}
	}

	void HandelProcessTouchEnd() {
		inputBegin = false;
		inputMove = false;
	}

	bool CheckHitUI(Vector2 point) {
		RaycastHit hit;

		// Mask with only the UI layer's bit set; if that layer were 5 the mask would be 32.
		int layerMask = 1 << LayerMask.NameToLayer("UI");

		Ray ray = UICamera.ScreenPointToRay(point);

		// Only colliders on the UI layer within 1000 units of the UI camera count as a hit.
		bool isHit = Physics.Raycast(ray, out hit, 1000, layerMask);

		return isHit;
	}
	
	void CheckPitin(Vector2 position) {
		RaycastHit hit;

		// Mask for layer 12 alone (4096).
		int layerMask = 1 << 12;

		Ray ray = Camera.main.ScreenPointToRay(position);
		
		if (Physics.Raycast(ray, out hit, 100.0f, layerMask)) {
			// Only a hit on the object named Object001 stops the roulette; other layer-12 hits are
			// ignored.
			if(hit.transform.name.Equals("Object001")) {
				pitMachine.GetComponent<PitMachineLogic>().StopRullet();
				return;
			}	
		}
	}
	
	/// <summary>
	/// Casts from the main camera against layer 0 only (mask 1), up to 100 units.
	/// </summary>
	bool ProcessCameraRay(Vector2 point, out RaycastHit hit) {
		Ray ray = Camera.main.ScreenPointToRay(point);
		return Physics.Raycast(ray, out hit, 100.0f, 1);
	}	
}
