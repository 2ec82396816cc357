/*
 * Singleton that instantiates a note prefab and starts it toward the shared end position. A
 * duplicate spawner destroys itself in Awake.
 */
using UnityEngine;

public class InterludeNoteSpawner : MonoBehaviour
{
    public static InterludeNoteSpawner Instance;

    [SerializeField] private InterludeNoteObject notePrefab;
    [SerializeField] private Transform noteEndPos;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    public void SpawnBossProjectile(MetronomeNoteData noteData, Vector3 spawnPos, float durationBeats, bool visible = true)
    {
        InterludeNoteObject newNote = Instantiate(notePrefab);
        // durationBeats becomes the note's lead-in, counted from the conductor's current beat.
        newNote.Init(noteData, spawnPos, noteEndPos.position, durationBeats);
    }
}
