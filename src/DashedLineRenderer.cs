/*
 * Sets the material's horizontal tiling each frame to the distance between Abdu's pos1 and pos2
 * divided by tileEveryXUnit, so dashes keep their length.
 */
using UnityEngine;

public class DashedLineRenderer : MonoBehaviour {

private LineRenderer line;
public float tileEveryXUnit = 1f;

void Start(){
		line = transform.GetComponent<LineRenderer>();

}
		
void Update(){
	float tileCount = Vector3.Distance(LevelManager.abdu.pos2, LevelManager.abdu.pos1)/tileEveryXUnit;
	transform.renderer.material.mainTextureScale = new Vector2(tileCount,1f);
	}
}
