/*
 * Holds one song's metadata, audio, timing settings, level link and four per-difficulty data
 * blocks as an Inspector-edited asset. Each lookup method takes a SongDifficulty and picks the
 * matching block or field with a switch, so all share one mapping and one failure for values
 * outside Easy, Normal, Hard and Insane.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Song", menuName = "SongSO")]
public class SongSO : ScriptableObject
{
    #region Variables

    [Header("Song Data")]
    [SerializeField] private string artistName;
    [SerializeField] private Sprite trackArt;

    [SerializeField] private float bpm;
    [SerializeField] private AudioClip audioClip;

    [SerializeField] private bool isBossSong;

    [Header("Settings")]
    [SerializeField] private float songStartDelayMs;
    [SerializeField] private float beatmapStartDelayMs;
    [SerializeField] private float noteLeadInBeats;

    [Header("Difficulties")]
    public SongDifficultyData easyMode;
    public SongDifficultyData normalMode;
    public SongDifficultyData hardMode;
    public SongDifficultyData insaneMode;

    [Header("Level")]
    [SerializeField] private LevelDataSO levelData;

    #endregion

    #region Getters

    public string ArtistName => artistName;
    public Sprite TrackArt => trackArt;

    public float Bpm => bpm;
    public AudioClip AudioClip => audioClip;

    public bool IsBossSong => isBossSong;

    public float SongStartDelayMs => songStartDelayMs;
    public float BeatmapStartDelayMs => beatmapStartDelayMs;
    public float NoteLeadInBeats => noteLeadInBeats;

    public LevelDataSO LevelData => levelData;
    #endregion

    /// <summary>
    /// Any value other than the four named difficulties throws NotImplementedException, here and in
    /// every method below.
    /// </summary>
    public SongDifficultyData GetDifficultyData(SongDifficulty difficulty)
    {
        return difficulty switch
        {
            SongDifficulty.Easy => easyMode,
            SongDifficulty.Normal => normalMode,
            SongDifficulty.Hard => hardMode,
            SongDifficulty.Insane => insaneMode,
            _ => throw new System.NotImplementedException(),
        };
    }

    /// <summary>
    /// Returns the block's difficulty int field instead of the whole block.
    /// </summary>
    public int GetDifficulty(SongDifficulty difficulty)
    {
        return difficulty switch
        {
            SongDifficulty.Easy => easyMode.difficulty,
            SongDifficulty.Normal => normalMode.difficulty,
            SongDifficulty.Hard => hardMode.difficulty,
            SongDifficulty.Insane => insaneMode.difficulty,
            _ => throw new System.NotImplementedException(),
        };
    }

    /// <summary>
    /// A difficulty counts as present only when its beatmap TextAsset is assigned; its other fields
    /// are not checked.
    /// </summary>
    public bool HasDifficulty(SongDifficulty difficulty)
    {
        return difficulty switch
        {
            SongDifficulty.Easy => easyMode.beatmap != null,
            SongDifficulty.Normal => normalMode.beatmap != null,
            SongDifficulty.Hard => hardMode.beatmap != null,
            SongDifficulty.Insane => insaneMode.beatmap != null,
            _ => throw new System.NotImplementedException(),
        };
    }

    /// <summary>
    /// Returns null for a difficulty without a beatmap, so HasDifficulty can be checked first.
    /// </summary>
    public TextAsset GetBeatmap(SongDifficulty difficulty)
    {
        return difficulty switch
        {
            SongDifficulty.Easy => easyMode.beatmap,
            SongDifficulty.Normal => normalMode.beatmap,
            SongDifficulty.Hard => hardMode.beatmap,
            SongDifficulty.Insane => insaneMode.beatmap,
            _ => throw new System.NotImplementedException(),
        };
    }

    public int GetRushMeterMax(SongDifficulty difficulty)
    {
        return difficulty switch
        {
            SongDifficulty.Easy => easyMode.rushMeterMax,
            SongDifficulty.Normal => normalMode.rushMeterMax,
            SongDifficulty.Hard => hardMode.rushMeterMax,
            SongDifficulty.Insane => insaneMode.rushMeterMax,
            _ => throw new System.NotImplementedException(),
        };
    }
    
    public int GetBossMeterMax(SongDifficulty difficulty)
    {
        return difficulty switch
        {
            SongDifficulty.Easy => easyMode.bossMeterMax,
            SongDifficulty.Normal => normalMode.bossMeterMax,
            SongDifficulty.Hard => hardMode.bossMeterMax,
            SongDifficulty.Insane => insaneMode.bossMeterMax,
            _ => throw new System.NotImplementedException(),
        };
    }
}
