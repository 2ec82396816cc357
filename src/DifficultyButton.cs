/*
 * Holds one difficulty for the song menu's buttons and reports focus and clicks back through
 * callbacks supplied in Init.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DifficultyButton : MonoBehaviour, ISelectHandler
{
    [SerializeField] private TextMeshProUGUI textBox;

    private SongDifficulty difficulty;
    public SongDifficulty Difficulty { get { return difficulty; } }
    private UnityAction OnClickEvent;
    private UnityAction<SongDifficulty> OnSelectEvent;

    /// <summary>
    /// Must run before the button is used. The callbacks are null until then, and the
    /// null-conditional invokes then do nothing.
    /// </summary>
    public void Init(SongDifficulty songDifficulty, UnityAction<SongDifficulty> onSelectedCallback, UnityAction onClickCallback) {
        difficulty = songDifficulty;
        textBox.text = songDifficulty.ToString();
        OnSelectEvent = onSelectedCallback;
        OnClickEvent= onClickCallback;
    }

    /// <summary>
    /// Fires when UI navigation or a pointer selects this button, and passes along its stored
    /// difficulty.
    /// </summary>
    public void OnSelect(BaseEventData eventData)
    {
        OnSelectEvent?.Invoke(difficulty);
    }

    public void OnClick() {
        OnClickEvent?.Invoke();
    }
}
