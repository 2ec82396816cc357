/*
 * Builds one boss's interlude prefab for a level index. It sets up the boss sprite, an animator
 * with five states, attack timing, three move patterns and health that grows with the level. The
 * values on the animator component are fractions of each clip: the projectile hits at half of its
 * 0.5-second clip and the melee at 0.8 of its 1-second clip.
 */
using UnityEngine;

/// <summary>
/// The boss's interlude prefab: InterludeBoss with its moves, InterludeBossAnimator with its clips and
/// fire point, the boss's InterludeHealth and an Animator whose `Attack` (the projectile clip) calls
/// SpawnProjectileEvent at its impact point. Later bosses have more health.
/// </summary>
public static class InterludeBossPrefab
{
    public static GameObject Build(GameAssets a, string name, int level)
    {
        // The type is written as global::Build because this class's method named Build hides the
        // Build type inside it. The prefab sits at x 5, and its fire point sits at local x -1 in
        // front of it.
        var prefab = global::Build.Prefab(name + "Interlude").At(5, 0);
        prefab.AddComponent<SpriteRenderer>().sprite = GameAssets.Sprite(name + "Interlude");
        var firePoint = global::Build.Go("FirePoint", prefab.transform).At(-1, 0);

        // The event at 0.25 seconds is halfway through the 0.5-second clip, the same fraction as
        // projectileImpactPercent.
        var projectile = GameAssets.Anim("Attack", 0.5f, "SpawnProjectileEvent", 0.25f);
        var melee = GameAssets.Anim("MeleeAttack", 1f);
        Common.Animator(prefab, projectile, melee, GameAssets.Anim("Stagger", 0.5f), GameAssets.Anim("Hurt", 0.3f),
            GameAssets.Anim("Defeat", 1f));
        prefab.Add<InterludeBossAnimator>(("projectileClip", projectile), ("meleeClip", melee),
            ("projectileImpactPercent", 0.5f), ("meleeImpactPercent", 0.8f), ("firePoint", firePoint.transform));

        BossMove[] moves =
        {
            Move((0, 1, BossAttackType.Melee), (1, 2, BossAttackType.Melee), (2, 1, BossAttackType.Projectile)),
            Move((0, 2, BossAttackType.Projectile), (1, 2, BossAttackType.Melee), (2, 1, BossAttackType.Melee)),
            Move((0, 1, BossAttackType.Projectile), (1, 2, BossAttackType.Projectile), (2, 1, BossAttackType.Melee),
                (3, 2, BossAttackType.Melee)),
        };
        prefab.Add<InterludeBoss>(("moves", moves));
        // Level indices 0, 1 and 2 give a start health of 12, 16 and 20.
        prefab.Add<InterludeHealth>(("startHealth", 12 + 4 * level), ("maxDamagePerPhase", 6),
            ("healthSetEventSO", a.BossHealthSet), ("healthUpdatedEventSO", a.BossHealthUpdated),
            ("healthDepletedEventSO", a.BossHealthDepleted));
        return prefab;
    }

    /// <summary>
    /// Each tuple becomes one MetronomeNoteData; (2, 1, Projectile) gives Position 2, Lane 1 and a
    /// projectile attack.
    /// </summary>
    private static BossMove Move(params (double position, int lane, BossAttackType attack)[] notes) =>
        new BossMove { notes = System.Array.ConvertAll(notes, n => new MetronomeNoteData { Position = n.position, Lane = n.lane, attackType = n.attack }) };
}
