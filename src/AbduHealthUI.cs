/*
 * Each frame, reads the current and maximum health of the Abdu agent found once in Start. It
 * scales this transform's x by their ratio and sends both values, truncated to int, to two Digits
 * displays.
 */
using UnityEngine;

public class AbduHealthUI : MonoBehaviour {

	private float curHealth;
	private float maxHealth;
	private Abdu _abdu;
	
	public Digits currentHealthDigits;
	public Digits maxHealthDigits;
	
	// Use this for initialization
	void Start () {
		_abdu = FindObjectOfType(typeof(Abdu)) as Abdu;
		maxHealth = _abdu.myAgent.health.maxHealth;
	}
	
	// Update is called once per frame
	void Update () {
		curHealth = _abdu.myAgent.health.currentHealth;
		maxHealth = _abdu.myAgent.health.maxHealth;
		
		HealthBarUpdate();
	}
	
	void HealthBarUpdate() {
		// For example, 45 of 60 health gives 0.75, so the bar keeps its y and z and shrinks to
		// three quarters of its width.
		float percentHealth = curHealth / maxHealth;
		transform.localScale = new Vector3(percentHealth, transform.localScale.y, transform.localScale.z);
		
		currentHealthDigits.ConvertNumberToTexture((int) curHealth);
		maxHealthDigits.ConvertNumberToTexture((int) maxHealth);
	}
}
