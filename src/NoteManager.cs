/*
 * Spawns pooled note objects from beatmap data, tracks them in a live list, and judges lane
 * presses and releases against Composer.Instance.SongPositionInBeats. A press is checked in order
 * against a hold already running in that lane, an open mash note, the nearest note within
 * hitWindowBeats, and finally a hold note whose head window has passed. RemoveNote turns timing
 * into an accuracy event on noteHitEventSO, plays effects and rumble, and returns the object to
 * the pool key its type and lane map to. Pools are built in Start, so spawning must come after it.
 */
using Melanchall.DryWetMidi.Interaction;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NoteManager : MonoBehaviour, IHitReceiver
{
    [Header("Settings")]
    [SerializeField] OptionsSO options;

    [Header("Prefabs")]
    [SerializeField] GameObject topNotePrefab;
    [SerializeField] GameObject bottomNotePrefab;
    [SerializeField] GameObject topHoldNotePrefab;
    [SerializeField] GameObject bottomHoldNotePrefab;
    [SerializeField] GameObject mashNotePrefab;
    [SerializeField] NoteConnector noteConnectionPrefab;

    [Header("Spawn Points")]
    [SerializeField] Transform topSpawnTransform;
    [SerializeField] Transform topEndTransform;
    [SerializeField] Transform bottomSpawnTransform;
    [SerializeField] Transform bottomEndTransform;
    [SerializeField] Transform middleSpawnTransform;
    [SerializeField] Transform middleEndTransform;

    [Header("References")]
    [SerializeField] Transform noteSpawnParent;

    [Header("Events - Broadcasting")]
    [SerializeField] NoteHitEventSO noteHitEventSO;

    /// <summary>
    /// Every note dequeued for play and not yet returned to its pool; OnHit searches only this
    /// list.
    /// </summary>
    List<NoteObject> activeNoteObjects;
    /// <summary>
    /// Keyed by lane, so each lane holds at most one note; an entry is added when a hold head is
    /// hit and removed on release or on a second press.
    /// </summary>
    Dictionary<int, NoteObject> notesBeingHeld;

    [SerializeField] ParticleSystem upHitParticle;
    [SerializeField] ParticleSystem downHitParticle;

    [SerializeField] float hitWindowBeats = 0.5f; // tolerance in beats

    public static NoteManager Instance { get; private set; }
    /// <summary>
    /// A second NoteManager destroys itself, so only the first instance clears the pools, before
    /// its own Start builds them again.
    /// </summary>
    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;

        // Force destroy any previous pools
        ObjectPooler_v2.ClearPools();
    }

    private void Start()
    {
        activeNoteObjects = new List<NoteObject>();
        notesBeingHeld = new Dictionary<int, NoteObject>();

        // These key strings must match the keys used in SpawnIndividualNote, RemoveNote,
        // SpawnBossProjectile and NoteConnector.
        ObjectPooler_v2.SetupPool(topNotePrefab.GetComponent<NoteObject>(), 5, "TopNote", noteSpawnParent);
        ObjectPooler_v2.SetupPool(bottomNotePrefab.GetComponent<NoteObject>(), 5, "BottomNote", noteSpawnParent);
        ObjectPooler_v2.SetupPool(topHoldNotePrefab.GetComponent<NoteObject>(), 4, "TopHoldNote", noteSpawnParent);
        ObjectPooler_v2.SetupPool(bottomHoldNotePrefab.GetComponent<NoteObject>(), 4, "BottomHoldNote", noteSpawnParent);
        ObjectPooler_v2.SetupPool(mashNotePrefab.GetComponent<NoteObject>(), 2, "MashNote", noteSpawnParent);
        ObjectPooler_v2.SetupPool(noteConnectionPrefab, 5, "Connector", noteSpawnParent);

        upHitParticle.GetComponent<ParticleSystem>();
        downHitParticle.GetComponent<ParticleSystem>();
    }

    #region Interfaces
    public void OnHit(int lane)
    {
        if (Composer.Instance == null) return;
        float currentBeat = Composer.Instance.SongPositionInBeats;

        // Pressing a lane that is already holding ends that hold as a miss and skips all other
        // checks.
        if (notesBeingHeld.ContainsKey(lane))
        {
            RemoveNote(notesBeingHeld[lane], true);
            notesBeingHeld.Remove(lane);
            return;
        }

        // mash have to be lane 3 due to how we look for that lane
        NoteObject mashNote = activeNoteObjects.FirstOrDefault(n =>
            n.Data.Type == NoteType.Mash &&
            n.Data.Lane == 3 &&
            currentBeat >= n.Data.Position &&
            currentBeat <= n.Data.Position + n.Data.Length);


        // While a mash note's span is open, a press on any lane counts toward it and returns
        // early, so no other note can be hit then; reaching the required hits removes it as an
        // automatic Perfect.
        if (mashNote != null)
        {
            if (mashNote.ReceiveMashHit())
            {
                RemoveNote(mashNote, false, true);
            }
            return;
        }

        // Example: at beat 10.2 with hitWindowBeats 0.5, notes at 10.0 and 10.6 both qualify, and
        // 10.0 is chosen because it is 0.2 away against 0.4.
        NoteObject noteToHit = activeNoteObjects
            .Where(n => n.Data.Lane == lane)
            .Where(n => Mathf.Abs(n.Data.Position - currentBeat) <= hitWindowBeats)
            .OrderBy(n => Mathf.Abs(n.Data.Position - currentBeat))
            .FirstOrDefault();


        if (noteToHit != null)
        {
            // A hold head is not removed here; it stays active and is judged later, when the lane
            // is released.
            if (noteToHit.Data.Type == NoteType.Hold)
            {
                noteToHit.IsBeingHeld = true;
                notesBeingHeld[lane] = noteToHit;

                noteToHit.SpawnHitVFX();
                noteToHit.PlayHitSFX();
            }
            else
            {
                RemoveNote(noteToHit);
            }

            return;
        }


        // A press after a hold's head window but before its tail counts as a miss. Example:
        // Position 8, Length 4 and window 0.5 make a press at beat 9 a miss.
        NoteObject missedHoldNote = activeNoteObjects.FirstOrDefault(n =>
            n.Data.Type == NoteType.Hold &&
            n.Data.Lane == lane &&
            currentBeat > n.Data.Position + hitWindowBeats &&
            currentBeat <= n.Data.Position + n.Data.Length);

        if (missedHoldNote != null)
        {
            RemoveNote(missedHoldNote, true);
        }
    }

    public void OnRelease(int lane)
    {
        if (Composer.Instance == null) return;

        // A release on a lane with no held note does nothing.
        if (!notesBeingHeld.TryGetValue(lane, out NoteObject note))
        {
            return;
        }

        float currentBeat = Composer.Instance.SongPositionInBeats;
        // RemoveNote times hold notes against this same tail beat, so release accuracy is measured
        // at the note's end.
        float noteEndBeat = note.Data.Position + note.Data.Length;

        if (Mathf.Abs(noteEndBeat - currentBeat) <= hitWindowBeats)
        {
            // Perfect release
            RemoveNote(note);
        }
        else
        {
            RemoveNote(note);
        }

        // The lane entry is cleared only after RemoveNote, which frees the lane for the next hold.
        notesBeingHeld.Remove(lane);
    }
    #endregion

    public void SpawnNote(NoteData noteData)
    {
        // A non-mash note in lane 3 becomes two notes at the same beat, one in lane 1 and one in
        // lane 2. Each is tracked and must be hit on its own lane, and the connector is drawn
        // between them.
        if (noteData.Lane == 3 && noteData.Type != NoteType.Mash)
        {
            // Convert middle notes to both top and bottom
            NoteData bottomNoteData = noteData;
            bottomNoteData.Lane = 1;
            bottomNoteData.Position = noteData.Position;
            NoteObject bottomNote = SpawnIndividualNote(bottomNoteData);

            NoteData topNoteData = noteData;
            topNoteData.Lane = 2;
            topNoteData.Position = noteData.Position;
            NoteObject topNote = SpawnIndividualNote(topNoteData);

            // Create connector between the two notes
            NoteConnector connector = ObjectPooler_v2.DequeueObject<NoteConnector>("Connector");
            connector.Setup(bottomNote, topNote);
        }
        else
        {
            SpawnIndividualNote(noteData);
        }
    }

    public NoteObject SpawnIndividualNote(NoteData noteData)
    {
        if (Composer.Instance == null) return null;

        string poolKey;

        // Hold and plain notes allow only lanes 1 and 2, and any other lane throws. Mash notes
        // take any lane. Every type other than Hold and Mash uses the plain note pools.
        if (noteData.Type == NoteType.Hold)
        {
            poolKey = noteData.Lane switch
            {
                1 => "BottomHoldNote",
                2 => "TopHoldNote",
                _ => throw new ArgumentOutOfRangeException(nameof(noteData))
            };
        }
        else if (noteData.Type == NoteType.Mash)
        {
            poolKey = "MashNote";
        }
        else
        {
            poolKey = noteData.Lane switch
            {
                1 => "BottomNote",
                2 => "TopNote",
                _ => throw new ArgumentOutOfRangeException(nameof(noteData))
            };
        }

        Vector3 spawnPos, endPos;
        // The default branch can only be reached by mash notes, because other types outside lanes
        // 1 and 2 have already thrown.
        switch (noteData.Lane)
        {
            case 1: // Bottom lane
                spawnPos = bottomSpawnTransform.position;
                endPos = bottomEndTransform.position;
                break;
            case 2: // Top lane
                spawnPos = topSpawnTransform.position;
                endPos = topEndTransform.position;
                break;
            case 3: // Middle lane
                spawnPos = middleSpawnTransform.position;
                endPos = middleEndTransform.position;
                break;
            default:
                spawnPos = bottomSpawnTransform.position;
                endPos = bottomEndTransform.position;
                break;
        }

        NoteObject newNote = ObjectPooler_v2.DequeueObject<NoteObject>(poolKey);
        // The lead-in becomes the note's travel time: it leaves spawnPos leadInBeats before its
        // Position and reaches endPos at Position.
        float leadInBeats = Composer.Instance.BeatmapLeadInBeats;


        newNote.Init(noteData, spawnPos, endPos, leadInBeats);
        activeNoteObjects.Add(newNote);

        return newNote;
    }

    ///<summary>missed also sets autoPerfect to false</summary>
    public void RemoveNote(NoteObject note, bool missed = false, bool autoPerfect = false)
    {
        // Without a Composer nothing is judged or pooled, and the note stays in activeNoteObjects.
        if (Composer.Instance == null) return;

        if (missed)
        {
            noteHitEventSO.RaiseEvent(note.Data, NoteAccuracy.Miss);
        }
        else if (autoPerfect)
        {
            noteHitEventSO.RaiseEvent(note.Data, NoteAccuracy.Perfect);
        }
        else
        {
            // Hold notes are timed at their tail and all others at their head. Under 0.1 beat is
            // Perfect, under 0.15 Great, under 0.2 Good, under 0.25 OK, and anything else is Miss.
            // These tiers are fixed, so with hitWindowBeats 0.5 a press 0.3 beats off still picks
            // the note but rates it Miss.
            double timing = note.Data.Type != NoteType.Hold
                ? Mathf.Abs(note.Data.Position - Composer.Instance.SongPositionInBeats)
                : Mathf.Abs((note.Data.Position + note.Data.Length) - Composer.Instance.SongPositionInBeats);

            if (timing < 0.1f)
            {
                noteHitEventSO.RaiseEvent(note.Data, NoteAccuracy.Perfect);
            }
            else if (timing < 0.15f)
            {
                noteHitEventSO.RaiseEvent(note.Data, NoteAccuracy.Great);
            }
            else if (timing < 0.2f)
            {
                noteHitEventSO.RaiseEvent(note.Data, NoteAccuracy.Good);
            }
            else if (timing < 0.25f)
            {
                noteHitEventSO.RaiseEvent(note.Data, NoteAccuracy.OK);
            }
            else
            {
                noteHitEventSO.RaiseEvent(note.Data, NoteAccuracy.Miss);
            }

            // Spawn shared VFX/SFX for ALL note types

            note.SpawnHitVFX();
            note.PlayHitSFX();

            // Lane 1 plays downHitParticle and lane 2 plays upHitParticle; other lanes play
            // neither.
            if (note.Data.Lane == 1)
            {
                if (downHitParticle)
                {
                    downHitParticle.Play();
                }
            }
            else if (note.Data.Lane == 2)
            {
                if (upHitParticle)
                {
                    upHitParticle.Play();
                }
            }
        }

        // Rumble fires for every removal, misses and automatic Perfects included.
        if (ControllerRumbleManager.Instance)
        {
            ControllerRumbleManager.Instance.RumblePulse(0.1f, 0.3f, 0.1f);
        }

        // The note leaves the live list before it is pooled, so later OnHit searches cannot find
        // it.
        activeNoteObjects.Remove(note);

        string poolKey;

        // The key is worked out again from Data and has to match the pool the note came from.
        // Other types, such as BossAttack, fall to the plain note pools by lane.
        switch (note.Data.Type)
        {
            case NoteType.Regular:
            case NoteType.Double:
                poolKey = note.Data.Lane == 1 ? "BottomNote" : "TopNote";
                break;
            case NoteType.Hold:
                poolKey = note.Data.Lane == 1 ? "BottomHoldNote" : "TopHoldNote";
                break;
            case NoteType.Mash:
                poolKey = "MashNote";
                break;
            default:
                poolKey = note.Data.Lane == 1 ? "BottomNote" : "TopNote";
                break;
        }

        ObjectPooler_v2.EnqueueObject(note, poolKey);
    }

    /// <summary>
    /// A boss projectile always uses a plain note pool for its lane and travels from the given
    /// spawnPos to that lane's end point over durationBeats before its Position. Hidden projectiles
    /// are still tracked, so they can be hit or missed like any note.
    /// </summary>
    public void SpawnBossProjectile(NoteData noteData, Vector3 spawnPos, float durationBeats, bool visible = true)
    {
        string poolKey = noteData.Lane == 1 ? "BottomNote" : "TopNote";
        Vector3 endPos = noteData.Lane == 1 ? bottomEndTransform.position : topEndTransform.position;

        NoteObject projectile = ObjectPooler_v2.DequeueObject<NoteObject>(poolKey);
        projectile.Init(noteData, spawnPos, endPos, durationBeats);

        if (!visible)
            projectile.SetVisibility(false);

        activeNoteObjects.Add(projectile);
    }

    public bool IsAnyLaneHolding()
    {
        return notesBeingHeld.Count > 0;
    }

    /// <summary>
    /// Is the lane being held down? Lane1 is bottom, lane2 is top.
    /// </summary>
    public bool IsLaneHolding(int lane)
    {
        return notesBeingHeld.ContainsKey(lane);
    }
}
