/*
 * Keeps one instance alive across scene loads. Each song-selected event records the difficulty and
 * the boss from the song's level data, and later scenes read both through Instance.
 */
using UnityEngine;

/// <summary>
/// Survives scene loads to carry the chosen song's difficulty and boss into the interlude.
/// </summary>
public class PersistentDataManager : MonoBehaviour
{
    public static PersistentDataManager Instance { get; private set; }

    [Header("Events - Listening")]
    [SerializeField] private SongEventSO songSelectedEventSO;

    public SongDifficulty SongDifficulty { get; private set; }
    public BossDataSO CurrentBoss { get; private set; }

    private void Awake()
    {
        //Singleton
        if (Instance != null)
        {
            // A second copy, from reloading a scene that holds one, removes itself so the first
            // copy keeps listening.
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void OnEnable()
    {
        songSelectedEventSO.OnEventRaised += OnSongSelected;
    }

    private void OnDisable()
    {
        songSelectedEventSO.OnEventRaised -= OnSongSelected;
    }

    private void OnSongSelected(SongSO song, SongDifficulty difficulty)
    {
        SongDifficulty = difficulty;
        // A song with no level data leaves CurrentBoss null.
        CurrentBoss = song.LevelData != null ? song.LevelData.BossData : null;
    }
}
