using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the live enemies; the hero is read from Abdu.instance, which AbduSpawnPoint's Awake
/// creates.
/// </summary>
public class LevelManager : MonoBehaviour
{
	private static LevelManager _instance = null;
	private static List<Agent> _agents = new List<Agent>();

	public static LevelManager instance
	{
		get { return _instance; }
	}

	public static Abdu abdu
	{
		get { return Abdu.instance; }
	}

	public static List<Agent> agents
	{
		get { return _agents; }
	}

	void Awake()
	{
		_instance = this;
		// The list is static, so a revive's reload would still hold the old level's enemies.
		_agents.Clear();
	}

	public static void RegisterAgent(Agent agent)
	{
		_agents.Add(agent);
	}

	public static void DeRegisterAgent(Agent agent)
	{
		_agents.Remove(agent);
	}

	public static void DestroyAllAgents()
	{
		for(int i = 0; i < _agents.Count; i++)
		{
			Destroy(_agents[i].gameObject);
		}
		_agents.Clear();
	}
}
