/// <summary>
/// How the interlude boss delivers a note.
/// </summary>
public enum BossAttackType
{
    Melee,
    Projectile
}
