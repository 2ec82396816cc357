/*
 * Drives the boss's attacks for one randomly chosen move at a time, timed against
 * InterludeConductor's beat. TriggerNextMove picks a move, anchors it to the next whole beat and
 * hands it to InterludeManager. Each frame, Update compares the beat with the current note's start
 * and end beats, sets the stance, and starts PerformAttack when the wind-up should begin. Melee
 * notes advance themselves once the end beat passes, while projectile notes advance when
 * InterludeBossAnimator's SpawnProjectileEvent calls MoveToNextNote. EnterStaggerState clears the
 * move and stops a running attack.
 */
using System.Collections;
using UnityEngine;

public class InterludeBoss : MonoBehaviour
{
    [Header("Stats")]
    [SerializeField] private BossMove[] moves;

    public MetronomeNoteData ActiveFiringNote => activeFiringNote;
    public double NextNoteEndBeat => nextNoteEndBeat;

    private int nextNoteIndex = 0;
    private bool isCurrentlyAnimating = false;
    private MetronomeNoteData[] currentMoveNotes;
    private MetronomeNoteData activeFiringNote;
    private InterludeBossAnimator animator;
    private double nextNoteStartBeat;
    private double nextNoteEndBeat;
    /// <summary>
    /// Whole beat that the current move's note positions are measured from.
    /// </summary>
    private double anchor;

    private void Awake()
    {
        TryGetComponent<InterludeBossAnimator>(out animator);
    }

    public void TriggerNextMove()
    {
        if (moves.Length == 0) return;

        int randomIndex = Random.Range(0, moves.Length);
        currentMoveNotes = moves[randomIndex].notes;
        nextNoteIndex = 0;
        isCurrentlyAnimating = false;
        // Rounding up puts the move's beat zero at or after the current beat. For example, at beat
        // 12.3 the anchor is 13, so a note at position 2 starts at beat 15.
        anchor = System.Math.Ceiling(InterludeConductor.Instance.CurrentBeat);

        CalculateNextNoteBeats();
        InterludeManager.Instance.StartNewBossMove(moves[randomIndex]);
    }

    private void CalculateNextNoteBeats()
    {
        // Past the last note, or once a stagger has cleared the move, the previous beat values are
        // kept; Update stops reading them because of its checks.
        if (currentMoveNotes == null || nextNoteIndex >= currentMoveNotes.Length) return;

        nextNoteStartBeat = anchor + currentMoveNotes[nextNoteIndex].Position;
        // The end beat is the start plus the spawner's lead-in. For example, a start of 15 with 4
        // lead-in beats gives an end of 19, the beat the melee wait and the projectile travel time
        // aim at.
        nextNoteEndBeat = nextNoteStartBeat + MetronomeNoteSpawner.Instance.LeadInBeats;
    }

    private void Update()
    {
        if (currentMoveNotes == null || nextNoteIndex >= currentMoveNotes.Length)
        {
            animator.SetInMeleeStance(false);
            animator.SetInProjectileStance(false);

            return;
        }

        float currentBeat = InterludeConductor.Instance.CurrentBeat;
        MetronomeNoteData nextNoteData = currentMoveNotes[nextNoteIndex];

        bool isMelee = (nextNoteData.attackType == BossAttackType.Melee);

        // isCurrentlyAnimating stays true from PerformAttack until MoveToNextNote, so each note
        // starts one coroutine even though Update runs every frame.
        if (!isCurrentlyAnimating)
        {
            if (currentBeat >= nextNoteStartBeat)
            {
                animator.SetInMeleeStance(isMelee);
                animator.SetInProjectileStance(!isMelee);
            }

            // Melee wind-up starts early enough for the clip's impact point to land on the end
            // beat. Projectile wind-up starts halfway between start and end, so start 15 and end
            // 19 give beat 17.
            double windUpStartBeat = isMelee
                ? nextNoteEndBeat - animator.GetWindUpBeats(isMelee)
                : nextNoteEndBeat - (nextNoteEndBeat - nextNoteStartBeat) * 0.5;

            if (currentBeat >= windUpStartBeat)
            {
                StartCoroutine(PerformAttack(nextNoteData, isMelee));
            }
        }
    }

    private IEnumerator PerformAttack(MetronomeNoteData note, bool isMelee)
    {
        isCurrentlyAnimating = true; // Lock
        activeFiringNote = note;

        animator.SetLane(note.Lane);
        animator.TriggerAttack();

        // Projectile notes stop here without advancing; SpawnProjectileEvent in
        // InterludeBossAnimator calls MoveToNextNote after spawning.
        if (isMelee)
        {
            // Manual wait for non-projectile attacks (like Melee)
            while (InterludeConductor.Instance.CurrentBeat < (float)nextNoteEndBeat)
            {
                yield return null;
            }

            MoveToNextNote();
        }
    }

    public void MoveToNextNote()
    {
        nextNoteIndex++;
        CalculateNextNoteBeats();
        isCurrentlyAnimating = false; // Unlock for the NEXT note only
    }

    public void EnterStaggerState()
    {
        // With the notes nulled, Update drops both stances and returns. StopAllCoroutines ends a
        // pending melee wait before it can call MoveToNextNote.
        currentMoveNotes = null;
        StopAllCoroutines();
        isCurrentlyAnimating = false;
        animator.TriggerStagger();
    }

    public void PlayHurt()
    {
        animator.PlayHurt();
    }

    public void PlayDefeat()
    {
        animator.PlayDefeat();
    }
}
