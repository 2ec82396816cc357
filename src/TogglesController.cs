using UnityEngine;
using UnityEngine.UI;

public class TogglesController : MonoBehaviour
{
    public Toggle vibrateToggle;
    public Toggle dimToggle;

    /// <summary>
    /// Static, so every instance and scene shares these flags.
    /// </summary>
    public static bool isVibrateEnabled = true;
    public static bool isDimmerEnabled = false;
    
    public void ToggleVibrate()
    {
        isVibrateEnabled = vibrateToggle.isOn;

    }
    
    public void ToggleDimmer()
    {
        isDimmerEnabled = dimToggle.isOn;
    }
    
    private void Awake()
    {
        // The toggles show the shared flags, which start at these defaults and keep later choices.
        vibrateToggle.isOn = isVibrateEnabled;
        dimToggle.isOn = isDimmerEnabled;
    }
}
