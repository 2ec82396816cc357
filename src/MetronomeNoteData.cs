using System;

/// <summary>
/// One note of a boss move in the interlude: its beat within the move, its lane and its attack.
/// </summary>
[Serializable]
public struct MetronomeNoteData
{
    public double Position;
    public int Lane;
    public BossAttackType attackType;
}
