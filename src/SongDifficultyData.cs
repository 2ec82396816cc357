using System;
using UnityEngine;

/// <summary>
/// One difficulty of a song: its rating in icons, its MIDI beatmap and its meter sizes.
/// </summary>
[Serializable]
public struct SongDifficultyData
{
    public int difficulty;
    public TextAsset beatmap;
    public int rushMeterMax;
    public int bossMeterMax;
}
