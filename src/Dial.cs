/*
 * A dial that always faces the main camera. Enable shows it and starts TickTock with the given
 * duration. Disable hides it, resets _Pie to full and makes the running loop exit on its next
 * condition check.
 */
using UnityEngine;
using System.Collections;

public class Dial : MonoBehaviour {
	
	private bool _isTicking = false;
	
	void Start () {
		renderer.enabled = false;
		renderer.material.SetFloat("_Pie", 1f);
	}
	
	void Update () {
		transform.forward = Camera.main.transform.forward;
	}
	
	/// <summary>
	/// Drains _Pie from 1 to 0 over time seconds; Disable clears _isTicking to end it early.
	/// </summary>
	public IEnumerator TickTock(float time) {
		float cutoff = 1f;
		float elapsed = 0f;
		
		_isTicking = true;
		
		while(cutoff > 0f && _isTicking) {
			elapsed += Time.deltaTime;
			
			// For example, time 4 and elapsed 1 give 0.75; an overshoot past time would go
			// negative, and clamping turns it into 0, which ends the loop.
			cutoff = (time - elapsed) / time;
			cutoff = Mathf.Clamp01(cutoff);
			renderer.material.SetFloat("_Pie", cutoff);
			yield return null;
		}
	}
	
	public void Disable() {
		renderer.enabled = false;
		renderer.material.SetFloat("_Pie", 1f);
		_isTicking = false;
	}
	
	public void Enable(float duration) {
		renderer.enabled = true;
		StartCoroutine(TickTock(duration));
	}
}
