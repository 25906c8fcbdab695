/*
 * Draws one agent's health bar by scaling this transform's x to current over maximum health. Both
 * renderers are hidden while health is exactly full or exactly zero.
 */
using UnityEngine;

public class AgentHealthUI : MonoBehaviour {

	private float curHealth;
	private float maxHealth;
	public Agent myAgent;
	
	public Renderer bg;
	public Renderer health;
	
	public bool _isHideHealthBar = true;
	
	void Start () {
		// With no agent assigned in the inspector, it takes the Agent on the transform two parents
		// up.
		if(myAgent == null) myAgent = transform.parent.parent.GetComponent<Agent>();
		// The maximum is cached here, while the visibility test below reads the live maximum each
		// frame.
		maxHealth = myAgent.health.maxHealth;
	}

	void Update () {
		
		if(myAgent.health.currentHealth == myAgent.health.maxHealth || myAgent.health.currentHealth == 0) {
			bg.enabled = false;
			health.enabled = false;
		}else {
			bg.enabled = true;
			health.enabled = true;
		}
		
		curHealth = myAgent.health.currentHealth;
		HealthBarUpdate();
		
	}
	
	void HealthBarUpdate() {
		float percentHealth = curHealth / maxHealth;
		transform.localScale = new Vector3(percentHealth, transform.localScale.y, transform.localScale.z);
	}
}
