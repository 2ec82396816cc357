/*
 * Shows the binding of one input action in a text box, picking the gamepad or keyboard binding by
 * the isKeyboard flag. The text is set at Start and again on each device change, and PlayStation
 * face-button names become inline sprite tags.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using TMPro;

public class ButtonPrompt : MonoBehaviour
{
    #region Variables

    [SerializeField] private InputActionReference action;
    [SerializeField] private bool isKeyboard;
    [SerializeField] private TextMeshProUGUI promptTextBox;

    #endregion


    private void OnEnable()
    {
        // onDeviceChange is static, so the handler must be removed in OnDisable or a disabled
        // prompt would still be called.
        InputSystem.onDeviceChange += ReplaceImage;
    }

    private void OnDisable()
    {
        InputSystem.onDeviceChange -= ReplaceImage;
    }

    private void ReplaceImage(InputDevice d, InputDeviceChange __)
    {
        SetText();
    }

    private void Start()
    {
        SetText();
    }

    private void SetText()
    {
        string textToChange = promptTextBox.text;

        var controls = action.action.controls;

        // Walking backwards means the lowest-index matching control is assigned last and wins; if
        // none match, the box keeps its current text.
        for (int i = controls.Count - 1; i >= 0; i--)
        {
            if (controls[i].device is Gamepad && !isKeyboard)
            {
                textToChange = controls[i].displayName;
            }
            else if (controls[i].device is Keyboard && isKeyboard)
            {
                textToChange = controls[i].displayName;
            }
        }

        textToChange = FormatText(textToChange);
        promptTextBox.text = textToChange;
    }

    /// <summary>
    /// Format text if needed
    /// </summary>
    private string FormatText(string text)
    {
        // For example "Cross" becomes the sprite at index 3 of PS_Symbols; any other name passes
        // through unchanged.
        switch (text)
        {
            case "Triangle": return "<sprite=\"PS_Symbols\" index=0 tint=1>";
            case "Square": return "<sprite=\"PS_Symbols\" index=1 tint=1>";
            case "Circle": return "<sprite=\"PS_Symbols\" index=2 tint=1>";
            case "Cross": return "<sprite=\"PS_Symbols\" index=3 tint=1>";
            default: return text;
        }
    }
}
