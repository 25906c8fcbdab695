/*
 * Extends UIElement with hover, press and default reactions, reached through the overridden
 * OnButton methods. Awake adds two helpers to the press and hover events. Each helper spawns an
 * optional EventorSchedule for two seconds and sends paired messages to target objects. Hover
 * swaps the texture, can scale the button and plays a change sound. Default restores the texture
 * and the scale captured in Awake. For two end-of-frame waits after each enable, the hover sound
 * is held back.
 */
using UnityEngine;
using System.Collections;

public class Button : UIElement {
	
	public delegate void OnPress();
	public event OnPress onPress;
	
	public delegate void OnHover();
	public event OnHover onHover;

	public delegate void OnDefault();
	public event OnDefault onDefault;
	
	public GameObject[] hoverTargets;
	public string[] hoverMessages;
	
	public GameObject[] buttonPresstargets;
	public string[] buttonPressmessages;
	
	public EventorSchedule eventButtonPress;
	public EventorSchedule eventButtonHover;
	
	public bool isScaleOnHover = false;
	
	public AudioClip buttonChange;
	public AudioClip buttonActivate;
	
	/// <summary>
	/// Set in OnEnable and cleared by WaitForFrames after two end-of-frame yields; while it is set,
	/// OnButtonHover plays no change sound.
	/// </summary>
	private bool _hasJustAwoke = false;
	private bool _isOnHover = false;

    public float scaleBy = 1f;

    /// <summary>
    /// Hover, default and disable all work from this scale captured in Awake, so scaling never
    /// builds on an already scaled transform.
    /// </summary>
    private Vector3 _myScale = Vector3.one;
	
    public bool isPlayActiveSound = true;


	
	void Awake() {
		onPress += FireButtonPressMessages;
		onHover += FireHoverMessages;

        _myScale = transform.localScale;
	}
	
	void OnEnable() {
		_hasJustAwoke = true;
		StartCoroutine(WaitForFrames());
	}
	
    private void OnDisable()
    {
        transform.localScale = _myScale;
    }

	public override void OnButtonHover() {
		if(onHover != null) onHover();
		
		SetHoverTexture();
		
		if(isScaleOnHover) {
            // Because this starts from the stored scale, hovering twice with scaleBy 1.2 still
            // gives 1.2 times the size, not 1.44.
            Vector3 targetScale = _myScale * scaleBy;
			transform.localScale = targetScale;
		}


		if(buttonChange && !_hasJustAwoke) UIAudioManager.instance.audioS.PlayOneShot(buttonChange);
		
		_isOnHover = true;
	}

	public override void OnButtonPress () {
		if(onPress != null) onPress();
		
        if(buttonActivate && isPlayActiveSound) UIAudioManager.instance.audioS.PlayOneShot(buttonActivate); 
	}

	public override void OnButtonDefault () {
		if(onDefault != null) onDefault();
		
		SetDefaultTexture();
		
		transform.localScale = _myScale;

		_isOnHover = false;
	}
	
	public override void SetDefaultTexture() {
		renderer.material.mainTexture = defaultTexture;
	}

	public override void SetHoverTexture() {
		renderer.material.mainTexture = hoverTexture;
	}

	//use this when properties have changed on the time
	public void UpdateTextures() {
		// Re-applies whichever texture matches the current hover state, for example after
		// ChangeTextures has replaced the assets.
		if(_isOnHover) {
			SetHoverTexture();
		}else {
			SetDefaultTexture();
		}
	}
	
	private void FireButtonPressMessages() {
		if(eventButtonPress) {
			EventorSchedule sched = Instantiate(eventButtonPress, transform.position, eventButtonPress.transform.rotation) as EventorSchedule;
			Destroy(sched.gameObject, 2f);
		}
		
		// Targets and messages are paired by index, so buttonPressmessages needs at least as many
		// entries as buttonPresstargets. A target with no matching method is skipped without
		// error.
		for(int i = 0; i < buttonPresstargets.Length; i++) {
			buttonPresstargets[i].SendMessage(buttonPressmessages[i], SendMessageOptions.DontRequireReceiver);
		}
	}

	private void FireHoverMessages() {
		if(eventButtonHover) {
			EventorSchedule sched = Instantiate(eventButtonHover, transform.position, eventButtonHover.transform.rotation) as EventorSchedule;
			Destroy(sched.gameObject, 2f);
		}
		
		for(int i = 0; i < hoverTargets.Length; i++) {
			// Same pairing rule as the press messages: hoverMessages must be at least as long as
			// hoverTargets.
			hoverTargets[i].SendMessage(hoverMessages[i], SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void SwitchTextures() {
		SetDefaultTexture();
	}
	
	/// <summary>
	/// Only stores the new textures; nothing changes on screen until SetDefaultTexture,
	/// SetHoverTexture or UpdateTextures runs.
	/// </summary>
	public void ChangeTextures(Texture defaultT, Texture hoverT) {
		defaultTexture = defaultT;
		hoverTexture = hoverT;
		
		
	}

	private IEnumerator WaitForFrames() {
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		_hasJustAwoke = false;
	}
}
