using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Runs the current gamepad's motors for short pulses while the rumble option is on.
/// </summary>
public class ControllerRumbleManager : MonoBehaviour
{
    public static ControllerRumbleManager Instance { get; private set; }

    [Header("Settings")]
    [SerializeField] private OptionsSO options;

    private Coroutine rumbleRoutine;

    private void Awake()
    {
        //Singleton
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    private void OnDisable()
    {
        if (Gamepad.current != null)
            Gamepad.current.SetMotorSpeeds(0f, 0f);
    }

    public void RumblePulse(float lowFrequency, float highFrequency, float duration)
    {
        if (!options.ControllerRumbleOn || Gamepad.current == null) return;

        // A new pulse replaces the one still running.
        if (rumbleRoutine != null)
            StopCoroutine(rumbleRoutine);
        rumbleRoutine = StartCoroutine(Rumble(Gamepad.current, lowFrequency, highFrequency, duration));
    }

    private IEnumerator Rumble(Gamepad gamepad, float lowFrequency, float highFrequency, float duration)
    {
        gamepad.SetMotorSpeeds(lowFrequency, highFrequency);
        // Realtime, so a pulse still ends while the game is paused or slowed.
        yield return new WaitForSecondsRealtime(duration);
        gamepad.SetMotorSpeeds(0f, 0f);
        rumbleRoutine = null;
    }
}
