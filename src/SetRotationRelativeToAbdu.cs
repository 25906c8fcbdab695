/*
 * On start, sets this object's local rotation to the hero's world rotation plus rotationAdditive,
 * and shifts its world position once by translateAdditive.
 */
using UnityEngine;

public class SetRotationRelativeToAbdu : MonoBehaviour {

    public Vector3 rotationAdditive;
    public Vector3 translateAdditive;

	// Use this for initialization
	void Start () {
        // The hero's world angles are written as local angles, so they match the hero's only when
        // this object's parent is unrotated or absent.
        transform.localEulerAngles = new Vector3(
            LevelManager.abdu.transform.eulerAngles.x + rotationAdditive.x, 
            LevelManager.abdu.transform.eulerAngles.y + rotationAdditive.y,
            LevelManager.abdu.transform.eulerAngles.z + rotationAdditive.z);

        transform.position = new Vector3(transform.position.x + translateAdditive.x,
        transform.position.y + translateAdditive.y, transform.position.z + translateAdditive.z);
	}
}
