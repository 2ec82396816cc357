/*
 * Plays a song and keeps its beat clock. InitializeAndPlay resets state and decodes the chosen
 * difficulty's MIDI beatmap into lane notes, handing boss-attack notes to BossController. It then
 * starts a coroutine that waits for the ready-go animation and schedules the audio on the DSP
 * clock. Once songStarted is set, Update turns DSP time into a beat position, spawns each playable
 * note through NoteManager a lead-in number of beats early, and marks the song over after the clip
 * plus a few beats. It then counts down a timer before raising the scene-change event.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Melanchall.DryWetMidi.Core;
using Melanchall.DryWetMidi.Interaction;
using UnityEngine;
using Note = Melanchall.DryWetMidi.Interaction.Note;

public class Composer : MonoBehaviour
{
    public static Composer Instance { get; private set; }

    [Header("Debugging")]
    [SerializeField] private bool inManualTestingMode = true;
    
    [SerializeField] private SongSO song;
    [SerializeField] private SongDifficulty difficulty;
    
    [Header("Components")]
    [SerializeField] private AudioSource audioSource;
    
    [Header("Settings")]
    [SerializeField] private float songEndingBeats = 2f;
    [SerializeField] private float sceneChangeTime = 4f;
    
    [Header("Events - Broadcasting")]
    [SerializeField] private VoidEventSO songEndedEventSO;
    [SerializeField] private VoidEventSO sceneChangeEventSO;
    
    [Header("Events - Listening")]
    [SerializeField] private SongEventSO songSelectedEventSO;

    private List<NoteData> songData = new List<NoteData>();
    private float songPositionInBeats;
    private double dspStartTime;
    private float secPerBeat;
    private int nextIndex;
    private bool songStarted;
    private bool songOver;
    private float sceneChangeTimer;
    
    //Getters
    public SongSO CurrentSong => song;
    public SongDifficulty Difficulty => difficulty;
    public float SecsPerBeat => secPerBeat;
    public SongDifficultyData CurrentSongDifficultyData => song.GetDifficultyData(difficulty);
    
    // This represents the exact position of the song in beats
    public float SongPositionInBeats => songPositionInBeats;
    public float BeatmapLeadInBeats => song.NoteLeadInBeats;

    private void Awake()
    {
        //Singleton
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    private void OnEnable()
    {
        songSelectedEventSO.OnEventRaised += InitializeAndPlay;
    }

    private void OnDisable()
    {
        songSelectedEventSO.OnEventRaised -= InitializeAndPlay;
    }

    private void Start()
    {
        // In testing mode, the inspector song starts on its own; otherwise playback waits for the
        // song-selected event.
        if (!inManualTestingMode || song == null) return;
        InitializeAndPlay(song, difficulty);
    }
    
    public void InitializeAndPlay(SongSO selectedSong, SongDifficulty songDifficulty)
    {
        song = selectedSong;
        difficulty = songDifficulty;
        
        // Cleared first, so Update stops reading the old timing while the new song loads and the
        // coroutine waits.
        songStarted = false;
        
        if (song == null)
        {
            Debug.LogError("Provided SongSO is null. Cannot initialize Composer.");
            return;
        }

        if (song == null || audioSource == null)  return;

        // At 120 BPM this is 0.5 seconds per beat.
        secPerBeat = 60f / song.Bpm;
        songData = new List<NoteData>();
        nextIndex = 0;
        songOver = false;
        songPositionInBeats = 0;
        
        ParseBytesData(song.GetBeatmap(difficulty));
        audioSource.clip = song.AudioClip;
        
        StartCoroutine(StartSong());
    }
    
    
    /// <summary>
    /// The start point is one second past the current DSP time, and the beat clock and the audio
    /// are offset from it separately. For example, BeatmapStartDelayMs 500 and SongStartDelayMs 200
    /// put beat 0 at +1.5 s and the audio at +1.2 s.
    /// </summary>
    private IEnumerator StartSong()
    {
        //We won't play music until the Ready GO animation ended
        if (ReadyGoUI.Instance != null)
        {
            ReadyGoUI.Instance.PlayAnimation();

            while (ReadyGoUI.Instance.AnimationPlaying)
            {
                yield return null;
            }
        }
        
        // Calculate when the song should start calculating for the song delay
        double startTime = AudioSettings.dspTime + 1.0;
        
        //Mark where the Dsp Time starts on
        dspStartTime = startTime + (song.BeatmapStartDelayMs / 1000f);
        
        //Indicate when the audio effect finish
        double songStartTime = startTime + (song.SongStartDelayMs / 1000f);
        
        //Play Audio
        audioSource.PlayScheduled(songStartTime);
        songOver = false;
        
        //Set indexes and flags
        nextIndex = 0;
        // Set last, so Update reads dspStartTime only after the coroutine has assigned it.
        songStarted = true;
    }

    private void Update()
    {
        if(!songStarted) return;
        
        if (songOver)
        {
            // Counts down in frame time after the song ends.
            sceneChangeTimer -= Time.deltaTime;

            if (sceneChangeTimer <= 0)
            {
                sceneChangeEventSO.RaiseEvent();
                // Clearing songStarted stops Update early, so the scene-change event is raised
                // only once.
                songStarted = false;
            }
            
            return;
        }
        // Calculate song position in beats
        float songPosition = (float)(AudioSettings.dspTime - dspStartTime);
        // Before dspStartTime is reached, this is negative, so beats count up toward 0 during the
        // delay.
        songPositionInBeats = songPosition / secPerBeat;

        //Check if song ended
        if (songPosition >= song.AudioClip.length + songEndingBeats * secPerBeat)
        {
            // With a 120 s clip, songEndingBeats 2 and 0.5 s per beat, the song ends at 121 s.
            songOver = true;
            songEndedEventSO.RaiseEvent();
            sceneChangeTimer = sceneChangeTime;
        }

        // At most one note spawns per frame, once its position is within the lead-in window: with
        // lead-in 4, a note at beat 10 spawns after beat 6. The index still advances when
        // NoteManager is missing, so that note is skipped.
        if (nextIndex < songData.Count && songData[nextIndex].Position < songPositionInBeats + song.NoteLeadInBeats)
        {
            // The pooling system handles the rest
            if(NoteManager.Instance != null)
                NoteManager.Instance.SpawnNote(songData[nextIndex]);
            
            nextIndex++;
        }
    }
    
    private void ParseBytesData(TextAsset txt)
    {
        using (var memoryStream = new MemoryStream(txt.bytes))
        {
            var midi = MidiFile.Read(memoryStream);
            // Used only when the file's time division is not ticks per quarter note.
            long ticksPerQuarterNote = 480;

            if (midi.TimeDivision is TicksPerQuarterNoteTimeDivision tpqn)
                ticksPerQuarterNote = tpqn.TicksPerQuarterNote;

            var notes = midi.GetNotes();

            var decodedNotes = notes.Select(note =>
            {
                // Ticks become beats by dividing by ticks per quarter note: time 960 at 480 ticks
                // gives beat 2.
                var start = note.Time / (double)ticksPerQuarterNote; // Start in beats
                var length = note.Length / (double)ticksPerQuarterNote; // Length in beats
                var lane = 1;
                // Defaults: lane 1, and Hold when the note lasts longer than one beat. The
                // note-number checks below can override both.
                var noteType = length > 1 ? NoteType.Hold : NoteType.Regular;
                byte noteNumber = note.NoteNumber;

                if (noteNumber == 61)
                {
                    lane = 2;

                }
                else if (noteNumber == 62)
                {
                    lane = 3;
                    noteType = NoteType.Double;
                }
                else if (noteNumber == 63)
                {
                    lane = 3;
                    noteType = NoteType.Mash;
                }
                else if(noteNumber == 64 || noteNumber == 65)
                {
                    noteType = NoteType.BossAttack;
                    // Note 64 goes to lane 1 and note 65 to lane 2.
                    lane = noteNumber == 64 ? 1 : 2;
                }
                
                return new NoteData
                {
                    NoteNumber = noteNumber,
                    Position = (float)start,
                    Length = (float)length,
                    Lane = lane,
                    Type = noteType
                };
            });

            //Filter the attack notes to a separate list to be handled by Boss Controller
            songData = decodedNotes
                .OrderBy(n => n.Position)
                .Where(n => n.Type != NoteType.BossAttack)
                .ToList();

            // decodedNotes is a lazy LINQ query, so each ToList runs the projection over the MIDI
            // notes again. Boss notes are built only when a BossController exists.
            if (BossController.Instance != null)
            {
                var bossNotes = decodedNotes
                    .OrderBy(n => n.Position)
                    .Where(n => n.Type == NoteType.BossAttack)
                    .ToList();
                
                BossController.Instance.SetNotes(bossNotes);
            }
        }
    }

    // This is just for debugging, Do NOT call this function in release.
    private void PrintSongData()
    {
        // Prints each note's number and beat position to the console.
        foreach (var note in songData)
        {
            print($"Note Number: {note.NoteNumber}\nNote Position: {note.Position}");
        }
    }
}
