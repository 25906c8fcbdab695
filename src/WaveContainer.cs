/*
 * Inspector data for a wave: phases, each with start settings and groups pairing a WaveEnemyGroup
 * with a delay and SpawnType.
 */
using UnityEngine;

[System.Serializable]
public class Group
{
    public float timeDelay;
    public SpawnType spawnType;
    public WaveEnemyGroup group;
}

[System.Serializable]
public class Phase
{
    public bool isTimeDelay;
    public bool isStartWhenEnemiesLeft;
    public int timeDelay;
    public int enemiesLeft;
    public Group[] groups;
}

public class WaveContainer : MonoBehaviour 
{
    public Phase[] phases;
}
