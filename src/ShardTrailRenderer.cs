/*
 * Moves an object along the navmesh to a set destination and destroys it on arrival within 0.5
 * units horizontally, after 10 seconds, or at the latest after 15 seconds.
 */
using UnityEngine;

public class ShardTrailRenderer : MonoBehaviour
{
	private NavMeshAgent _agent;

	private Vector3 destination;

	private float timeAlive;

	private void Awake()
	{
		this._agent = base.GetComponent<NavMeshAgent>();
		UnityEngine.Object.Destroy(base.gameObject, 15f);
	}

	public void SetDestination(Vector3 d)
	{
		this._agent.SetDestination(d);
		this.destination = d;
	}

	/// <summary>
	/// Calls Detach on each TimedDetachParent among the children before destroying this object.
	/// </summary>
	private void DestroyObject()
	{
		TimedDetachParent[] detachScripts = base.GetComponentsInChildren<TimedDetachParent>();
		foreach (TimedDetachParent timedDetachParent in detachScripts)
		{
			timedDetachParent.Detach();
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void Update()
	{
		this.timeAlive += Time.deltaTime;
		if (this.timeAlive > 10f)
		{
			this.DestroyObject();
		}
		Vector3 a = this.destination;
		a.y = 0f;
		Vector3 b = base.transform.position;
		b.y = 0f;
		if (Vector3.Distance(b, a) < 0.5f)
		{
			this.DestroyObject();
		}
	}
}
