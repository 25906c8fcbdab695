/*
 * Holds the active and previous UICanvas and turns joystick axes and a fire key into canvas
 * navigation. Each LateUpdate, unless controls are disabled or a canvas animation has set the
 * shared flag, a held axis past the threshold calls CycleIndex on the active canvas. The repeat
 * delay between those calls halves with each step and resets when both axes rest. Fire calls
 * OnButtonPress on the canvas's current element. UICanvas reports itself through PreviousCanvas
 * and ActiveCanvas as it opens.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {
		
		/// <summary>
		/// Set in Awake, so the last UIManager to wake replaces any earlier one; it is null until
		/// then.
		/// </summary>
		private static UIManager _instance = null;
		public static UIManager instance {
				get {
						return _instance;
				}
		}
		
		//This is a way to know which canvas is currently open - or being managed
		private UICanvas _activeUICanvas;
		//Useful to know the last UICanvas, let's say we want to go back to it easily
		private UICanvas _previousCanvas;
		
		//this is to let UIManager know which is the starting canvas
		public UICanvas initialActiveCanvas;

		//need to scale the delay of the input
		private float _maxWaitTime = 0.8f, _currentWaitTime, _minWaitTime = 0.07f, _lastFired;
		/// <summary>
		/// When false, the next axis step fires at once without waiting out _currentWaitTime; it
		/// goes false only while both axes rest.
		/// </summary>
		private bool _isWait = true;
		/// <summary>
		/// Raw axis values strictly between -0.3 and 0.3 count as rest.
		/// </summary>
		private float _threshold = 0.3f;
		private bool _isDisableControls = false;

		public bool isShowInitialCanvas = true;

		public UIControls uiControls;

    public UICanvas activeUICanvas {
      get {
	      return _activeUICanvas;
      }
    }

    
    public UICanvas previousCanvas {
      get {
	      return _previousCanvas;
      }
    }
		
		protected virtual void Awake() {
				_instance = this;
		}
		
		protected virtual void Start() {
				// Forces timeScale back to 1 whenever a UIManager starts.
				Time.timeScale = 1;
				if (initialActiveCanvas && isShowInitialCanvas) {
						initialActiveCanvas.Show();
				}

				// The delay starts at its 0.8 s maximum and returns there whenever both axes rest.
				_currentWaitTime = _maxWaitTime;
		}
		
		protected virtual void LateUpdate() {
				// While a canvas open or close sequence holds the shared flag, all input is
				// skipped, fire included, so the selection cannot move mid-animation.
				if(_isDisableControls || GameStates.isUICanvasAnimationPlaying) {
					return;
				}
	//Using raw axis for ui is always recommended
				
				if((Input.GetAxisRaw(uiControls.cycleUpDown.joystick) < -_threshold) 
				   && NoHorizonatalInput()) {
						// A step fires once the delay has passed since the last step, or at once
						// after rest. A negative up-down value moves the row index forward by one.
						if (Time.realtimeSinceStartup - _lastFired > _currentWaitTime || !_isWait) {
								_lastFired = Time.realtimeSinceStartup;
		            			if (_activeUICanvas) {
		              				_activeUICanvas.CycleIndex(1,true);
		            			}
		            			// Halving speeds up a held stick. The first step cuts 0.8 to 0.4,
		            			// so repeats follow after 0.4, 0.2 and 0.1 s, then every 0.07 s
		            			// once the clamp holds it.
		            			_currentWaitTime = _currentWaitTime/2;
		            			_currentWaitTime = Mathf.Clamp(_currentWaitTime, _minWaitTime, _maxWaitTime);
		            			_isWait = true;
		          		}
				}
				
				// A positive up-down value moves the row back by one, the reverse of the branch
				// above.
				if((Input.GetAxisRaw(uiControls.cycleUpDown.joystick) > _threshold) 
				    && NoHorizonatalInput()) {
						if (Time.realtimeSinceStartup - _lastFired > _currentWaitTime || !_isWait) {
								_lastFired = Time.realtimeSinceStartup;
		            			if (_activeUICanvas) {
		              				_activeUICanvas.CycleIndex(-1,true);
		            			}

		            			_currentWaitTime = _currentWaitTime/2;
		            			_currentWaitTime = Mathf.Clamp(_currentWaitTime, _minWaitTime, _maxWaitTime);
		            			_isWait = true;
		          		}
				}
				
				// For left-right, negative steps the column back and positive steps it forward.
				// Each direction needs the other axis at rest, so a diagonal moves nothing.
				if((Input.GetAxisRaw(uiControls.cycleRightLeft.joystick) < -_threshold) 
				   && NoVerticalInput()) {
						if (Time.realtimeSinceStartup - _lastFired > _currentWaitTime || !_isWait) {
								_lastFired = Time.realtimeSinceStartup;
		            			if (_activeUICanvas) {
		              				_activeUICanvas.CycleIndex(-1,false);
		            			}

		            			_currentWaitTime = _currentWaitTime/2;
		            			_currentWaitTime = Mathf.Clamp(_currentWaitTime, _minWaitTime, _maxWaitTime);
		            			_isWait = true;
		          		}
				}
				
				if((Input.GetAxisRaw(uiControls.cycleRightLeft.joystick) > _threshold) 
				    && NoVerticalInput()) {
						if (Time.realtimeSinceStartup - _lastFired > _currentWaitTime || !_isWait) {
								_lastFired = Time.realtimeSinceStartup;
		            			if (_activeUICanvas) {
		              				_activeUICanvas.CycleIndex(1,false);
		            			}
		            			_currentWaitTime = _currentWaitTime/2;
		            			_currentWaitTime = Mathf.Clamp(_currentWaitTime, _minWaitTime, _maxWaitTime);
		            			_isWait = true;
		          		}
				}
				
				// With both axes at rest, the delay returns to 0.8 s and the wait is cleared, so
				// the next push steps immediately.
				if (NoVerticalInput() && NoHorizonatalInput()) {
						_currentWaitTime = _maxWaitTime;
						_isWait = false;
				}

				// Either key presses the current element once per key-down frame, with no repeat
				// delay.
				if (Input.GetKeyDown(uiControls.fire.joystick) || Input.GetKeyDown (uiControls.fire.keyBoard)) {
			  		if (_activeUICanvas && _activeUICanvas.currentElement) {
			   				activeUICanvas.currentElement.OnButtonPress ();
			  		}	
				}
		}

    	/// <summary>
    	/// UICanvas calls this as it opens, after handing the old active canvas to PreviousCanvas.
    	/// </summary>
    	public void ActiveCanvas(UICanvas canvas) {
				_activeUICanvas = canvas;
		}

		public void PreviousCanvas(UICanvas canvas) {
				_previousCanvas = canvas;
		}

		/// <summary>
		/// Until EnableUIControls, LateUpdate returns before reading any axis or key.
		/// </summary>
		public void DisbaleUIControls() {
				_isDisableControls = true;
		}

		public void EnableUIControls() {
				_isDisableControls = false;
		}

		/// <summary>
		/// True only when the left-right raw value lies strictly inside -0.3 to 0.3.
		/// </summary>
		private bool NoHorizonatalInput() {
				return Input.GetAxisRaw(uiControls.cycleRightLeft.joystick) < _threshold && Input.GetAxisRaw(uiControls.cycleRightLeft.joystick) > -_threshold;
		}

		private bool NoVerticalInput() {
				return Input.GetAxisRaw(uiControls.cycleUpDown.joystick) > -_threshold && Input.GetAxisRaw(uiControls.cycleUpDown.joystick) < _threshold;
		}
}
