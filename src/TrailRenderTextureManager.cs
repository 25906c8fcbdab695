/*
 * Animates a sprite sheet on the trail's shared material. Start scales the texture to one cell of
 * a columns by rows grid. A coroutine then steps the offset across the columns and down the rows,
 * holding each cell for _time / totalFrames seconds until _time has passed in total.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(TrailRenderer))]
public class TrailRenderTextureManager : MonoBehaviour {

	public int totalFrames = 1;
	public int columns = 2;
	public int rows = 2;
	int xIndex;
	int yIndex;
	public float _time;
	float elapsed;
	
	void Start()
	{
		Vector2 textureTiling = new Vector2(1f / columns, 1f / rows);

		// Changes to sharedMaterial affect every renderer that uses this material.
		renderer.sharedMaterial.SetTextureScale("_MainTex", textureTiling);

		StartCoroutine(SetTextures());
	}
	
	IEnumerator SetTextures()
	{
		while(elapsed < _time)
		{
			// change row
			if(xIndex == columns)
			{
				xIndex = 0;
				
				if(yIndex == rows - 1)
				{
					yIndex = 0;
				}
				
				
				else
				{
					yIndex++;
				}
			}

			Vector2 offset = new Vector2((float)xIndex / columns, (float)yIndex / rows);

			renderer.sharedMaterial.SetTextureOffset("_MainTex", offset);

			xIndex++;

			float frameElapsed = 0;

			while(frameElapsed < _time / totalFrames)
			{
				frameElapsed += Time.deltaTime;
				elapsed += Time.deltaTime;
				yield return null;
			}

			yield return null;
		}
	}
}
