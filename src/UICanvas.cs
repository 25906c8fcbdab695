using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Canvas is shown and hidden through Show and Hide, which run coroutines, so the GameObject must
/// be active while its open or close sequence runs.
/// </summary>
public class UICanvas : MonoBehaviour {
	private UIManager uiManager;

	private Agent agent;

	//variables to keep track of current element
	private UIElement _currentElement;
	private UIElement[] _elements;
	
	//For different modes of the canvas
	public bool isPlayAnimation = false;
	public Animation rScroll, lScroll;
	public AnimationClip rScrollOpen, rScrollClose, lScrollOpen, lScrollClose;

	//animation tweaking
	private float _timeAtCurrentFrame, _timeAtPreviousFrame, _deltaTime, _accumTime;
	private AnimationState _currStateR, _currStateL;
	private bool _isPlaying;

	//index values
	private int _currentRowIndex = 1, _currentColumnIndex = 1;
	private int _maxRowIndex = 1, _maxColumnIndex = 1;
	private List<UIElement> _indexedElements = new List<UIElement>();

	public UIElement currentElement {
		get {
			return _currentElement;
		}
		
		set {
			_currentElement = value;
		}
	}
	
	//NOTE: The reason I'm using coroutines is because I use context aware animations, which need the canvas to be active
	//It's cleaner to call methods outside and then deactivate the canvas
	//public methods -------------------------------------------------------------
	public void Show() {
		gameObject.SetActive(true);
		//This is a bit of a hack, but it makes sense since I'm manually managing the renderer, I know it's a bit hackish, but it
		//works for now.. plus these are icons so they are not meant to be rendered when the container is hidden.
		Renderer[] temp = GetComponentsInChildren<Renderer>();
		// Child renderers stay hidden until OpenScroll has waited out any other canvas animation.
		for(int t=0; t<temp.Length; t++) {
			temp[t].enabled = false;
		}

		StartCoroutine(OpenScroll ());
	}

	public void Hide() {
		if(isPlayAnimation) {
			StartCoroutine(CloseScroll());
		} else {
			gameObject.SetActive(false);
		}

	}

	private void Update() {
		_timeAtCurrentFrame = Time.realtimeSinceStartup;
		_deltaTime = _timeAtCurrentFrame - _timeAtPreviousFrame;
		_timeAtPreviousFrame = _timeAtCurrentFrame;
	}
	//private methods --------------------------------------------------------------
	private IEnumerator OpenScroll() {
			if(isPlayAnimation) {
					// Only one canvas animates at a time; this waits until any open or close
					// sequence elsewhere clears the shared flag.
					while(GameStates.isUICanvasAnimationPlaying) {
							yield return null;
					}

					Renderer[] temp = GetComponentsInChildren<Renderer>();
			for(int t=0; t<temp.Length; t++) {
				temp[t].enabled = true;
			}

					GameStates.isUICanvasAnimationPlaying = true;
					
					// InitilizeCanvas must run before ActiveCanvas so input never reaches this
					// canvas before its element grid is built.
					InitilizeCanvas();

					if(uiManager.activeUICanvas) {
							uiManager.PreviousCanvas(uiManager.activeUICanvas);
					}
					
					uiManager.ActiveCanvas(this);

					rScroll.clip = rScrollOpen;
					lScroll.clip = lScrollOpen;

					// Animation.Play advances with scaled time and would stall while paused, so at
					// timeScale 0 the clips are sampled manually in AnimationUpdate.
					if(Time.timeScale != 0) {
						rScroll.Play();
						lScroll.Play();

						yield return new WaitForEndOfFrame();
								
						// Stops waiting as soon as either scroll finishes, not both.
						while(rScroll.isPlaying && lScroll.isPlaying) {
							yield return null;
						}
					} else {
						PlayAnimations(rScroll.animation.clip.name, lScroll.animation.clip.name);
						// Several frame waits before sampling begins, so the first manual step
						// starts from a settled frame delta.
						yield return new WaitForEndOfFrame();
								yield return new WaitForEndOfFrame();
								yield return new WaitForEndOfFrame();
						while(_isPlaying) {
							AnimationUpdate();
							yield return null;
						}
					}

					GameStates.isUICanvasAnimationPlaying = false;
			} else {
					while(GameStates.isUICanvasAnimationPlaying) {
							yield return null;
					}

					Renderer[] temp = GetComponentsInChildren<Renderer>();
			for(int t=0; t<temp.Length; t++) {
				temp[t].enabled = true;
			}

					
					InitilizeCanvas();

					if(uiManager.activeUICanvas) {
							uiManager.PreviousCanvas(uiManager.activeUICanvas);
					}
					
					uiManager.ActiveCanvas(this);
			}
	}

