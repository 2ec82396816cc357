/*
 * Tracks hit points for the player or the boss and can cap how much damage is taken within one
 * phase. It reports set, changed and depleted health through event assets.
 */
using UnityEngine;

public class InterludeHealth : MonoBehaviour
{
    /// <summary>
    /// A cap of zero or less turns capping off, so the property is then false.
    /// </summary>
    public bool IsPhaseDamageCapped => maxDamagePerPhase > 0 && phaseDamageTaken >= maxDamagePerPhase;

    [Header("Stats")]
    [SerializeField] private int startHealth = 20;
    [SerializeField] private int maxDamagePerPhase;

    [Header("Events - Broadcast")]
    [SerializeField] private IntEventSO healthSetEventSO;
    [SerializeField] private IntEventSO healthUpdatedEventSO;
    [SerializeField] private VoidEventSO healthDepletedEventSO;

    private int health;
    private int phaseDamageTaken = 0;

    private void Awake()
    {
        ResetHealth();
    }

    public void TakeDamage(int value)
    {
        if (health <= 0) return;

        int effectiveDamage = value;
        if (maxDamagePerPhase > 0)
        {
            // Damage is clipped to what is left under the cap. For example, with a cap of 5 and 4
            // already taken, a hit of 2 deals 1 and the next hit deals 0 and returns early.
            effectiveDamage = Mathf.Min(value, maxDamagePerPhase - phaseDamageTaken);
        }

        if (effectiveDamage <= 0) return;

        health -= effectiveDamage;
        phaseDamageTaken += effectiveDamage;
        healthUpdatedEventSO.RaiseEvent(health);

        // The depleted event is raised from inside TakeDamage, so its listeners run before the
        // caller's next line.
        if (health <= 0)
        {
            healthDepletedEventSO.RaiseEvent();
        }
    }

    public void ResetPhaseDamage()
    {
        phaseDamageTaken = 0;
    }

    private void ResetHealth()
    {
        health = startHealth;
        phaseDamageTaken = 0;
        healthSetEventSO.RaiseEvent(health);
    }
}
