/*
 * Draws the scene a second time through a replacement camera with the replacement shader, both in
 * edit mode and in play.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraShaderRender : MonoBehaviour
{
	public Camera mainCamera;

	public Camera replaceCamera;

	public Shader replaceShader;

	public string tag = "CME";

	private void OnEnable()
	{
		if (this.replaceCamera != null && this.replaceShader != null && this.mainCamera != null)
		{
			// Settings are copied only on enable, so later changes to the main camera need a
			// re-enable; clearing depth only and using depth plus one draws this pass on top of
			// the main image.
			this.replaceCamera.CopyFrom(this.mainCamera);
			this.replaceCamera.clearFlags = CameraClearFlags.Depth;
			this.replaceCamera.depth = this.mainCamera.depth + 1f;
			this.replaceCamera.renderingPath = RenderingPath.Forward;
			this.replaceCamera.SetReplacementShader(this.replaceShader, this.tag);
		}
	}

	private void OnPostRender()
	{
		if (this.replaceCamera != null && this.replaceShader != null)
		{
			this.replaceCamera.RenderWithShader(this.replaceShader, this.tag);
		}
	}
}
