using System;

/// <summary>
/// A sequence of notes the interlude boss plays as one move.
/// </summary>
[Serializable]
public class BossMove
{
    public MetronomeNoteData[] notes;
}
