/*
 * Holds the player's input bindings. Each binding pairs a keyboard entry with a joystick entry:
 * KeyCode pairs for buttons, and axis-name strings for movement and strafe, all set in the
 * inspector.
 */
using UnityEngine;

[System.Serializable]
public class ControlMapping {
	public KeyCode keyBoard;
	public KeyCode joystick;
}
[System.Serializable]
public class AxisControlMapping {
	public string keyBoard;
	public string joystick;
}
public class AbduControls : MonoBehaviour {
	public AxisControlMapping moveCharacterH;
	public AxisControlMapping moveCharacterV;
	public AxisControlMapping strafe;

	public ControlMapping roll;
	public ControlMapping basicMeleeAttack;
	public ControlMapping basicRangeAttack;

	public ControlMapping nextWave;

	public ControlMapping openShop;
	public ControlMapping drinkPotion;
}
