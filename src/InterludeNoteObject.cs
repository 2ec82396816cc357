/*
 * Moves one note sprite from a spawn point toward an end point in step with InterludeConductor's
 * beat clock, then destroys itself just after its target beat. Awake runs inside Instantiate, so
 * sRend is already set when the spawner calls Init right after creating the note. Init fixes the
 * target beat, and Update derives position and lifetime from it each frame.
 */
using UnityEngine;

public class InterludeNoteObject : MonoBehaviour
{
    [Header("Sprites")]
    [SerializeField] private Sprite topSprite;
    [SerializeField] private Sprite bottomSprite;

    [Header("VFX")]
    [SerializeField] private Transform[] hitVFXSpawnPoints;
    [SerializeField] private GameObject hitVFX;

    [Header("SFX")]
    [SerializeField] private SFXPlayer hitSFX;

    private Vector3 spawnPos, endPos;
    private float leadInBeats, targetBeat;
    private SpriteRenderer sRend;

    private void Awake()
    {
        sRend = GetComponentInChildren<SpriteRenderer>();
    }

    public void Init(MetronomeNoteData noteData, Vector3 spawn, Vector3 end, float leadIn)
    {
        spawnPos = spawn;
        endPos = end;
        leadInBeats = leadIn;
        transform.position = spawnPos;
        // 1: Lane 1 | 0: Lane 0
        sRend.sprite = noteData.Lane == 1 ? bottomSprite : topSprite;
        // The target is counted from the beat at spawn time, so the note arrives leadIn beats
        // after Init.
        targetBeat = InterludeConductor.Instance.CurrentBeat + leadInBeats;
    }

    private void Update() 
    {
        float currentBeat = InterludeConductor.Instance.CurrentBeat;
        float timeUntilHit = targetBeat - currentBeat;
        // With leadIn 4 and one beat left, progress is 1 - 1/4 = 0.75; LerpUnclamped lets the note
        // keep moving past the end once progress exceeds 1.
        float progress = 1f - (timeUntilHit / leadInBeats);
        transform.position = Vector3.LerpUnclamped(spawnPos, endPos, progress);
        // progress 1.1 equals 0.1 * leadIn beats late, so for leadIn above 1 the 0.1-beat test
        // fires first and for leadIn below 1 the progress test does.
        if (progress >= 1.1f || currentBeat >= targetBeat + 0.1f)
        {
            Destroy(gameObject);
        }
    }
}
