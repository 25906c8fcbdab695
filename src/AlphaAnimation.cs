/*
 * Fades the alpha of one colour property on a material from startAlpha to endAlpha over effectTime
 * seconds, after first waiting startEffectTime. If useInstanceMaterial is set, Awake replaces the
 * assigned material with the renderer's own instance, so the fade touches only this object. Start
 * can snap alpha to startAlpha before the wait.
 */
using UnityEngine;
using System.Collections;

public class AlphaAnimation : MonoBehaviour {
	public string alphaName = "_TintColor";
	public bool useInstanceMaterial;
	public Material material;

	public float startEffectTime;
	public float effectTime = 1f;


	public float startAlpha = 1f;
	public float endAlpha;
	public bool resetValueOnStart;

	private Color tempColor;


	void Awake(){
		if(useInstanceMaterial){
			material = renderer.material;
		}
	}

	void Start(){
		if(resetValueOnStart){
			tempColor = material.GetColor(alphaName);
			tempColor.a = startAlpha;
			material.SetColor(alphaName, tempColor);
		} 
		StartCoroutine(LerpValue());
	}

	IEnumerator LerpValue(){
		yield return new WaitForSeconds(startEffectTime);

		tempColor = material.GetColor(alphaName);

		float i = 0;
		float rate = 1f/effectTime;
		while(i < 1){
	    	i += Time.deltaTime * rate;

	    	// On the last frame i can pass 1, but Lerp clamps it, so the final alpha lands exactly
	    	// on endAlpha.
	    	tempColor.a = Mathf.Lerp(startAlpha, endAlpha, i);
			material.SetColor(alphaName, tempColor);		
			yield return null;
		}
	}	
}
