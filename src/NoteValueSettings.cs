/*
 * Holds base values and accuracy multipliers and combines them into the whole-number value of one
 * judged note.
 */
using System;
using UnityEngine;

[Serializable]
public struct NoteValueSettings
{
    [Header("Base Values")]
    public int regularNoteValue;
    public int doubleNoteValue;

    [Header("Multipliers")]
    [Range(0, 1)] public float perfectMult;
    [Range(0, 1)] public float greatMult;
    [Range(0, 1)] public float goodMult;
    [Range(0, 1)] public float okMult;
    [Range(-5, 0)] public float missMult;

    public readonly int GetValue(NoteType type, NoteAccuracy accuracy)
    {
        // Hold, mash and boss attack notes have a base of 0, so they always score 0; an unlisted
        // type throws.
        float baseValue = type switch
        {
            NoteType.Regular => regularNoteValue,
            NoteType.Double => doubleNoteValue,
            NoteType.Hold => 0,
            NoteType.Mash => 0,
            NoteType.BossAttack => 0,
            _ => throw new ArgumentOutOfRangeException(nameof(type))
        };

        float accuracyMult = accuracy switch
        {
            NoteAccuracy.Perfect => perfectMult,
            NoteAccuracy.Great => greatMult,
            NoteAccuracy.Good => goodMult,
            NoteAccuracy.OK => okMult,
            NoteAccuracy.Miss => missMult,
            _ => throw new ArgumentOutOfRangeException(nameof(accuracy))
        };

        // Example: regularNoteValue 10 with greatMult 0.6 gives 6, and a missMult of -2 on the
        // same note gives -20.
        return Mathf.RoundToInt(baseValue * accuracyMult);
    }
}