	private IEnumerator CloseScroll() {
			while(GameStates.isUICanvasAnimationPlaying) {
					yield return null;
			}

			GameStates.isUICanvasAnimationPlaying = true;
			//start animation sequence
			
			rScroll.clip = rScrollClose;
			lScroll.clip = lScrollClose;

			if(Time.timeScale != 0) {
				rScroll.Play();
				lScroll.Play();

				while(lScroll.isPlaying && rScroll.isPlaying) {
					yield return null;
				}
			} else {
				PlayAnimations(rScroll.animation.clip.name, lScroll.animation.clip.name);
				yield return new WaitForEndOfFrame();
						yield return new WaitForEndOfFrame();
						yield return new WaitForEndOfFrame();
				while(_isPlaying) {
					AnimationUpdate();
					yield return null;
				}
			}

			// Extra frames before deactivation only when isPlayAnimation is set; the close
			// animation itself runs either way.
			if(isPlayAnimation) {
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
			}
			
			// The flag is cleared only after deactivation, so a waiting canvas cannot start
			// opening while this one is still visible.
			gameObject.SetActive(false);
			
			GameStates.isUICanvasAnimationPlaying = false;
	}

	/// <summary>
	/// Both states advance by the same time, each against its own length; the sequence ends when
	/// the right clip finishes, even if the left clip is longer.
	/// </summary>
	private void AnimationUpdate() {
		_accumTime += _deltaTime;
		
		// Example: 0.3 s accumulated on a 0.6 s clip gives normalizedTime 0.5.
		_currStateR.normalizedTime = _accumTime / _currStateR.length;
		_currStateL.normalizedTime = _accumTime / _currStateL.length;
		
		if(_accumTime >= _currStateR.length) {
			_currStateL.enabled = false;
			_currStateR.enabled = false;
			_isPlaying = false;
		}
	}

	private void PlayAnimations(string r, string l) {
		_accumTime = 0;
	
		_currStateR = rScroll[r];
		_currStateR.weight = 1;
		_currStateR.blendMode = AnimationBlendMode.Blend;
		_currStateR.wrapMode = WrapMode.Default;
		_currStateR.normalizedTime = 0;
		_currStateR.enabled = true;
		
		_currStateL = lScroll[l];
		_currStateL.weight = 1;
		_currStateL.blendMode = AnimationBlendMode.Blend;
		_currStateL.wrapMode = WrapMode.Default;
		_currStateL.normalizedTime = 0;
		_currStateL.enabled = true;
		
		_isPlaying = true;
	}

