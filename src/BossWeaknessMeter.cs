/*
 * Fills a UI slider as notes are hit. Each hit adds a value looked up by note type and accuracy,
 * scaled by the current combo and raised further while rush mode, set by two listened events, is
 * on. After each change, the fill percent is compared with a win threshold, and an event is raised
 * only when the threshold is crossed upward or downward. A rainbow shader property on the fill's
 * own material is switched on at 100% and off below it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossWeaknessMeter : MonoBehaviour
{
    [Range(0, 100)]
    [SerializeField] int winThresholdPercent; // percent needed to beat boss (e.g., 70%)
    [Header("Settings")]
    [SerializeField] private float rushMultiplier = 1.5f;
    [SerializeField] private NoteValueSettings noteValueSettings;

    [Header("Events - Broadcasting")]
    [SerializeField] private VoidEventSO meterHitThresholdEventSO;
    [SerializeField] private VoidEventSO meterBelowThresholdEventSO;
    
    [Header("Events - Listening")]
    [SerializeField] private NoteHitEventSO noteHitEventSO;
    [SerializeField] private VoidEventSO rushModeStartEventSO;
    [SerializeField] private VoidEventSO rushModeEndEventSO;
    
    /// <summary>
    /// Caching the property ID once avoids hashing the string on every SetFloat call.
    /// </summary>
    private readonly int RainbowProperty = Shader.PropertyToID("_RainbowIntensity");
    
    private Slider slider;
    private Image fillImage;
    private Material matInstance;
    
    private bool inRushMode = false;
    private bool hitThreshold = false;
    private bool fullyFilled = false;

    void Awake()
    {
        TryGetComponent(out slider);
        slider.fillRect.TryGetComponent(out fillImage);
        // Copying the material means the rainbow switch affects only this fill image, not every
        // image that shares the original material.
        matInstance = new Material(fillImage.material);
        fillImage.material = matInstance;
    }
    
    void OnEnable()
    {
        noteHitEventSO.OnEventRaised += OnNoteHit;
        rushModeStartEventSO.OnEventRaised += OnRushModeStart;
        rushModeEndEventSO.OnEventRaised += OnRushModeEnd;
    }

    void OnDisable()
    {
        noteHitEventSO.OnEventRaised -= OnNoteHit;
        rushModeStartEventSO.OnEventRaised -= OnRushModeStart;
        rushModeEndEventSO.OnEventRaised -= OnRushModeEnd;
    }

    void OnRushModeStart() => inRushMode = true;

    void OnRushModeEnd() => inRushMode = false;
    
    private void Start()
    {
        if(Composer.Instance != null)
            slider.maxValue = Composer.Instance.CurrentSongDifficultyData.bossMeterMax;
        slider.value = 0; // start at 0 health
    }

    void OnNoteHit(HitNoteData hitData)
    {
        float delta;
        if (hitData.accuracy != NoteAccuracy.Miss)
        {
            // Apply simple combo multiplier:
            int combo = ComboCounter.Instance != null ? ComboCounter.Instance.CurrentCombo : 0;
            // Each combo step adds 1%: a value of 10 at combo 20 gives 10 × 1.2 = 12, and rush
            // mode with multiplier 1.5 makes it 18.
            delta = noteValueSettings.GetValue(hitData.noteData.Type, hitData.accuracy) * (1f + combo * 0.01f);
            if (inRushMode)
                delta *= rushMultiplier;
        }
        else
        {
            // Misses use the raw settings value, with no combo or rush scaling, so whatever sign
            // the settings give is applied directly.
            delta = noteValueSettings.GetValue(hitData.noteData.Type, hitData.accuracy);
        }

        // Slider.value is clamped to the slider's min and max, so the meter cannot run past either
        // end.
        slider.value += delta;
        UpdateThresholdState();
    }

    void UpdateThresholdState()
    {
        // A value of 70 on a max of 100 gives 70%, which meets a threshold of 70.
        float currentPercent = (slider.value / slider.maxValue) * 100f;
        bool crossedThreshold = currentPercent >= winThresholdPercent;

        // The hitThreshold flag makes each event fire once per crossing instead of on every hit
        // above or below the line.
        if (crossedThreshold && !hitThreshold)
        {
            hitThreshold = true;
            meterHitThresholdEventSO.RaiseEvent();
        }
        else if (!crossedThreshold && hitThreshold)
        {
            hitThreshold = false;
            meterBelowThresholdEventSO.RaiseEvent();
        }
        
        // Since the slider clamps, 100% is reached only when the value equals maxValue.
        if (currentPercent >= 100f && !fullyFilled)
        {
            fullyFilled = true;
            matInstance.SetFloat(RainbowProperty, 1f); // Turn on
        }
        else if (currentPercent < 100f && fullyFilled)
        {
            fullyFilled = false;
            matInstance.SetFloat(RainbowProperty, 0f); // Turn off
        }
    }
}
