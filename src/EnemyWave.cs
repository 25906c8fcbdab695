/*
 * Serializable inspector data: EnemyWave wraps one WaveContainer, and EnemyReferences holds one
 * field per enemy component type.
 */
using UnityEngine;

[System.Serializable]
public class EnemyWave
{
    public WaveContainer wave;
}

[System.Serializable]
public class EnemyReferences
{
    public Scarrab scarrab;
    public RangedSkeleton skeleton;
    public PharoahHead pharoahHead;
    public Aten aten;
    public Mummy mummy;
    public Hathor hathor;
    public Onuris onuris;
    public GoldenScarrab goldenScarrab;
}
