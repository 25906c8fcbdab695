/*
 * Shrinks the shield's particle start sizes as shieldPercentage rises. Each frame at 100 or above,
 * it hides the collider and both particle systems.
 */
using UnityEngine;

public class MermosShield : MonoBehaviour {

	[Range(0.0f, 100.0f)]
	public float shieldPercentage;
	public ParticleSystem streaks;
	public ParticleSystem throbs;
	public Transform collider;
	float _streaksStartSize;
	float _throbsStartSize;

	void Start()
	{
		// Start sizes are captured once, so each lerp starts from the original sizes and not from
		// an already shrunk value.
		_streaksStartSize = streaks.startSize;
		_throbsStartSize = throbs.startSize;
	}

	void Update()
	{
		// 100 or more turns the shield off, once currentSouls reaches soulsNeededToWin.
		if (shieldPercentage < 100.0f)
		{
			SetEmitterProperties();
		}
		
		else
		{
			collider.gameObject.SetActive(false);
			streaks.gameObject.SetActive(false);
			throbs.gameObject.SetActive(false);
		}
	}

	void SetEmitterProperties()
	{
		// At 25 percent, an original size of 2 becomes 1.5.
		streaks.startSize = Mathf.Lerp(_streaksStartSize, 0f, shieldPercentage / 100);
		throbs.startSize = Mathf.Lerp(_throbsStartSize, 0f, shieldPercentage / 100);
	}
}
