/*
 * Moves the renderer material's _Cutoff value from minAlphaValue to maxAlphaValue over timeToLerp
 * seconds, one step per frame, starting at Start.
 */
using UnityEngine;
using System.Collections;

public class AlphaCutoutAnimation : MonoBehaviour {
	public float minAlphaValue;
	public float maxAlphaValue;
	public float timeToLerp;

	void Start(){
		StartCoroutine(LerpValue());
	}

	IEnumerator LerpValue(){
		float i = 0;
		float rate = 1f/timeToLerp;
		while(i < 1){
	    	i += Time.deltaTime * rate;
	    	float newAlpha = Mathf.Lerp(minAlphaValue, maxAlphaValue, i);
			renderer.material.SetFloat("_Cutoff", newAlpha);		
			yield return null;
		}
	}
}
