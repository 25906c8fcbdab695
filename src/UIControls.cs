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
/// Only the joystick axes and the fire keys are read in the shown code.
/// </summary>
public class UIControls : MonoBehaviour {
	public UIAxisControlMapping cycleUpDown;
	public UIAxisControlMapping cycleRightLeft;
	public UIControlMapping fire;
	public UIControlMapping pause;
	public UIControlMapping back;
}
