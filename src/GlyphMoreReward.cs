/*
 * Glyph that, once active, sets a global NPC damage increase and the soul spawner's reward factor
 * from two percentages. Deactivating it clears both values and stops the base glyph.
 */
using UnityEngine;
using System.Collections;

public class GlyphMoreReward : GlyphBase
{

	public float npcDamageIncreasePercentage;
	public float soulRewardIncreasePercentage;


	// Use this for initialization
	void Start () {
		isActive = true;
		StartCoroutine (WaitForAbdu ());
	}
	
	IEnumerator WaitForAbdu() {
		// Activation waits until the end of the first frame.
		yield return new WaitForEndOfFrame ();
		Activate ();
	}
	
	public override void Activate(){
		RunGlyphBase ();
		RunGlyphSpecial ();
	}
	
	public override void Deactivate(){
		StopEffect ();

	}


	public void RunGlyphSpecial(){
		Effect ();
	}


	void Effect(){
		// Percentages become fractions, so 25 gives 0.25.
		AgentStatsConversion.npcDamageIncrease = npcDamageIncreasePercentage / 100f;
		SoulSpawner.instance.soulIncreaseFactor = soulRewardIncreasePercentage / 100f;
	}

	void StopEffect(){
		AgentStatsConversion.npcDamageIncrease = 0f;
		SoulSpawner.instance.soulIncreaseFactor = 0f;
		StopBaseGlyph ();
	}

}
