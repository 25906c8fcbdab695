/*
 * Crossfades between a looping battle track and a looping roaming track on WaveManager wave
 * events, and plays one-shot sounds for wave start, wave end and the player's death. The three
 * AudioSources are created in Start, and each fade runs as its own coroutine.
 */
using UnityEngine;
using System.Collections;

public class MusicManager : MonoBehaviour 
{
	public AudioClip battleTheme;
	public AudioClip roamingTheme;
	public AudioClip deathSound;
	public AudioClip waveStart;
	public AudioClip waveEnd;

	private AudioSource battle;
	private AudioSource roaming;
	private AudioSource sfx;

	public float fadeInSpeed = 1;
	public float fadeOutSpeed = 1;

	/// <summary>
	/// Static, so its value outlives this component; when false, battle starts silent, and the next
	/// wave end fades roaming in and sets this back to true.
	/// </summary>
	public static bool fadeBattleSound = true;

	void Start () 
	{
		LevelManager.abdu.myAgent.health.onHealthZero += Death;
		WaveManager.instance.onWaveEnd += WaveEnd;
		WaveManager.instance.onNewWave += NewWave;

		battle = gameObject.AddComponent<AudioSource>();
		battle.playOnAwake = false;
		battle.loop = true;
		battle.clip = battleTheme;
		battle.volume = 1;

		roaming = gameObject.AddComponent<AudioSource>();
		roaming.playOnAwake = false;
		roaming.loop = true;
		roaming.clip = roamingTheme;
		roaming.volume = 0;

		sfx = gameObject.AddComponent<AudioSource>();
		sfx.volume = 1;
		sfx.playOnAwake = false;

		if (fadeBattleSound)
		{
			battle.Play();
			roaming.Play();
		}
		else
		{
			battle.volume = 0;
			roaming.Play();
		}
	}

	void NewWave()
	{
		// Wave 1 plays only the start sound; later waves crossfade roaming out and bring battle in
		// after 0.5 seconds.
		if (WaveManager.currentWaveNumber == 1)
		{
			sfx.PlayOneShot(waveStart);
		}
		else
		{
			sfx.PlayOneShot(waveStart);
			FadeOut(roaming, fadeOutSpeed, 0);
			FadeIn(battle, fadeInSpeed, 0.5f);
		}
	}

	void WaveEnd()
	{
		if (WaveManager.currentWaveNumber == 0)
		{
			return;
		}

		if (fadeBattleSound)
		{
			FadeOut(battle, fadeOutSpeed, 0);
			FadeIn(roaming, fadeInSpeed, 3);
			StartCoroutine(PlaySoundAfterDelay(waveEnd, 1));
		}
		else
		{
			FadeIn(roaming, fadeInSpeed, 1);
			fadeBattleSound = true;
		}
	}

	void Death()
	{
		FadeOut(battle, 5, 0);
		sfx.PlayOneShot(deathSound);
	}

	void FadeOut(AudioSource a, float speed, float time)
	{
		StartCoroutine(Fade(a, speed, false, time));
	}

	void FadeIn(AudioSource a, float speed, float time)
	{
		StartCoroutine(Fade(a, speed, true, time));
	}

	IEnumerator Fade(AudioSource a, float speed, bool isFadeIn, float time)
	{
		yield return new WaitForSeconds(time);

		if (isFadeIn && !a.isPlaying)
		{
			a.Play();
		}

		// t rises by speed per second, so speed 1 takes about one second and the speed 5 used in
		// Death about 0.2 seconds.
		float t = 0;
		while (t < 1)
		{
			if (isFadeIn)
			{
				a.volume = Mathf.Lerp(0, 1, t);
			}
			else
			{
				a.volume = Mathf.Lerp(1, 0, t);
			}

			t += Time.deltaTime * speed;
			yield return null;
		}
		a.volume = isFadeIn ? 1 : 0;

		// Only battle is stopped; a faded-out roaming source keeps playing at zero volume.
		if (!isFadeIn && a == battle)
		{
			a.Stop();
		}
	}

	IEnumerator PlaySoundAfterDelay(AudioClip a, float t)
	{
		yield return new WaitForSeconds(t);
		sfx.PlayOneShot(a);
	}
}
