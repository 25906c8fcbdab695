/*
 * Passes Show and Hide on to the UICanvas on its first child, which Awake finds once.
 */
using UnityEngine;

public class UICanvasParent : MonoBehaviour {

	UICanvas myCanvas;

	void Awake() {
		myCanvas = transform.GetChild(0).gameObject.GetComponent<UICanvas>();
	}

	public void Show() {
		myCanvas.Show();
	}

	public void Hide() {
		myCanvas.Hide();
	}
}
