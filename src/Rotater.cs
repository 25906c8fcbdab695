/*
 * Spins the object every frame by axis times speed, in degrees per second.
 */
using UnityEngine;

public class Rotater : MonoBehaviour {

    public Vector3 axis;
    public float speed;

	void Update () {
        transform.Rotate(axis * Time.deltaTime * speed);
	}
}
