using UnityEngine;
using UnityEngine.UI;

public class TogglesController : MonoBehaviour
{
    public Toggle vibrateToggle;
    public Toggle dimToggle;

    /// <summary>
    /// Static, so every instance and scene shares these flags.
    /// </summary>
    public static bool isVibrateEnabled;
    public static bool isDimmerEnabled;
    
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
        // Any instance waking resets both flags to these defaults and drops earlier choices.
        isVibrateEnabled = true;
        isDimmerEnabled = false;
    }
}
