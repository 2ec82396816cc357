/*
 * Keeps the current and best combo by listening to note-hit events. A miss resets the current
 * combo, and any other accuracy increments it. Every hit, including a miss, broadcasts the new
 * combo and refreshes a text label that stays hidden below 10.
 */
using TMPro;
using UnityEngine;

public class ComboCounter : MonoBehaviour
{
    public static ComboCounter Instance;

    [Header("Components")]
    [SerializeField] private GameObject icon;
    [SerializeField] private TextMeshProUGUI comboTextBox;
    
    [Header("Events - Broadcasting")]
    [SerializeField] private IntEventSO comboUpdatedEventSO;
    
    [Header("Events - Listening")]
    [SerializeField] private NoteHitEventSO noteHitEventSO;
    
    /// <summary>
    /// Never reset in this class, so it holds the best combo for this instance's lifetime.
    /// </summary>
    private int maxCombo;
    private int currentCombo;

    public int CurrentCombo => currentCombo;
    public int MaxCombo => maxCombo;
    
    private void Awake()
    {
        //Singleton
        if (Instance != null)
        {
            // A second instance destroys its whole GameObject, so Instance always refers to the
            // first one.
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }
    
    private void OnEnable()
    {
        noteHitEventSO.OnEventRaised += OnNoteHit;
    }

    private void OnDisable()
    {
        noteHitEventSO.OnEventRaised -= OnNoteHit;
    }

    private void OnNoteHit(HitNoteData data)
    {
        if (data.accuracy == NoteAccuracy.Miss)
        {
            currentCombo = 0;
        }
        else
        {
            currentCombo++;
            if (currentCombo > maxCombo)
                maxCombo = currentCombo;
        }
        
        comboUpdatedEventSO.RaiseEvent(currentCombo);
        UpdateComboTextBox();
    }
    
    private void UpdateComboTextBox()
    {
        // Combos 0 to 9 show nothing: the icon is hidden and the text is emptied.
        if (currentCombo < 10)
        {
            if(icon.activeSelf)
                icon.SetActive(false);

            comboTextBox.text = string.Empty;
            return;
        }
        
        //Combo >= 10
        if(!icon.activeSelf)
            icon.SetActive(true);
        
        comboTextBox.text = "Combo:\n" +  currentCombo;
    }
}
