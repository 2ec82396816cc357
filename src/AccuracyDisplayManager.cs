/*
 * Shows a floating accuracy icon over the lane of each hit note. OnEnable subscribes to three
 * event assets: the note-hit event, and the rush start and end events. The rush events only flip
 * inRushMode, which is shared state read on later hits. OnNoteHit picks a spawn point from the
 * note's lane and a sprite from the hit accuracy, then SpawnIcon creates a prefab instance and
 * hands it the sprite.
 */
using System;
using UnityEngine;

public class AccuracyDisplayManager : MonoBehaviour
{
    [Header("Prefab")]
    [SerializeField] private AccuracyIcon accuracyIconPrefab;

    [Header("Spawn Points")]
    [SerializeField] private Transform topLaneSpawnPoint;
    [SerializeField] private Transform middleLaneSpawnPoint;
    [SerializeField] private Transform bottomLaneSpawnPoint;

    [Header("Sprites")]
    [SerializeField] private Sprite perfectSprite;
    [SerializeField] private Sprite perfectRushSprite;
    [SerializeField] private Sprite greatSprite;
    [SerializeField] private Sprite greatRushSprite;
    [SerializeField] private Sprite goodSprite;
    [SerializeField] private Sprite okSprite;
    [SerializeField] private Sprite missSprite;

    [Header("Events - Listening")]
    [SerializeField] private NoteHitEventSO noteHitEventSO;
    [SerializeField] private VoidEventSO rushActiveEventSO;
    [SerializeField] private VoidEventSO rushDeactiveEventSO;
    /// <summary>
    /// Set and cleared only by the rush events. It decides whether Perfect and Great hits use their
    /// rush sprites.
    /// </summary>
    bool inRushMode = false;

    void OnEnable()
    {
        noteHitEventSO.OnEventRaised += OnNoteHit;
        rushActiveEventSO.OnEventRaised += OnRushActive;
        rushDeactiveEventSO.OnEventRaised += OnRushDeactive;
    }

    /// <summary>
    /// Unsubscribes every handler added in OnEnable, so a disabled manager no longer spawns icons
    /// or tracks rush state.
    /// </summary>
    void OnDisable() {
        noteHitEventSO.OnEventRaised -= OnNoteHit;
        rushActiveEventSO.OnEventRaised -= OnRushActive;
        rushDeactiveEventSO.OnEventRaised -= OnRushDeactive;
    }

    private void OnRushActive() => inRushMode = true;

    private void OnRushDeactive() => inRushMode = false;

    private void OnNoteHit(HitNoteData hitData)
    {
        int lane = hitData.noteData.Lane;

        // Lanes are numbered rather than ordered by position: 1 maps to the bottom point, 2 to the
        // top and 3 to the middle. Any other lane number throws.
        Vector3 spawnPoint = lane switch
        {
            1 => bottomLaneSpawnPoint.position,
            2 => topLaneSpawnPoint.position,
            3 => middleLaneSpawnPoint.position,
            _ => throw new NotImplementedException(),
        };

        // Only Perfect and Great have rush variants. Good, OK and Miss use the same sprite in both
        // modes, and an unlisted accuracy value throws.
        Sprite sprite = hitData.accuracy switch
        {
            NoteAccuracy.Perfect => inRushMode ? perfectRushSprite : perfectSprite,
            NoteAccuracy.Great => inRushMode ? greatRushSprite : greatSprite,
            NoteAccuracy.Good => goodSprite,
            NoteAccuracy.OK => okSprite,
            NoteAccuracy.Miss => missSprite,
            _ => throw new NotImplementedException()
        };
        
        SpawnIcon(sprite, spawnPoint);
    }

    private void SpawnIcon(Sprite sprite, Vector3 spawnPoint) {
        // Each icon is a new object with no rotation, spawned at the lane's world position.
        AccuracyIcon iconSpawn = Instantiate(accuracyIconPrefab, spawnPoint, Quaternion.identity);
        iconSpawn.Init(sprite);
    }
}
