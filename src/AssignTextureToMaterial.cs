/*
 * Sets this object's renderer material main texture to the assigned texture once, at Start.
 */
using UnityEngine;

public class AssignTextureToMaterial : MonoBehaviour
{
	public Texture texture;

	void Start()
	{
		gameObject.renderer.material.mainTexture = texture;
	}
}
