/*
 * Schedules note data on the conductor's beat clock and judges player hits per lane. ReceiveNotes
 * turns relative note positions into absolute beats and queues them. Update spawns pooled notes
 * leadInBeats before each note's beat and reports late ones as misses. ProcessHit judges input
 * against the hit and miss windows, and RemoveNote drops the note from activeNotes and returns it
 * to the pool. Start must run before ReceiveNotes, because it creates both collections and the
 * "Notes" pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MetronomeNoteSpawner : MonoBehaviour
{
    public static MetronomeNoteSpawner Instance;

    [SerializeField] private float hitWindow = 0.15f;
    [SerializeField] private float missWindow = 0.25f;
    [SerializeField] private int leadInBeats = 4;

    [SerializeField] private MetronomeNote notePrefab;
    [SerializeField] private Transform spawnPos;
    [SerializeField] private Transform endPos;
    [SerializeField] private Transform noteParent;

    public int LeadInBeats { get { return leadInBeats; } }

    private InterludeConductor conductor;
    private Queue<MetronomeNoteData> pendingNotes;
    private List<MetronomeNote> activeNotes;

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
        conductor = InterludeConductor.Instance;
        pendingNotes = new Queue<MetronomeNoteData>();
        activeNotes = new List<MetronomeNote>();

        ObjectPooler_v2.SetupPool(notePrefab, 10, "Notes", noteParent);
    }

    public void ReceiveNotes(List<MetronomeNoteData> incomingNotes)
    {
        // At beat 12.3 the ceiling is 13, and with leadInBeats 4 the base is 17, so a note at
        // Position 2 lands on beat 19; at exactly beat 12 the base is 16.
        double stepIntoNextBeat = Math.Ceiling(conductor.CurrentBeat);
        double absoluteStartBeat = stepIntoNextBeat + leadInBeats;
        // Unspawned notes from an earlier send are dropped, and notes already on screen stay in
        // activeNotes.
        pendingNotes.Clear();
        foreach (var n in incomingNotes)
        {
            MetronomeNoteData adjusted = n;
            adjusted.Position = absoluteStartBeat + n.Position;
            pendingNotes.Enqueue(adjusted);
        }
    }

    /// <summary>
    /// Spawn & Despawn Notes
    /// </summary>
    private void Update()
    {
        float currentBeat = conductor.CurrentBeat;

        if (pendingNotes.Count > 0)
        {
            // Only the front of the queue is checked and at most one note spawns per frame, so
            // incoming notes must be in ascending Position order; a note at beat 19 spawns once
            // the beat reaches 15.
            if (currentBeat + leadInBeats >= pendingNotes.Peek().Position)
            {
                SpawnNote(pendingNotes.Dequeue());
            }
        }

        // Iterates backward so removing an entry does not skip the next one; hitWindow is in
        // beats, 0.15 past StartBeat by default.
        for (int i = activeNotes.Count - 1; i >= 0; i--)
        {
            if (currentBeat > activeNotes[i].StartBeat + hitWindow)
            {
                InterludeManager.Instance.NotifyNoteMissed();
                RemoveNote(activeNotes[i]);
            }
        }
    }

    /// <summary>
    /// Processes input into hit, miss, or ignore (no new miss)
    /// </summary>
    /// <param name="lane"></param>
    public void ProcessHit(int lane)
    {
        float currentBeat = conductor.CurrentBeat;
        // Picks the lane's note nearest in time on either side of the current beat.
        MetronomeNote closestInLane = activeNotes.Where(n => n.Lane == lane).OrderBy(n => Mathf.Abs(n.StartBeat - currentBeat)).FirstOrDefault();

        if (closestInLane == null) return;

        float diff = closestInLane.StartBeat - currentBeat;  // can be positive

        float absDiff = Mathf.Abs(diff);
        // With StartBeat 20 and default windows, a press at 19.9 is a hit, at 19.8 an early miss,
        // and at 19.7 it is ignored.
        if (absDiff <= hitWindow)
        {
            InterludeManager.Instance.NotifyNoteHit();
            RemoveNote(closestInLane);
        }
        else if (absDiff <= missWindow && diff > 0)
        {
            InterludeManager.Instance.NotifyNoteMissed();
            RemoveNote(closestInLane);
        }
        // else ignore
    }

    private void SpawnNote(MetronomeNoteData data)
    {
        // The key must match the pool that Start set up.
        MetronomeNote note = ObjectPooler_v2.DequeueObject<MetronomeNote>("Notes");
        note.Initialize(conductor, data, leadInBeats, spawnPos.position, endPos.position, "Notes");
        activeNotes.Add(note);
    }

    private void RemoveNote(MetronomeNote note)
    {
        activeNotes.Remove(note);
        ObjectPooler_v2.EnqueueObject(note, note.PoolKey);
    }
}