	/// <summary>
	/// Moves the highlight one cell. Positive sign moves down or right, negative up or left, and
	/// zero leaves the index where it is.
	/// </summary>
	public void CycleIndex(int sign, bool isRow) {
		//normalize sign to -1 or 1 for later..in case, sign > 1 or < -1
		if(sign < 0) {
			sign = -1;
		} else if(sign > 0) {
			sign = 1;
		} else {
			sign = 0;
		}

		float previousRow = _currentRowIndex;
		float previousColumn = _currentColumnIndex;

		//first increment the row / column index every input signal
		if(isRow) {
			_currentRowIndex += sign;
		} else {
			_currentColumnIndex += sign;
		}

		//clamp the values within the row and column max limit
		_currentRowIndex = Mathf.Clamp(_currentRowIndex, 1, _maxRowIndex);
		_currentColumnIndex = Mathf.Clamp(_currentColumnIndex, 1, _maxColumnIndex);

		// At a grid edge clamping undoes the move, so nothing changes and the hover state stays.
		if(previousRow == _currentRowIndex && previousColumn == _currentColumnIndex) {
			return;
		}

		// If the target cell is empty, step back along the other axis until a filled cell is
		// found. Example: moving down into row 3 with column 4 empty tries columns 3, 2 and 1.
		if(!SearchSelectedIndex()) {
			if(isRow) {
				for(int i=1; i<_maxColumnIndex; i++) {
					_currentColumnIndex--;
					if(SearchSelectedIndex()) {
						break;
					}
				}
			} else {
				for(int i=1; i<_maxRowIndex; i++) {
					_currentRowIndex--;
					if(SearchSelectedIndex()) {
						break;
					}
				}
			}
		}

		_currentRowIndex = Mathf.Clamp(_currentRowIndex, 1, _maxRowIndex);
		_currentColumnIndex = Mathf.Clamp(_currentColumnIndex, 1, _maxColumnIndex);

		if(currentElement) {
			currentElement.OnButtonDefault();
		}
		// May be null when no fallback cell was found; then nothing is highlighted.
		currentElement = SearchSelectedIndex();
		if(currentElement) {
			currentElement.OnButtonHover();
		}
	}

	private void GrabIndexedElements() {
		for(int t=0; t<_elements.Length; t++) {
			// Only elements marked isIndexed join the navigation grid.
			if(_elements[t].isIndexed) {
				_indexedElements.Add(_elements[t]);
			}
		}
	}
	
	/// <summary>
	/// The maximums only grow and start at 1, so an empty list leaves a 1 by 1 grid.
	/// </summary>
	private void StoreMaxIndexes() {
		for(int t=0; t<_indexedElements.Count; t++) {
			if(_indexedElements[t].rowIndex > _maxRowIndex) {
				_maxRowIndex = _indexedElements[t].rowIndex;
			}
			if(_indexedElements[t].columnIndex > _maxColumnIndex) {
				_maxColumnIndex = _indexedElements[t].columnIndex;
			}
		}
	}

	/// <summary>
	/// Returns the first indexed element at the current row and column; with duplicate cells, the
	/// later ones are never reached.
	/// </summary>
	private UIElement SearchSelectedIndex() {//= search for available cell
		for(int t=0; t<_indexedElements.Count; t++) {
			if(_indexedElements[t].rowIndex == _currentRowIndex 
			   && _indexedElements[t].columnIndex == _currentColumnIndex) {
				return _indexedElements[t];
			}
		}
		return null;
	}

	private void SetDefaultTextures() {
		for(int t=0; t<_elements.Length; t++) {
			_elements[t].SetDefaultTexture();
		}
	}
	
	/// <summary>
	/// Runs on every open, rebuilding the grid from the current children and selecting row 1,
	/// column 1.
	/// </summary>
	private void InitilizeCanvas() {
		uiManager = FindObjectOfType(typeof(UIManager)) as UIManager;

		_currentRowIndex = 1;
		_currentColumnIndex = 1;
		_maxRowIndex = 1;
		_maxColumnIndex = 1;
		_indexedElements.Clear();

		_elements = transform.GetComponentsInChildren<UIElement>();

		//call this to reset the textures of all the ui elements
		SetDefaultTextures();

		//call these in order
		GrabIndexedElements();
		StoreMaxIndexes();
		
		//Initilize the current element to the top left corner
		currentElement = SearchSelectedIndex();
		if(currentElement) {
			currentElement.OnButtonHover ();
		}
	}
}
