// Stand-in for the Unity engine: coroutines and what they yield.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine {
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction {
		internal static readonly List<Coroutine> running = new List<Coroutine>();
		MonoBehaviour _owner;
		IEnumerator _routine;
		object _wait;
		int _frame;
		double _until;
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine) {
			if (!owner.gameObject.activeInHierarchy || owner.gameObject.isAsset) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { _owner = owner, _routine = routine };
			running.Add(co);
			co.Resume();
			return co;
		}
		internal static void Stop(MonoBehaviour owner) { running.RemoveAll(c => (object)c._owner == owner); }
		void Resume() {
			try {
				if (_routine.MoveNext()) {
					_wait = _routine.Current;
					_frame = Time.frameCount;
					if (_wait is WaitForSeconds w) _until = Time._time + w.seconds;
					return;
				}
			} catch (Exception e) { Engine.Report(e); }
			if (!running.Remove(this)) return;
			foreach (var c in running.ToArray()) if (c._wait == this && running.Contains(c)) c.Resume();
		}
		internal static void Tick(bool endOfFrame) {
			foreach (var c in running.ToArray())
				if (running.Contains(c) && (endOfFrame ? c._wait is WaitForEndOfFrame
					: !(c._wait is WaitForEndOfFrame || c._wait is Coroutine w2 && running.Contains(w2)) && c._frame < Time.frameCount && (!(c._wait is WaitForSeconds) || Time._time >= c._until)))
					c.Resume();
		}
	}
}
