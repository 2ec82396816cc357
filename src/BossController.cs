using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class BossController : MonoBehaviour
{
    public static BossController Instance;
    
    [Header("Timing Settings")]
    [SerializeField] private float projectileFlightBeats = 2f;
    private readonly float attackEventNormalizedTime = 1f;
    
    [Header("Settings")]
    [SerializeField] private float warningTime;

    [Header("References")]
    [SerializeField] private AnimationClip attackAnimation;
    [SerializeField] private Transform projectileSpawnPoint;
    
    private Animator anim;
    private List<NoteData> songData = new List<NoteData>();
    private int nextWarningIndex;
    private int nextAttackIndex;
    private NoteData currentFiringNote; 
    
    private void Awake()
    {
        // Keeps one boss per scene; a duplicate destroys itself before touching Instance.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        TryGetComponent(out anim);
    }

    public void SetNotes(List<NoteData> notes)
    {
        songData = notes;
    }

    private void Update()
    {
        if (songData == null || nextAttackIndex >= songData.Count) return;
        
        float songPositionInBeats = Composer.Instance.SongPositionInBeats;
        
        //Convert the attack animation length into beats
        float attackAnimationBeatLength = SecondsToBeats(attackAnimation.length);
        
        //Calculate the targetTime using the rails we set on the project, and animation length
        float attackTime = songData[nextAttackIndex].Position - projectileFlightBeats - (attackAnimationBeatLength * attackEventNormalizedTime);
        // Warning lead is in beats, counted back from the attack start.
        float warningTime = attackTime - this.warningTime;

        // Check if we need to play a warning
        if (nextWarningIndex == nextAttackIndex && songPositionInBeats >= warningTime)
        {
            anim.SetInteger("Lane", songData[nextWarningIndex].Lane);
            anim.SetTrigger("Warning");
            nextWarningIndex++;
        }

        // Check if we need to attack
        if (songPositionInBeats >= attackTime)
        {
            // The animation event fires whichever note was captured last.
            currentFiringNote = songData[nextAttackIndex]; // Capture the specific note we want to fire
            anim.SetInteger("Lane", 0);
            anim.SetTrigger("Attack");
            nextAttackIndex++;
        }
    }

    // This is called directly by an Animation Event
    public void SpawnNoteFromAnimation()
    {
        // Calculate remaining beats from current moment
        float beatsUntilHit = currentFiringNote.Position - Composer.Instance.SongPositionInBeats;

        NoteManager.Instance.SpawnBossProjectile(
            currentFiringNote,
            projectileSpawnPoint.position,
            beatsUntilHit,
            true
        );
    }
    
    public void InstantNote()
    {
        // Calculate remaining beats from current moment
        float beatsUntilHit = currentFiringNote.Position - Composer.Instance.SongPositionInBeats;

        NoteManager.Instance.SpawnBossProjectile(
            currentFiringNote,
            projectileSpawnPoint.position,
            beatsUntilHit,
            false
        );
    }
    
    //Util methods
    private float SecondsToBeats(float seconds)
    {
        var bpm = Composer.Instance.CurrentSong.Bpm;
        // Example: 120 BPM and 1.5 s give 3 beats.
        return bpm / 60f * seconds;
    }
}
