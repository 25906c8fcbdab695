using UnityEngine;

[System.Serializable]
public class UIControlMapping {
	public KeyCode keyBoard;
	public KeyCode joystick;
}

/// <summary>
/// Axis names for Input.GetAxisRaw, not key codes.
/// </summary>
[System.Serializable]
public class UIAxisControlMapping {
	public string keyBoard;
	public string joystick;
}

/// <summary>
/// Of the two axes, only the joystick names are read.
/// </summary>
public class UIControls : MonoBehaviour {
	public UIAxisControlMapping cycleUpDown;
	public UIAxisControlMapping cycleRightLeft;
	public UIControlMapping fire;
	public UIControlMapping pause;
	public UIControlMapping back;
}
