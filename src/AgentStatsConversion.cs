/*
 * Turns raw stat values into gameplay numbers by multiplying each by a fixed factor.
 */
using UnityEngine;

public static class AgentStatsConversion {
    public static readonly float strengthFactor = 1.0f;
    public static readonly float dexterityFactor = 1.0f;
    public static readonly float vitalityFactor = 10.0f;
    /// <summary>
    /// Example: agility 25 times 0.01 gives 0.25; vitality 12 times 10 gives 120.
    /// </summary>
    public static readonly float agilityFactor = 0.01f;

    /// <summary>
    /// Unlike the factors, this is writable and shared by every caller, so any change applies
    /// globally.
    /// </summary>
    public static float npcDamageIncrease = 0.0f;

    public static float StrengthConversion(float strength)
    {
        return strength * strengthFactor;
    }

    public static float VitalityConversion(float vitality)
    {
        return vitality * vitalityFactor;
    }

    public static float AgilityConversion(float agility)
    {
        return agility * agilityFactor;
    }

    public static float DexterityConversion(float dexterity)
    {
        return dexterity * dexterityFactor;
    }
}
