/*
 * Shows health as a fill amount on a per-instance copy of the slider fill's material, driven by
 * the health-set and health-updated event assets. The set event fixes the maximum that later
 * updates are divided by.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class InterludeHealthBar : MonoBehaviour
{
    [Header("Events - Listening")]
    [SerializeField] private IntEventSO healthSetEventSO;
    [SerializeField] private IntEventSO healthUpdatedEventSO;

    private float maxValue;
    private float currentValue;

    private Slider slider;
    private Image fillImage;
    private Material matInstance;

    private readonly int FillProperty = Shader.PropertyToID("_FillAmount");

    private void Awake()
    {
        TryGetComponent<Slider>(out slider);
        slider.fillRect.TryGetComponent<Image>(out fillImage);

        // Copying the material means setting _FillAmount changes this bar only, not other Images
        // that share the material asset.
        matInstance = new Material(fillImage.material);
        fillImage.material = matInstance;
    }

    private void OnEnable()
    {
        // Subscriptions follow enable and disable, so events raised while the bar is disabled are
        // not shown.
        healthSetEventSO.OnEventRaised += SetHealth;
        healthUpdatedEventSO.OnEventRaised += UpdateHealth;
    }

    private void OnDisable()
    {
        healthSetEventSO.OnEventRaised -= SetHealth;
        healthUpdatedEventSO.OnEventRaised -= UpdateHealth;
    }

    private void SetHealth(int value)
    {
        maxValue = value;
        currentValue = value;

        UpdateVisual();
    }

    private void UpdateHealth(int value)
    {
        currentValue = value;

        UpdateVisual();
    }

    private void UpdateVisual()
    {
        // The fill is the current value over the maximum; for example, set to 20 then updated to
        // 14 gives 0.7.
        matInstance.SetFloat(FillProperty, currentValue / maxValue);
    }
}
