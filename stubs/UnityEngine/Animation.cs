// Stand-in for the Unity engine: legacy Animation with states, wrap modes and clip events (no skinning).
using System.Collections.Generic;
namespace UnityEngine {
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }
	public class AnimationEvent {
		public string functionName = "";
		public float time;
	}
	public class AnimationClip : Object {
		public float length;
		public WrapMode wrapMode;
		internal List<AnimationEvent> _events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) { _events.Add(e); }
	}
	public class AnimationState {
		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float time, speed = 1f, weight;
		public int layer;
		WrapMode? _wrapMode;
		public WrapMode wrapMode { get => _wrapMode ?? clip.wrapMode; set => _wrapMode = value; }
		public AnimationBlendMode blendMode;
		public float length => clip.length;
		public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }
		/// <summary>
		/// This body is empty; Unity limits the state to the given transform and its children.
		/// </summary>
		public void AddMixingTransform(Transform mix, bool recursive = true) { }
		bool Loops => wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong;
		internal void Stop() { enabled = false; time = 0; }
		internal void Advance(float dt, GameObject target) {
			float t0 = time, t1 = time + dt * speed, len = length;
			bool end = false;
			if (!Loops && (t1 >= len && speed > 0 || t1 <= 0 && speed < 0)) { t1 = Mathf.Clamp(t1, 0, len); end = wrapMode != WrapMode.ClampForever; }
			time = t1;
			float lo = Mathf.Min(t0, t1), hi = Mathf.Max(t0, t1);
			foreach (AnimationEvent e in clip._events.ToArray()) {
				bool hit = Loops && len > 0 ? Mathf.Floor((hi - e.time) / len) > Mathf.Floor((lo - e.time) / len) : lo < e.time && e.time <= hi;
				if (hit) target.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
			}
			if (end && time == t1) Stop();
		}
	}
	public class Animation : Behaviour {
		public AnimationClip clip;
		[SerializeField] List<AnimationClip> _clips = new List<AnimationClip>();
		[SerializeField] List<string> _names = new List<string>();
		List<AnimationState> _states;
		List<AnimationState> States {
			get {
				if (_states == null) {
					_states = new List<AnimationState>();
					for (int i = 0; i < _clips.Count; i++) MakeState(_clips[i], _names[i]);
				}
				return _states;
			}
		}
		void MakeState(AnimationClip c, string n) { _states.Add(new AnimationState { name = n, clip = c }); }
		public void AddClip(AnimationClip c, string newName) {
			States.RemoveAll(s => s.name == newName);
			int i = _names.IndexOf(newName);
			if (i >= 0) { _clips.RemoveAt(i); _names.RemoveAt(i); }
			_clips.Add(c); _names.Add(newName);
			MakeState(c, newName);
			if (!clip) clip = c;
		}
		public AnimationState this[string name] => States.Find(s => s.name == name);
		public AnimationClip GetClip(string name) => this[name]?.clip;
		public bool isPlaying => States.Exists(s => s.enabled);
		public bool IsPlaying(string name) => this[name]?.enabled == true;
		public bool Play() => clip && Play(clip.name);
		public bool Play(string name) {
			AnimationState st = this[name];
			if (st == null && clip && clip.name == name) { AddClip(clip, name); st = this[name]; }
			if (st == null) return false;
			foreach (AnimationState s in States) if (s != st && s.layer == st.layer) s.Stop();
			st.enabled = true;
			st.weight = 1f;
			return true;
		}
		/// <summary>
		/// This stub switches at once and ignores fadeLength, while Unity blends over that time.
		/// </summary>
		public void CrossFade(string name, float fadeLength = 0.3f) { Play(name); }
		/// <summary>
		/// The weight jumps straight to targetWeight here; Unity fades it over fadeLength.
		/// </summary>
		public void Blend(string name, float targetWeight = 1f, float fadeLength = 0.3f) {
			AnimationState st = this[name];
			if (st == null) return;
			st.enabled = true;
			st.weight = targetWeight;
		}
		public void Stop() { foreach (AnimationState s in States) s.Stop(); }
		public void Stop(string name) { this[name]?.Stop(); }
		internal override void EngineTick() {
			foreach (AnimationState s in States.ToArray())
				if (s.enabled) s.Advance(Time.deltaTime, gameObject);
		}
	}
}
