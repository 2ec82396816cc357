/*
 * Drives one song entry in the song selection list. SetSong fills in the text and art and rebuilds
 * one difficulty button per difficulty the song has. Focusing a difficulty button records it and
 * shows its icons and saved stats from PlayerPrefs. Clicking the cover opens or closes a submenu
 * through Animator bools and moves UI focus between the cover and the difficulty buttons. Static
 * events report selection, submenu opening and the final song-and-difficulty choice to listeners.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SongSelectButton : MonoBehaviour
{
    [Header("Button Components")]
    [SerializeField] private Button coverButton;
    [SerializeField] private TextMeshProUGUI songTextBox;
    [SerializeField] private TextMeshProUGUI artistTextBox;
    [SerializeField] private Image trackArtImage;

    [Header("Submenu Components")]
    [SerializeField] private TextMeshProUGUI subSongTextBox;
    [SerializeField] private TextMeshProUGUI subArtistTextBox;
    [SerializeField] private TextMeshProUGUI songLengthTextBox;
    [Space(10)]
    [SerializeField] private DifficultyButton difficultyButtonPrefab;
    [SerializeField] private Transform difficultyButtonContainer;
    [Space(10)]
    [SerializeField] private GameObject difficultyIconPrefab;
    [SerializeField] private Transform difficultyIconContainer;
    [Space(10)]
    [SerializeField] private TextMeshProUGUI highscoreTextBox;
    [SerializeField] private TextMeshProUGUI maxComboTextBox;
    [SerializeField] private TextMeshProUGUI rankTextBox;
    [Space(10)]
    [SerializeField] private GameObject playButton;

    private bool submenuOpen = false;
    public bool IsSubmenuOpen => submenuOpen;
    
    private SongSO currentSong;
    private SongDifficulty currentDifficulty;

    private Animator anim;
    private GameObject firstSelectedObject;
    private RectTransform rectTransform;
    private CanvasGroup canvasGroup;

    /// <summary>
    /// Combined in GetStat into PlayerPrefs keys of the form "{song name}_{difficulty}_{key}".
    /// </summary>
    private const string HIGHSCORE_KEY = "HighScore";
    private const string MAXCOMBO_KEY = "MaxCombo";
    private const string RANK_KEY = "Rank";

    /// <summary>
    /// Looks up the RectTransform on first access and reuses the stored reference afterwards.
    /// </summary>
    public RectTransform CachedRect => 
        rectTransform = rectTransform != null 
            ? rectTransform 
            : GetComponent<RectTransform>();

    /// <summary>
    /// Static, so a listener receives these events from every song button.
    /// </summary>
    public static UnityAction<SongSO> OnButtonSelect;
    public static UnityAction OnSubmenuOpen;
    public static UnityAction<SongSO, SongDifficulty> OnSongSelected;

    void Awake()
    {
        TryGetComponent(out anim);
        TryGetComponent(out canvasGroup);
    }

    public void SetSong(SongSO song) {
        currentSong = song;
        UpdateDisplay();
    }

    /// <summary>
    /// Old difficulty buttons are cleared before new ones spawn, so switching songs does not stack
    /// buttons.
    /// </summary>
    private void UpdateDisplay() {
        UpdateMainText();
        ClearDynamicUI();

        if (currentSong != null) {
            SpawnDifficultyButtons();
        } 
    }

    private void UpdateMainText() {
        // Names are shown in brackets, so a song named Alpha displays as "[Alpha]".
        string song = $"[{currentSong.name}]";
        string artist = $"[{currentSong.ArtistName}]";

        if (songTextBox) songTextBox.text = song;
        if (subSongTextBox) subSongTextBox.text = song;
        if (artistTextBox) artistTextBox.text = artist;
        if (subArtistTextBox) subArtistTextBox.text = artist;

        // The art image is shown only when both the image and the song's sprite exist. Otherwise
        // it is hidden, so a previous song's art does not remain.
        if (trackArtImage && currentSong.TrackArt) {
            trackArtImage.enabled = true;
            trackArtImage.sprite = currentSong.TrackArt;
        } else if (trackArtImage) {
            trackArtImage.enabled = false;
        }

        if (songLengthTextBox) {
            songLengthTextBox.text = FormatTime(currentSong.AudioClip.length);
        }
    }

    private void ClearDynamicUI() {
        // Walks backwards through the children. Destroy only takes effect at the end of the frame,
        // so each button is deactivated and unparented at once. That lets the new buttons spawn
        // into an empty container in the same frame.
        for (int i = difficultyButtonContainer.childCount - 1; i >= 0; --i) {
            GameObject go = difficultyButtonContainer.GetChild(i).gameObject;
            go.SetActive(false);
            go.transform.SetParent(null);
            Destroy(go);
        }

        // Cleared so SpawnDifficultyButtons sets it to the first new button.
        firstSelectedObject = null;
    }

    /// <summary>
    /// currentDifficulty is whichever difficulty button last received focus.
    /// </summary>
    public void SongChosen() {
        OnSongSelected?.Invoke(currentSong, currentDifficulty);
    }

    /// <summary>
    /// Moves UI focus to the cover button and announces this song before setting the animator's
    /// Selected bool.
    /// </summary>
    public void Select()
    {
        EventSystem.current.SetSelectedGameObject(coverButton.gameObject);
        OnButtonSelect?.Invoke(currentSong);
        anim.SetBool("Selected", true);
    }

    public void Deselect()
    {
        anim.SetBool("Selected", false);
    }

    /// <summary>
    /// Toggles the CanvasGroup, so input to the whole entry, including its submenu, is enabled or
    /// blocked together.
    /// </summary>
    public void SetInteractability(bool value) {
        if (coverButton != null) 
        {
            canvasGroup.interactable = value;
            canvasGroup.blocksRaycasts = value;
        }
    }

    public void ToggleSubmenu()
    {
        if (submenuOpen) CloseSubmenu();
        else OpenSubmenu();
    }

    /// <summary>
    /// Focus moves to the first difficulty button, which is null if the song has none. The Selected
    /// look is dropped while the submenu is open.
    /// </summary>
    public void OpenSubmenu()
    {
        if (submenuOpen) return;

        EventSystem.current.SetSelectedGameObject(firstSelectedObject);
        Deselect();
        submenuOpen = true;
        anim.SetBool("Open", true);
    }

    /// <summary>
    /// Select also refocuses the cover and raises OnButtonSelect again.
    /// </summary>
    public void CloseSubmenu()
    {
        if (!submenuOpen) return;

        EventSystem.current.SetSelectedGameObject(coverButton.gameObject);
        Select();
        submenuOpen = false;
        anim.SetBool("Open", false);
    }

    public void FireSubmenuOpenEvent()
    {
        OnSubmenuOpen?.Invoke();
    }

    /// <summary>
    /// Clicks are ignored while SongSelectMenu reports inactive. The submenu-open event fires on
    /// both open and close.
    /// </summary>
    public void OnButtonClick()
    {
        if (!SongSelectMenu.IsActive) return;

        FireSubmenuOpenEvent();
        ToggleSubmenu();
    }

    private void SpawnDifficultyButtons() {
        List<Button> spawnedButtons = new List<Button>();

        // Enum.GetValues yields the difficulties in declaration order, so buttons appear in that
        // order and skip any difficulty the song lacks.
        foreach (SongDifficulty diff in Enum.GetValues(typeof(SongDifficulty))) {
            if (currentSong.HasDifficulty(diff)) {
                DifficultyButton button = Instantiate(difficultyButtonPrefab, difficultyButtonContainer);
                button.Init(diff, OnDifficultyButtonSelected, OnDifficultyButtonClick);

                Button buttonComponent = button.GetComponent<Button>();

                spawnedButtons.Add(buttonComponent);

                // The first button spawned becomes the submenu's entry point for OpenSubmenu.
                if (firstSelectedObject == null) {
                    firstSelectedObject = button.gameObject;
                }
            }
        }

        SetupButtonNavigation(spawnedButtons);
    }

    /// <summary>
    /// Chains the buttons in a left-right line. With three buttons, the first links only right, the
    /// middle both ways and the last only left. Up and down stay unset, so explicit mode gives no
    /// vertical moves.
    /// </summary>
    private void SetupButtonNavigation(List<Button> spawnedButtons) {
        for (int i = 0; i < spawnedButtons.Count; i++) {
            Navigation navigation = new Navigation { mode = Navigation.Mode.Explicit };

            if (i > 0) {
                navigation.selectOnLeft = spawnedButtons[i - 1];
            }

            if (i < spawnedButtons.Count - 1) {
                navigation.selectOnRight = spawnedButtons[i + 1];
            }

            spawnedButtons[i].navigation = navigation;
        }
    }

    /// <summary>
    /// Fires on focus, not on click, so navigating across difficulties updates the choice and the
    /// displayed stats.
    /// </summary>
    private void OnDifficultyButtonSelected(SongDifficulty difficulty) {
        currentDifficulty = difficulty;
        UpdateSongDetails(difficulty);
    }

    /// <summary>
    /// Moves focus to the play button so the next confirm starts the song.
    /// </summary>
    private void OnDifficultyButtonClick() {
        FireSubmenuOpenEvent();
        EventSystem.current.SetSelectedGameObject(playButton);
    }

    private void UpdateSongDetails(SongDifficulty difficulty) {
        if (currentSong == null) return;

        // Update Icons
        UpdateDifficultyIcons(difficulty);

        // Update Highscore, Max Combo, and Rank
        if (highscoreTextBox) highscoreTextBox.text = GetStat(difficulty, HIGHSCORE_KEY, "000000");
        if (maxComboTextBox) maxComboTextBox.text = GetStat(difficulty, MAXCOMBO_KEY, "000");
        if (rankTextBox) rankTextBox.text = GetStat(difficulty, RANK_KEY, "N/A");
    }

    /// <summary>
    /// Updates the difficulty icons based on the current song and difficulty.
    /// </summary>
    private void UpdateDifficultyIcons(SongDifficulty difficulty) {
        if (currentSong == null || difficultyIconContainer == null) return;

        SongDifficultyData difficultyData = currentSong.GetDifficultyData(difficulty);

        // Clear existing icons
        for (int i = difficultyIconContainer.childCount - 1; i >= 0; i--) {
            var child = difficultyIconContainer.GetChild(i);
            child.SetParent(null);
            Destroy(child.gameObject);
        }

        // Instantiate new icons
        for (int i = 0; i < difficultyData.difficulty; i++) {
            Instantiate(difficultyIconPrefab, difficultyIconContainer);
        }

        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(difficultyIconContainer as RectTransform);
    }

    public float GetTargetWidth() {
        // Bounds are measured in the rect's own space and include its child rects. If the measured
        // width is not positive, the sizeDelta width is used.
        Bounds bounds = RectTransformUtility.CalculateRelativeRectTransformBounds(CachedRect, CachedRect);
        return bounds.size.x > 0 ? bounds.size.x : CachedRect.sizeDelta.x;
    }

    public float GetHorizontalOffset() {
        Bounds bounds = RectTransformUtility.CalculateRelativeRectTransformBounds(CachedRect, CachedRect);
        // The x-centre of the same bounds, measured from this rect's pivot.
        return bounds.center.x;
    }

    /// <summary>
    /// Rank is stored as an int cast to SongRating, with -1 meaning never set. Other stats treat 0
    /// as unset. An unplayed song therefore shows its fallback, such as "[000000]" for the high
    /// score, and a saved score of 1500 shows as "[1500]".
    /// </summary>
    private string GetStat(SongDifficulty diff,  string keyType, string fallback) {
        string baseKey = $"{currentSong.name}_{diff}_{keyType}";
        
        if (keyType == RANK_KEY) {
            int rankValue = PlayerPrefs.GetInt(baseKey, -1);
            
            if (rankValue == -1) {
                return $"[{fallback}]";
            }
            
            var rank = (SongRating)rankValue;
            return $"[{rank.ToString()}]";
        }
        else {
            int stat = PlayerPrefs.GetInt(baseKey, 0);
            if (stat == 0) {
                return $"[{fallback}]";
            }

            return $"[{stat}]";
        }
    }

    public bool IsRootCurrentlySelected() {
        return EventSystem.current.currentSelectedGameObject == coverButton.gameObject;
    }

    /// <summary>
    /// Whole minutes and remaining whole seconds, padded to two digits: 125.7 seconds gives 2 and
    /// 5, shown as "[2:05]".
    /// </summary>
    private string FormatTime(float seconds)
    {
        int minutes = Mathf.FloorToInt(seconds / 60f);
        int secs = Mathf.FloorToInt(seconds % 60f);

        return $"[{minutes}:{secs:00}]";
    }
}
