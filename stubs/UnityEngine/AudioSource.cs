// Stand-in for the Unity engine: AudioSource and AudioClip (keep time, make no sound).
namespace UnityEngine {
	public class AudioClip : Object {
		public float length;
	}
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, playOnAwake = true;
		bool _started, _looping;
		float _end = float.NegativeInfinity;
		public bool isPlaying => _looping || Time.realtimeSinceStartup < _end;
		float Until(AudioClip c) => Time.realtimeSinceStartup + c.length / Mathf.Max(Mathf.Abs(pitch), 0.01f);
		public void Play() {
			if (!clip) return;
			_looping = loop;
			_end = Until(clip);
		}
		/// <summary>
		/// volumeScale is ignored here, and only the end time is extended.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale = 1f) {
			if (c) _end = Mathf.Max(_end, Until(c));
		}
		public void Stop() { _looping = false; _end = float.NegativeInfinity; }
		internal override void EngineTick() {
			if (!_started && playOnAwake) Play();
			_started = true;
		}
	}
}
