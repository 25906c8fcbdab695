/*
 * Inspector data listing enemy types, each with a count and a time delay.
 */
using UnityEngine;

[System.Serializable]
public class WaveGroupEnemy
{
    public EnemyType enemyType;
    public int howMany;
    public float timeDelay;
}

public class WaveEnemyGroup: MonoBehaviour 
{
    public WaveGroupEnemy[] enemies;
}
