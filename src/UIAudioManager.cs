/*
 * Exposes one AudioSource through a static instance: Awake stores this component as instance,
 * replacing any earlier one, and adds a new AudioSource.
 */
using UnityEngine;

public class UIAudioManager : MonoBehaviour
{
	private AudioSource _audioS;

	private static UIAudioManager _instance = null;

	public static UIAudioManager instance
	{
		get
		{
			return _instance;
		}
	}

	public AudioSource audioS
	{
		get
		{
			return _audioS;
		}
		
		set
		{
			_audioS = value;
		}
	}

	void Awake ()
	{
		_instance = this;
		_audioS = transform.gameObject.AddComponent<AudioSource>();
	}
}
