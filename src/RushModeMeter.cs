/*
 * Fills a UI Slider from note-hit events, scoring each hit through NoteValueSettings. When the
 * slider is full, rush mode starts at once or waits for the ActivateRush input, depending on
 * options. While active the meter drains each frame, and rush ends when the meter hits zero. The
 * start and end events are raised at those two points.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Records good hits to build up the rush mode meter
/// Decrements the meter while active
/// </summary>
public class RushModeMeter : MonoBehaviour
{
    [Header("Input")]
    [SerializeField] InputReaderSO inputReaderSO;

    [Header("Options")]
    [SerializeField] OptionsSO options;

    [Header("Components")]
    [SerializeField] TextMeshProUGUI meterAmountTextBox;
    [SerializeField] GameObject activateRushIndicator;

    Slider rushMeter;

    [Header("Settings")]
    [SerializeField] bool automaticRush;
    [SerializeField] float decrementTime = 10f; // time in seconds
    [SerializeField] NoteValueSettings noteValueSettings;

    [Header("Events")]
    [SerializeField] NoteHitEventSO noteHitEvent;
    [SerializeField] VoidEventSO rushModeStartEvent;
    [SerializeField] VoidEventSO rushModeEndEvent;

    bool isActive;

    PlayerControls.GameplayControlsActions Controls => inputReaderSO.Controls;
    bool IsFull => rushMeter.value >= rushMeter.maxValue;

    private void Awake()
    {
        // The Slider has to be on this same GameObject; every other method reads it.
        TryGetComponent(out rushMeter);
    }
    private void OnEnable()
    {
        noteHitEvent.OnEventRaised += OnNoteHit;

        if (inputReaderSO != null)
        {
            Controls.ActivateRush.performed += ActivateRushMeter;
        }
    }
    private void OnDisable()
    {
        noteHitEvent.OnEventRaised -= OnNoteHit;

        if (inputReaderSO != null)
        {
            Controls.ActivateRush.performed -= ActivateRushMeter;
        }
    }

    private void Start()
    {
        if (Composer.Instance != null)
        {
            // The song difficulty sets the maximum; without a Composer the Slider keeps its own
            // maxValue.
            rushMeter.maxValue = Composer.Instance.CurrentSongDifficultyData.rushMeterMax;
        }

        if (options)
        {
            // When options are assigned, they override the serialized automaticRush.
            automaticRush = !options.ManualRushMode;
        }

        rushMeter.value = 0;
        UpdateUI();
    }

    public void Update()
    {
        if (isActive)
        {
            // This drains decrementTime units per second; with a maximum of 100 and 10 per second,
            // rush lasts 10 seconds.
            rushMeter.value -= decrementTime * Time.deltaTime; // decrease over the duration
            UpdateUI();
            if (rushMeter.value <= 0f)
            {
                EndRush();
            }
        }
    }

    private void OnNoteHit(HitNoteData hitData)
    {
        // Hits during rush and misses add nothing, so missMult never takes effect here.
        if (isActive || hitData.accuracy == NoteAccuracy.Miss) return;

        rushMeter.value += noteValueSettings.GetValue(hitData.noteData.Type, hitData.accuracy);
        UpdateUI();

        if (IsFull && automaticRush)
        {
            StartRush();
        }
        else if (IsFull && !automaticRush)
        {
            // In manual mode the indicator appears, and StartRush hides it again when the player
            // activates rush.
            activateRushIndicator.SetActive(true);
        }
    }

    private void ActivateRushMeter(UnityEngine.InputSystem.InputAction.CallbackContext _)
    {
        if (!IsFull || isActive) return;
        StartRush();
    }

    private void StartRush()
    {
        activateRushIndicator.SetActive(false);
        isActive = true;
        rushModeStartEvent.RaiseEvent();
    }

    private void EndRush()
    {
        isActive = false;
        rushMeter.value = 0;
        UpdateUI();
        rushModeEndEvent.RaiseEvent();
    }

    private void UpdateUI()
    {
        if (meterAmountTextBox == null) return;

        meterAmountTextBox.text = $"Rush: {Mathf.RoundToInt(rushMeter.value)}/{rushMeter.maxValue}";
    }
}
