/// <summary>
/// The kinds of note a beatmap can hold; boss attacks are handed to the BossController.
/// </summary>
public enum NoteType
{
    Regular,
    Double,
    Hold,
    Mash,
    BossAttack
}
