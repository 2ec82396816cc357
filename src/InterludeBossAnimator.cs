/*
 * Wraps the boss Animator: stance bools, the lane integer, the Attack and Stagger triggers, and
 * Hurt and Defeat states restarted from their first frame on layer 0. It also converts each attack
 * clip's impact point into beats so InterludeBoss can start the wind-up early.
 * SpawnProjectileEvent spawns the projectile for the note InterludeBoss is firing, then advances
 * that boss to its next note.
 */
using UnityEngine;

public class InterludeBossAnimator : MonoBehaviour
{
    [Header("Clips")]
    [SerializeField] private AnimationClip projectileClip;
    [SerializeField] private AnimationClip meleeClip;

    [Header("Impact Timing (Normalized 0-1)")]
    [SerializeField] private float projectileImpactPercent = 0.5f;
    [SerializeField] private float meleeImpactPercent = 0.8f;

    [Header("Spawn Points")]
    [SerializeField] private Transform firePoint;

    private Animator anim;
    private InterludeBoss boss;

    private void Awake()
    {
        TryGetComponent<Animator>(out anim);
        TryGetComponent<InterludeBoss>(out boss);
    }

    public float GetClipLength(bool isMelee)
    {
        return isMelee ? meleeClip.length : projectileClip.length;
    }

    public float GetWindUpBeats(bool isMelee)
    {
        // Seconds to impact are converted to beats at bpm/60 beats per second. For example, a 1.2
        // s melee clip with impact at 0.8 at 120 BPM gives 1.2 × 0.8 × 2 = 1.92 beats.
        float bpm = InterludeConductor.Instance.Bpm;
        float clipLength = GetClipLength(isMelee);
        float impactPercent = isMelee ? meleeImpactPercent : projectileImpactPercent;

        // Return the number of beats between trigger and impact
        return clipLength * impactPercent * (bpm / 60.0f);
    }

    public void SetInProjectileStance(bool value)
    {
        // Each setter clears any unconsumed Attack trigger, so an attack fires only from a
        // TriggerAttack call made after the stance and lane are set.
        anim.ResetTrigger("Attack");
        anim.SetBool("InProjectileStance", value);
    }

    public void SetInMeleeStance(bool value)
    {
        anim.ResetTrigger("Attack");
        anim.SetBool("InMeleeStance", value);
    }

    public void SetLane(int lane)
    {
        anim.ResetTrigger("Attack");
        anim.SetInteger("Lane", lane);
    }

    public void TriggerAttack()
    {
        anim.ResetTrigger("Attack");
        anim.SetTrigger("Attack");
    }

    public void TriggerStagger()
    {
        anim.SetTrigger("Stagger");
    }

    public void PlayHurt()
    {
        anim.Play("Hurt", 0, 0f);
    }

    public void PlayDefeat()
    {
        anim.Play("Defeat", 0, 0f);
    }

    public void SpawnProjectileEvent()
    {
        if (boss == null) return;

        MetronomeNoteData data = boss.ActiveFiringNote;

        // Only projectile moves should use the animation event
        if (data.attackType != BossAttackType.Projectile) return;

        // The beats left until the note's end beat become the projectile's travel time. For
        // example, end beat 19 at current beat 17.6 leaves 1.4 beats.
        float remainingBeats = (float)boss.NextNoteEndBeat - InterludeConductor.Instance.CurrentBeat;
        InterludeNoteSpawner.Instance.SpawnBossProjectile(data, firePoint.position, remainingBeats, true);

        // Advancing here, not in PerformAttack, is what moves projectile notes on and unlocks
        // InterludeBoss for the next note.
        boss.MoveToNextNote();
    }
}
