/*
 * Moves a pooled note along the line from its spawn point to its end point according to the song's
 * beat position, and detects when it has been missed. Init resets pooled state and must run before
 * Update, which reads Data and Composer.Instance every frame. Hold notes also place a tail visual
 * and a line between head and tail, mash notes count hits, and every timeout is handed to
 * NoteManager.Instance.RemoveNote.
 */
using System;
using UnityEngine;

public class NoteObject : MonoBehaviour
{
    [Header("Mash Settings")]
    [SerializeField] int mashHitsRequired;

    [Header("Hold Visuals")]
    [SerializeField] Transform endNoteVisual;
    [SerializeField] LineRenderer holdLine;

    [Header("VFX")]
    [SerializeField] Transform[] hitVFXSpawnPoints;
    [SerializeField] GameObject hitVFX;

    [Header("SFX")]
    [SerializeField] SFXPlayer hitSFX;

    [SerializeField] int lineResolution = 10;

    public NoteData Data { get; private set; }

    public bool IsBeingHeld { get; set; }

    Vector3 spawnPos;
    Vector3 endPos;
    float leadInBeats;
    int mashHitsReceived = 0;

    /// <summary>
    /// Cached once in Awake so SetVisibility can toggle every sprite without searching the
    /// hierarchy again.
    /// </summary>
    SpriteRenderer[] cachedSpriteRenderers;

    private void Awake()
    {
        cachedSpriteRenderers = GetComponentsInChildren<SpriteRenderer>();
    }

    public void Init(NoteData noteData, Vector3 spawn, Vector3 end, float leadIn)
    {
        // Reset state for object pooling
        IsBeingHeld = false;
        mashHitsReceived = 0;

        // Clear/reset line renderer
        if (holdLine != null)
        {
            holdLine.positionCount = 0;
        }

        Data = noteData;
        spawnPos = spawn;
        endPos = end;
        leadInBeats = leadIn;

        transform.position = spawnPos;

        if (Data.Type == NoteType.Hold && endNoteVisual != null)
        {
            SetupHoldVisuals();
        }
    }

    void SetupHoldVisuals()
    {
        // Example: spawn and end points 8 units apart with leadInBeats 4 give 2 units per beat, so
        // a Length of 1.5 places the tail 3 units behind the head, toward spawn.
        var distance = Vector2.Distance(spawnPos, endPos);
        float unitsPerBeat = distance / leadInBeats;

        float holdVisualLength = Data.Length * unitsPerBeat;

        Vector3 holdDirection = ((Vector2)(spawnPos - endPos).normalized) * holdVisualLength;
        endNoteVisual.localPosition = holdDirection; // Set visual as a child

        // Update line for hold notes only
        if (holdLine != null)
        {
            UpdateLinePoints(Vector3.zero, holdDirection);
        }
    }

    void UpdateLinePoints(Vector3 start, Vector3 end)
    {
        if (Data.Type != NoteType.Hold)
        {
            holdLine.positionCount = 0;
            return;
        }

        holdLine.positionCount = lineResolution;

        for (int i = 0; i < lineResolution; i++)
        {
            float t = (float)i / (lineResolution - 1);
            Vector3 point = Vector3.Lerp(start, end, t);

            // While held, every point is shifted by the same sine offset on x and y, which varies
            // with time and point index, so the line wobbles.
            if (IsBeingHeld)
            {
                float waveFrequency = 5f;
                float waveAmplitude = 0.05f;
                float wave = Mathf.Sin(Time.time * waveFrequency + i) * waveAmplitude;
                point.x += wave;
                point.y += wave;
            }

            holdLine.SetPosition(i, point);
        }
    }

    void Update()
    {
        float songPositionInBeats = Composer.Instance.SongPositionInBeats;

        // Progress 0 means the note is at spawnPos and 1 means it is at endPos. Example: leadIn 4,
        // Position 20 and song beat 18 give startTime 2 and startProgress 0.5. Values above 1
        // extrapolate past the end point through LerpUnclamped.
        float startTime = Data.Position - songPositionInBeats;
        float startProgress = 1f - (startTime / leadInBeats);

        float endTime = (Data.Position + Data.Length) - songPositionInBeats;
        float endProgress = 1f - (endTime / leadInBeats);

        if (Data.Type == NoteType.Hold)
        {
            HandleHoldMovement(startProgress, endProgress);

            // A hold note is removed as a miss once its tail is a quarter of the lead-in past the
            // end point, 1 beat with leadIn 4, whether or not it is held.
            if (endProgress > 1.25f)
            {
                NoteManager.Instance.RemoveNote(this, true);
            }
        }
        else if (Data.Type == NoteType.Mash)
        {
            HandleMashMovement(startProgress, endProgress);

            if (songPositionInBeats > Data.Position + Data.Length)
            {
                // When the span ends, the note counts as a miss only if fewer than
                // mashHitsRequired presses landed.
                bool isMiss = mashHitsReceived < mashHitsRequired;
                NoteManager.Instance.RemoveNote(this, isMiss);
            }

            return;
        }
        else //regular/double
        {
            transform.position = Vector3.LerpUnclamped(spawnPos, endPos, startProgress);

            // A plain note still present 0.25 beats after its Position is removed as a miss.
            if (startTime < -0.25f)
            {
                NoteManager.Instance.RemoveNote(this, true);
            }
        }
    }

    void HandleHoldMovement(float startProgress, float endProgress)
    {
        // Head: Clamp when cresting threshold
        float headProgress = endProgress < 1f ? Mathf.Min(startProgress, 1f) : endProgress;
        // Tail: Clamp at threshold until fully in
        float tailProgress = endProgress < 1f ? Mathf.Min(endProgress, 1f) : endProgress;

        transform.position = Vector3.LerpUnclamped(spawnPos, endPos, headProgress);

        if (endNoteVisual != null)
        {
            Vector3 tailWorldPos = Vector3.LerpUnclamped(spawnPos, endPos, tailProgress);
            endNoteVisual.position = tailWorldPos;

            if (holdLine != null)
            {
                Vector3 tailLocalPos = transform.InverseTransformPoint(tailWorldPos);
                UpdateLinePoints(Vector3.zero, tailLocalPos);
            }
        }
    }

    void HandleMashMovement(float startProgress, float endProgress)
    {
        // The mash head waits at the end point until endProgress reaches 1, then continues along
        // startProgress.
        float headProgress = endProgress < 1f ? Mathf.Min(startProgress, 1f) : startProgress;
        transform.position = Vector3.LerpUnclamped(spawnPos, endPos, headProgress);
    }

    public bool ReceiveMashHit()
    {
        mashHitsReceived++;
        SpawnHitVFX();
        PlayHitSFX();

        // This stays true for every hit from the required count onward, not only for the first.
        return mashHitsReceived >= mashHitsRequired;
    }

    public void SpawnHitVFX()
    {
        foreach (Transform point in hitVFXSpawnPoints)
        {
            // Each call creates a new effect instance at every spawn point, using the prefab's own
            // rotation.
            Instantiate(hitVFX, point.position, hitVFX.transform.rotation);
        }
    }

    public void PlayHitSFX()
    {
        if (hitSFX != null)
        {
            hitSFX.PlayClipAtPoint();
        }
    }

    public void SetVisibility(bool visible)
    {
        foreach (var renderer in cachedSpriteRenderers)
        {
            renderer.enabled = visible;
        }
    }
}
