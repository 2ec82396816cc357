/*
 * Runs the interlude battle as a loop of boss moves and counter phases, ending it when either
 * health runs out. Start loads the boss, spawns its prefab, waits out the intro, then starts the
 * first move. Each note result arrives through NotifyNoteHit or NotifyNoteMissed. Once every note
 * is processed, a clean move starts a timed counter phase where presses damage the boss, while a
 * failed move schedules the next move. gameOver, set by the win and lose handlers, stops further
 * hits and moves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InterludeManager : MonoBehaviour, IHitReceiver
{
    public static InterludeManager Instance;

    /// <summary>
    /// Static hooks raised when a counter phase begins and ends and when the battle is decided.
    /// WinCoroutine raises OnCounterPhaseEnd again, so listeners leave the counter state on the win
    /// path too.
    /// </summary>
    public static UnityEngine.Events.UnityAction OnCounterPhaseStart;
    public static UnityEngine.Events.UnityAction OnCounterPhaseEnd;
    public static UnityEngine.Events.UnityAction OnGameEnd;

    [Header("Testing")]
    [SerializeField] private BossDataSO testBoss;
    [SerializeField] private SongDifficulty testDifficulty;

    [Header("Options")]
    [SerializeField] private OptionsSO options;

    [Header("References")]
    [SerializeField] private InterludeHealth playerHealth;
    [SerializeField] private Image bossProfileIcon;
    [SerializeField] private Image bossAttackIcon;
    [SerializeField] private Animator metronomeAnim;

    [SerializeField] private SFXPlayer hitSFXPlayer;

    [Header("Events - Broadcast")]
    [SerializeField] private NoteHitEventSO noteHitEventSO;
    [SerializeField] private VoidEventSO interludeWinEventSO;
    [SerializeField] private VoidEventSO interludeLoseEventSO;

    [Header("Event - Listening")]
    [SerializeField] private VoidEventSO playerHealthDepleteEventSO;
    [SerializeField] private VoidEventSO bossHealthDepleteEventSO;

    private InterludeBoss boss;
    private InterludeHealth bossHealth;
    private SongDifficulty currentDifficulty;
    private BossDataSO currentBossData;

    private bool inCounterPhase = false;
    /// <summary>
    /// notesInMove and notesProcessed count one move's notes. notesProcessed also indexes
    /// currentMove.notes, so hit and miss reports are matched to notes in array order.
    /// </summary>
    private int notesInMove;
    private int notesProcessed;
    /// <summary>
    /// Set by any miss; at the end of the move it decides between a counter phase and a new move.
    /// </summary>
    private bool moveFailed;
    private BossMove currentMove;
    /// <summary>
    /// Once set, OnHit, CheckMoveProgress and ResetToNextMove return early, so no new move or
    /// counter phase begins.
    /// </summary>
    private bool gameOver;
    private Coroutine counterAttackRoutine;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);

            return;
        }

        Instance = this;
    }

    private void OnEnable()
    {
        playerHealthDepleteEventSO.OnEventRaised += BossWin;
        bossHealthDepleteEventSO.OnEventRaised += PlayerWin;
    }

    private void OnDisable()
    {
        playerHealthDepleteEventSO.OnEventRaised -= BossWin;
        bossHealthDepleteEventSO.OnEventRaised -= PlayerWin;
    }

    private IEnumerator Start()
    {
        // When no PersistentDataManager instance exists, the inspector's test boss and difficulty
        // are used instead.
        if (PersistentDataManager.Instance != null)
        {
            currentDifficulty = PersistentDataManager.Instance.SongDifficulty;
            currentBossData = PersistentDataManager.Instance.CurrentBoss;
        }
        else
        {
            currentDifficulty = testDifficulty;
            currentBossData = testBoss;
        }

        // The prefab's root object is expected to carry both InterludeBoss and InterludeHealth,
        // because later calls use them without null checks.
        GameObject bossObj = Instantiate(currentBossData.BossPrefabInterlude);
        boss = bossObj.GetComponent<InterludeBoss>();
        bossHealth = bossObj.GetComponent<InterludeHealth>();

        bossProfileIcon.sprite = currentBossData.BossSpriteInterludeProfile;
        bossAttackIcon.sprite = currentBossData.BossSpriteInterludeAttack;

        // Play the intro animation sequence
        if (InterludeIntroUI.Instance != null)
        {
            InterludeIntroUI.Instance.PlayIntroSequence(currentBossData);

            while (InterludeIntroUI.Instance.AnimationPlaying)
            {
                yield return null;
            }
        }

        // A fixed 1.5 s pause before the first move; with no intro UI, only this pause applies.
        yield return new WaitForSeconds(1.5f);

        ResetToNextMove();
    }

    public void StartNewBossMove(BossMove move)
    {
        // Called from InterludeBoss.TriggerNextMove, so the counters, the failure flag and the
        // counter-phase flag reset each time a move is picked.
        notesInMove = move.notes.Length;
        notesProcessed = 0;
        moveFailed = false;
        inCounterPhase = false;
        currentMove = move;

        MetronomeNoteSpawner.Instance.ReceiveNotes(new List<MetronomeNoteData>(move.notes));
    }

    public void OnHit(int lane)
    {
        if (gameOver) return;

        // During a counter phase every press deals 2 damage to the boss regardless of lane;
        // outside it, the press goes to the spawner for judging.
        if (inCounterPhase)
        {
            if (ControllerRumbleManager.Instance)
                ControllerRumbleManager.Instance.RumblePulse(0.1f, 0.3f, 0.1f);

            boss.PlayHurt();
            hitSFXPlayer.Play(true, true);

            bossHealth.TakeDamage(2);

            // For example, with a phase cap of 6, the third 2-damage hit reaches the cap and ends
            // the phase before its 3 seconds run out.
            if (bossHealth.IsPhaseDamageCapped)
            {
                EndCounterPhaseEarly();
            }
        }
        else
        {
            MetronomeNoteSpawner.Instance.ProcessHit(lane);
        }
    }

    public void OnRelease(int lane)
    {

    }

    public void NotifyNoteHit()
    {
        if (ControllerRumbleManager.Instance)
            ControllerRumbleManager.Instance.RumblePulse(0.1f, 0.3f, 0.1f);

        // The hit is reported for the note at notesProcessed, converted to a lane-1 NoteData, and
        // is always graded Perfect.
        NoteData hitNote = GetNoteDataFromMetronomeNoteData(currentMove.notes[notesProcessed]);
        noteHitEventSO.RaiseEvent(hitNote, NoteAccuracy.Perfect);

        notesProcessed++;
        CheckMoveProgress();

        hitSFXPlayer.Play(true, true);
    }

    public void NotifyNoteMissed()
    {
        if (ControllerRumbleManager.Instance)
            ControllerRumbleManager.Instance.RumblePulse(0.1f, 0.3f, 0.1f);

        NoteData hitNote = GetNoteDataFromMetronomeNoteData(currentMove.notes[notesProcessed]);
        noteHitEventSO.RaiseEvent(hitNote, NoteAccuracy.Miss);

        // One miss fails the whole move, so no counter phase follows, and it costs the player 1
        // health.
        moveFailed = true;
        notesProcessed++;

        playerHealth.TakeDamage(1);

        // If that damage emptied the player's health, BossWin has already set gameOver and
        // CheckMoveProgress returns at once.
        CheckMoveProgress();
    }

    private void CheckMoveProgress()
    {
        if (gameOver) return;

        // For example, a 4-note move finishes on the fourth report. All hits start the counter
        // attack; any miss waits 1.5 s, then starts a new move.
        if (notesProcessed >= notesInMove)
        {
            if (metronomeAnim)
                metronomeAnim.SetTrigger("Close");

            if (!moveFailed)
            {
                TriggerCounterAttack();
            }
            else
            {
                // Invoke calls the private ResetToNextMove by name after 1.5 s. StopAllCoroutines
                // in the win and lose handlers does not cancel it, but its gameOver check does.
                Invoke("ResetToNextMove", 1.5f);
            }
        }
    }

    private void TriggerCounterAttack()
    {
        // The handle is kept so EndCounterPhaseEarly can stop the 3 s wait.
        counterAttackRoutine = StartCoroutine(StartCounterAttack());
    }

    private void ResetToNextMove()
    {
        if (gameOver) return;

        StartCoroutine(StartBossMove());
    }

    private IEnumerator StartBossMove()
    {
        // Clearing inCounterPhase here sends presses back to the spawner, even while the banner is
        // playing.
        inCounterPhase = false;

        // Play the animation and wait
        if (InterludeBattleUI.Instance != null)
        {
            InterludeBattleUI.Instance.PlayBossAttackAnimation();

            while (InterludeBattleUI.Instance.AnimationPlaying)
            {
                yield return null;
            }
        }

        if (metronomeAnim)
            metronomeAnim.SetTrigger("Open");

        // TriggerNextMove calls back into StartNewBossMove, which loads the spawner with the new
        // move's notes.
        boss.TriggerNextMove();
    }

    private IEnumerator StartCounterAttack()
    {
        // Play the animation and wait
        if (InterludeBattleUI.Instance != null)
        {
            InterludeBattleUI.Instance.PlayPlayerAttackAnimation();

            while (InterludeBattleUI.Instance.AnimationPlaying)
            {
                yield return null;
            }
        }

        // The phase starts only after the player banner finishes; EnterStaggerState stops the
        // boss's current attack and clears its move.
        inCounterPhase = true;
        boss.EnterStaggerState();
        OnCounterPhaseStart?.Invoke();

        // A phase lasts 3 s unless the boss's phase-damage cap ends it early through OnHit.
        yield return new WaitForSeconds(3f);

        OnCounterPhaseEnd?.Invoke();
        // Phase damage is reset on both exits, so the next counter phase gets the full cap.
        bossHealth.ResetPhaseDamage();
        ResetToNextMove();
    }

    private void EndCounterPhaseEarly()
    {
        // Stopping the routine keeps its own end-of-phase steps from running a second time after
        // the 3 s.
        if (counterAttackRoutine != null)
            StopCoroutine(counterAttackRoutine);

        OnCounterPhaseEnd?.Invoke();
        bossHealth.ResetPhaseDamage();
        ResetToNextMove();
    }

    private NoteData GetNoteDataFromMetronomeNoteData(MetronomeNoteData data)
    {
        // Only the beat position carries over; the lane is always 1.
        return new NoteData
        {
            Position = (float)data.Position,
            Lane = 1
        };
    }

    private void PlayerWin()
    {
        // gameOver is set first so hit reports and a queued move stop at once. StopAllCoroutines
        // then ends a running counter phase or a boss move that is still starting.
        gameOver = true;
        OnGameEnd?.Invoke();
        StopAllCoroutines();
        StartCoroutine(WinCoroutine());
    }

    private void BossWin()
    {
        gameOver = true;
        OnGameEnd?.Invoke();
        StopAllCoroutines();
        StartCoroutine(LoseCoroutine());
    }

    private IEnumerator WinCoroutine()
    {
        PauseMenuManager.CanBePaused = false;

        // Slow motion at 0.2 speed for one real second. WaitForSecondsRealtime ignores the time
        // scale, whereas a scaled wait of 1 s would last five real seconds.
        Time.timeScale = 0.2f;
        yield return new WaitForSecondsRealtime(1.0f);
        Time.timeScale = 1.0f;

        boss.PlayDefeat();
        OnCounterPhaseEnd?.Invoke();

        // Without a results UI, the win event is raised right after the defeat animation starts.
        if (InterludeResultsUI.Instance != null)
        {
            InterludeResultsUI.Instance.PlayWinAnimation();

            while (InterludeResultsUI.Instance.AnimationPlaying)
            {
                yield return null;
            }
        }

        PauseMenuManager.CanBePaused = true;

        interludeWinEventSO.RaiseEvent();
    }

    private IEnumerator LoseCoroutine()
    {
        // Mirrors WinCoroutine, without the boss defeat animation or the counter-phase end hook.
        PauseMenuManager.CanBePaused = false;

        Time.timeScale = 0.2f;
        yield return new WaitForSecondsRealtime(1.0f);
        Time.timeScale = 1.0f;

        if (InterludeResultsUI.Instance != null)
        {
            InterludeResultsUI.Instance.PlayLoseAnimation();

            while (InterludeResultsUI.Instance.AnimationPlaying)
            {
                yield return null;
            }
        }

        PauseMenuManager.CanBePaused = true;

        interludeLoseEventSO.RaiseEvent();
    }
}
