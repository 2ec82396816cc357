/*
 * Writes the current level into the text box once at Start, as "Boss" for the boss level and in
 * words otherwise.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class LevelDisplayTextBox : MonoBehaviour
{
    private TextMeshProUGUI textBox;
    
    
    private void Awake()
    {
        TryGetComponent<TextMeshProUGUI>(out textBox);
    }

    private void Start()
    {
        RefreshDisplay();
    }

    private void RefreshDisplay()
    {
        if (LevelManager.Instance == null) return;
        
        // Check if boss level
        if (LevelManager.Instance.CurrentLevel / LevelManager.Instance.LevelCount == 1)
        {
            textBox.text = "Boss";
        }
        else
        {
            textBox.text = NumberToWords.Convert(LevelManager.Instance.CurrentLevel);
        }
    }
}
