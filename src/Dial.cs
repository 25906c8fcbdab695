using UnityEngine;
using System.Collections;

public class Dial : MonoBehaviour {
	
	private bool _stopCo = false;
	
	void Start () {
		renderer.enabled = false;
		renderer.material.SetFloat("_Pie", 1f);
	}
	
	void Update () {
		transform.forward = Camera.main.transform.forward;
	}
	
	/// <summary>
	/// Drains _Pie from 1 to 0 over time seconds; Disable clears _stopCo to end it early.
	/// </summary>
	public IEnumerator TickTock(float time) {
		float cutoff = 1f;
		float startTime = 0f;
		
		_stopCo = true;
		
		while(cutoff > 0f && _stopCo) {
			startTime += Time.deltaTime;
			
			cutoff = (time - startTime) / time;
			cutoff = Mathf.Clamp01(cutoff);
			renderer.material.SetFloat("_Pie", cutoff);
			yield return null;
		}
	}
	
	public void Disable() {
		renderer.enabled = false;
		renderer.material.SetFloat("_Pie", 1f);
		_stopCo = false;
	}
	
	public void Enable(float t) {
		renderer.enabled = true;
		StartCoroutine(TickTock(t));
	}
}
