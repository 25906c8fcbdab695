/*
 * Each frame, eases the object's rotation toward LevelManager.abdu, but only while the target lies
 * ahead of the direction the object faced at Start.
 */
using UnityEngine;

public class HomingOnAbdu : MonoBehaviour {

    public float homingSpeed;
    Vector3 forward;

	// Use this for initialization
	void Start () {
        forward = transform.forward;
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 origin = transform.position;
        // Origin is lifted to the target's height, so dir is horizontal and the dot test ignores
        // height.
        origin.y = LevelManager.abdu.transform.position.y;
        Vector3 dir = LevelManager.abdu.transform.position - origin;
        dir = dir.normalized;
        if (Vector3.Dot(dir, forward) > 0f)
        {
            Quaternion rotation = CalculationLab.CreateRotationToLookAt(LevelManager.abdu.transform.position, origin);
            // Lerp clamps its factor at 1, so once homingSpeed * deltaTime reaches 1 the rotation
            // snaps fully onto the target.
            transform.rotation = Quaternion.Lerp(transform.rotation, rotation, homingSpeed * Time.deltaTime);
        }
	}
}
