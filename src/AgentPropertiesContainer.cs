/*
 * Groups an agent's tunable movement, roll and stat values into serializable classes, which a
 * container component exposes in the Unity inspector. A copy constructor takes independent copies.
 */
using UnityEngine;

[System.Serializable]
public class AgentPropertiesMovement {
    public float speed;
    public float acceleration;
    public float rotationSpeed;
}
[System.Serializable]
public class StatsVitals {
    public float vitality;
    public float strength;
    public float dexterity;
    public float stamina;
    public float agility;
}
[System.Serializable]
public class AgentPropertiesRoll {
    public float rollDistance;
    public float rollSpeed;
    public float rollCoolDown;
    public float rollRotationSpeed;
}
[System.Serializable]
public class AgentProperties {
    public AgentPropertiesMovement movement;
    public AgentPropertiesRoll roll;
    public StatsVitals stats;

    /// <summary>
    /// Leaves movement, roll and stats unassigned.
    /// </summary>
    public AgentProperties()
    { }
    /// <summary>
    /// Builds fresh inner objects and copies each field, so editing the copy never changes the
    /// source; other and its three groups must be non-null.
    /// </summary>
    public AgentProperties(AgentProperties other)
    {
        movement = new AgentPropertiesMovement();
        roll = new AgentPropertiesRoll();
        stats = new StatsVitals();

        movement.speed = other.movement.speed;
        movement.acceleration = other.movement.acceleration;
        movement.rotationSpeed = other.movement.rotationSpeed;

        roll.rollDistance = other.roll.rollDistance;
        roll.rollSpeed = other.roll.rollSpeed;
        roll.rollCoolDown = other.roll.rollCoolDown;
        roll.rollRotationSpeed = other.roll.rollRotationSpeed;

        stats.vitality = other.stats.vitality;
        stats.strength = other.stats.strength;
        stats.dexterity = other.stats.dexterity;
        stats.stamina = other.stats.stamina;
        stats.agility = other.stats.agility;

    }
}
public class AgentPropertiesContainer : MonoBehaviour {
    public AgentProperties agentProperties;


}
