using UnityEngine;

//interior class, used to get information on the tier being used elsewhere

[System.Serializable]
public class TierUpgrade
{
    public int statIncrease;
    public int cost;
    public bool unlockAbility;
}
