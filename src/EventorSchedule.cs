using UnityEngine;

/// <summary>
/// Runs every EventorJob on its object and children. A schedule placed in a scene waits for Run;
/// an effect prefab sets runOnStart and plays once its clone starts.
/// </summary>
public class EventorSchedule : MonoBehaviour {
	public bool runOnStart			= false;

	private bool _isRun				= false;

	void Start() {
		// A Run called right after Instantiate has already played it.
		if (runOnStart && !_isRun) {
			Run();
		}
	}

	public void Run() {
		_isRun = true;
		EventorJob[] jobs = GetComponentsInChildren<EventorJob>();
		for (int i = 0; i < jobs.Length; i++) {
			jobs[i].Run();
		}
	}

	public static EventorSchedule RunAtTransformAsChild(EventorSchedule schedule, Transform parent) {
		EventorSchedule clone = Instantiate(schedule, parent.position, schedule.transform.rotation) as EventorSchedule;
		clone.transform.parent = parent;
		clone.Run();

		return clone;
	}
}
