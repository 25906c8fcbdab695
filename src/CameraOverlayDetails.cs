/*
 * Serializable camera overlay settings: texture, shader, alpha, tint colour and letterbox width.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraOverlayDetails
{
	public Texture texture;

	public Shader shader;

	[Range(0f, 1f)]
	public float alpha;

	public Color color = Color.black;

	[Range(0f, 0.5f)]
	public float letterBoxWidth = 1f;
}
