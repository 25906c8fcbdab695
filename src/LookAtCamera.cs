using UnityEngine;

public class LookAtCamera : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        // Copies the camera direction, not position, so billboards stay parallel.
        transform.forward = Camera.main.transform.forward;
	}
}
