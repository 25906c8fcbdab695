using UnityEngine;

[RequireComponent(typeof(Agent))]
public abstract class AgentBrain : MonoBehaviour {
    /// <summary>
    /// Assigned by Agent.Awake, so it is null until that runs.
    /// </summary>
    public Agent myAgent; //set on awake!
}
