/*
 * Tracks an agent's current and maximum health and reports changes through events for hits,
 * dodges, healing and reaching zero. ReduceHealth needs the owning Agent set through MyOwner
 * first, because it reads invincibility and dodge chance from it.
 */
using UnityEngine;

public class Health : MonoBehaviour {
    private int _currentHealth;
    public int currentHealth
    {
        get { return _currentHealth; }
    }

    private int _maxHealth;
    public int maxHealth
    {
        get { return _maxHealth; }
    }

    private Agent _myOwner;

    public delegate void OnHealthZero();
    public event OnHealthZero onHealthZero;

    public delegate void OnHit(AttackTypes attackType);
    public event OnHit onHit;
    
    public delegate void OnHealthGained();
    public event OnHealthGained onHealthGained;

    public delegate void OnDodge();
    public event OnDodge onDodge;

    public void SetMaxHealth (int amount)
    {
        _maxHealth = amount;
        // Lowering the max pulls current health down to it; raising it does not refill.
        if (_currentHealth > _maxHealth) { _currentHealth = _maxHealth; }
    }
    public void FullHealth()
    {
        _currentHealth = _maxHealth; ;
    }
    public void ReduceHealth(int damage , AttackTypes attackType)
    {
        // Checks run in order: invincibility, then the dodge roll, then whether health is already
        // at zero.
        if (_myOwner.isInvincible) { return; }
        if (Probability(_myOwner.dodgeChance)) {
            if (onDodge != null) { onDodge(); }
            return;
        }
        if (_currentHealth < 1) { return; }
        _currentHealth -= damage;
        // Example: 5 health and 7 damage gives -2, which is clamped to 0 and raises onHealthZero
        // once; later hits stop at the zero check, so it does not fire again.
        if (_currentHealth < 1)
        {
            _currentHealth = 0;
            if (onHealthZero != null)
            {
                onHealthZero();
            }
        }
        else
        {
            if (onHit != null) { onHit(attackType); }
        }
    }
    public void GainHealth(int amount)
    {
        // Healing that passes max is clamped and raises no onHealthGained; landing on max raises it.
        _currentHealth += amount;
        if (_currentHealth > _maxHealth) { _currentHealth = _maxHealth; }
        else
        {
            if (onHealthGained != null) { onHealthGained(); }
        }
    }

    public void MyOwner(Agent a)
    {
        _myOwner = a;
    }

    public bool Probability(int probability)
    {
        // Random.Range with int arguments excludes the upper bound, giving 1 to 100, so a
        // probability of 25 succeeds on 25 of the 100 values.
        int randomInt = Random.Range(1, 101);
        return randomInt <= probability;
    }
}
