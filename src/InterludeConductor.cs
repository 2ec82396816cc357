/*
 * Keeps the song clock. It schedules the song's audio to start one second after Start on the DSP
 * clock, then each frame converts elapsed DSP time into the beat count that InterludeBoss and
 * InterludeBossAnimator read through CurrentBeat.
 */
using UnityEngine;
using Melanchall.DryWetMidi.Interaction;

public class InterludeConductor : MonoBehaviour
{
    public static InterludeConductor Instance;

    public float CurrentBeat => currentBeat;
    public float Bpm => songData.Bpm;

    [Header("Components")]
    [SerializeField] private AudioSource audioSource;

    [Header("Current Song Data")]
    [SerializeField] private SongSO songData;

    private float secPerBeat;
    private float currentBeat;
    private double dspStartTime;
    private bool isPlaying;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);

            return;
        }

        Instance = this;
    }

    private void Start()
    {
        secPerBeat = 60f / Bpm;
        audioSource.clip = songData.AudioClip;
        // Beat zero is this DSP time, so CurrentBeat is negative during the one-second lead. At
        // 120 BPM (secPerBeat 0.5) it reads -2 at the moment Start runs.
        dspStartTime = AudioSettings.dspTime + 1.0f;
        audioSource.PlayScheduled(dspStartTime);
        isPlaying = true;
    }

    private void Update()
    {
        if (!isPlaying || songData == null) return;

        float relativeTime = (float)(AudioSettings.dspTime - dspStartTime);
        currentBeat = relativeTime / secPerBeat;
    }
}
