/*
 * Drives the player's Animator from gameplay events. It subscribes to the input, counter-phase,
 * game-end and health-depleted events in OnEnable and removes every one of them in OnDisable. Each
 * input press plays a random attack on layer 1 unless the game is paused or over. The
 * counter-phase and health events set Animator triggers.
 */
using UnityEngine;

public class InterludePlayerAnimator : MonoBehaviour
{
    [Header("Settings")]
    [SerializeField] private int totalAttackNum;

    [Header("Events - Listening")]
    [SerializeField] private VoidEventSO playerHealthDepletedEventSO;

    private int chosenAttack;
    private bool gameOver;
    private Animator anim;

    private void Awake()
    {
        TryGetComponent<Animator>(out anim);
    }

    private void OnEnable()
    {
        PlayerDrummer.OnInputPressed += HandleInput;
        InterludeManager.OnCounterPhaseStart += MoveForward;
        InterludeManager.OnCounterPhaseEnd += MoveBack;
        InterludeManager.OnGameEnd += OnGameEnd;
        playerHealthDepletedEventSO.OnEventRaised += Lose;
    }

    private void OnDisable()
    {
        PlayerDrummer.OnInputPressed -= HandleInput;
        InterludeManager.OnCounterPhaseStart -= MoveForward;
        InterludeManager.OnCounterPhaseEnd -= MoveBack;
        InterludeManager.OnGameEnd -= OnGameEnd;
        playerHealthDepletedEventSO.OnEventRaised -= Lose;
    }

    private void HandleInput(PlayerAction action)
    {
        if (PauseMenuManager.IsPaused)
            return;
        if(gameOver) 
            return;
        // Range with int arguments excludes the upper bound, so totalAttackNum 3 picks Attack_0 to
        // Attack_2, and each of those states must exist on layer 1.
        chosenAttack = UnityEngine.Random.Range(0, totalAttackNum);
        // normalizedTime 0 restarts the state even when the same attack is already playing.
        anim.Play($"Attack_{chosenAttack}", layer: 1, normalizedTime: 0);
    }

    private void MoveForward()
    {
        anim.SetTrigger("MoveFWD");
    }

    private void MoveBack()
    {
        anim.SetTrigger("MoveBack");
    }

    private void Lose()
    {
        anim.SetTrigger("Lose");
    }

    private void OnGameEnd()
    {
        // Nothing in this class clears the flag, so attacks stay blocked while the move and Lose
        // triggers still fire.
        gameOver = true;
    }
}
