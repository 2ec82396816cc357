using UnityEngine.InputSystem;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SongSelectMenu : MonoBehaviour
{
    [Header("Songs")]
    [SerializeField] SongEventSO songSelectedEventSO;
    [SerializeField] private SongSO[] songs; // The source pool
    
    [Header("References")]
    [SerializeField] private SongSelectButton buttonPrefab;
    [SerializeField] private RectTransform content;
    [SerializeField] private ExitScreenPrompt exitPrompt;
    /// <summary>
    /// Indexed by distance from the center slot, clamped to the last entry, so every slot three or
    /// more away uses [3]. Needs at least one entry.
    /// </summary>
    [SerializeField] private float[] heightsFromCenter; // [0] = center, [1] = 1 away, [2] = 2 away, [3] = 3+ away
    
    [Header("Layout Settings")]
    [SerializeField] private int physicalButtonsCount = 9;
    [SerializeField] private float spacing = 50f;
    [SerializeField] private float lerpSpeed = 15f;

    [Header("Input Settings")]
    [SerializeField] private PlayerInput playerInput;
    [SerializeField] private float initialHoldDelay = 0.4f;
    [SerializeField] private float rapidFireRate = 0.12f;
    
    private InputAction navigateAction;
    private float inputTimer;
    private bool isHolding;
    private bool isMoving;
    private MainSubMenu subMenu;
    
    // UI State
    private List<SongSelectButton> buttons;
    /// <summary>
    /// Static so other scripts can read it. It stays false until the intro animation ends, which
    /// blocks input, selection and back.
    /// </summary>
    public static bool IsActive { get; private set; }
    
    // Song list state
    private List<SongSO> currentFilteredSongs;
    private int currentSongIndex = 0; 

    // Selection state
    private SongSO pendingSong;
    private SongDifficulty pendingDifficulty;

    private void Awake()
    {
        navigateAction = playerInput.actions["Navigate"];
        TryGetComponent(out subMenu);
    }

    void OnEnable()
    {
        // These are static events, so the matching unsubscribe in OnDisable stops them calling
        // into a disabled or destroyed menu.
        SongSelectButton.OnSubmenuOpen += OnSubmenuOpen;
        SongSelectButton.OnSongSelected += OnSongChosen;
        MainSubMenu.OnRequestClose += OpenExitPrompt;
    }
    
    // Call this when leaving the menu (e.g. OnDisable or specific destroy)
    void OnDisable()
    {
        SongSelectButton.OnSubmenuOpen -= OnSubmenuOpen;
        SongSelectButton.OnSongSelected -= OnSongChosen;
        MainSubMenu.OnRequestClose -= OpenExitPrompt;
    }
    
    private Vector2[] layoutTargets;

    /// <summary>
    /// Order matters: the song list must exist before buttons get data, and layoutTargets must
    /// exist before the first ApplyLayout reads it.
    /// </summary>
    private System.Collections.IEnumerator Start()
    {
        IsActive = false;
        // Initialize Data Lists
        buttons = new List<SongSelectButton>();
        currentFilteredSongs = new List<SongSO>();
        UpdateFilteredList();
        SpawnButtons();
        layoutTargets = new Vector2[physicalButtonsCount];
        ApplyLayout(true); // Snap instantly
        UpdateAllButtons();

        if (LevelDisplaySequenceUI.Instance != null)
        {
            LevelDisplaySequenceUI.Instance.PlayAnimation();
            while (LevelDisplaySequenceUI.Instance.AnimationPlaying) yield return null;
        }
        IsActive = true;
    }

    private void Update()
    {
        HandleInput();
        ApplyLayout(false); // Smooth lerp
        HandleSelection();
    }

    // --- Setup ---
    
    private void SpawnButtons()
    {
        // Clean up existing (if any)
        foreach (Transform child in content) Destroy(child.gameObject);

        for (int i = 0; i < physicalButtonsCount; i++)
        {
            // We instantiate them once. We will re-assign their DATA dynamically.
            SongSelectButton btn = Instantiate(buttonPrefab, content);
            buttons.Add(btn);
        }
    }

    // --- Input ---

    private void HandleInput()
    {
        if (!IsActive) return;
        if (exitPrompt.IsOpen) return;
        
        int midIndex = buttons.Count / 2;

        // 1. SCROLL WHEEL LOGIC
        float scrollInput = Input.mouseScrollDelta.y;
        // Wheel movement shifts one slot every frame it is detected, without the hold delay. It
        // closes the center submenu first.
        if (Mathf.Abs(scrollInput) > 0.1f) 
        {
            if (buttons[midIndex].IsSubmenuOpen) buttons[midIndex].CloseSubmenu(); 

            ExecuteShift(scrollInput > 0 ? 1 : -1, rapidFireRate);
            return;
        }

        // 2. BUTTON HOLD LOGIC
        if (buttons[midIndex].IsSubmenuOpen) return;

        Vector2 dir = navigateAction.ReadValue<Vector2>();
        if (Mathf.Abs(dir.x) > 0.5f)
        {
            inputTimer -= Time.deltaTime;
            // A fresh press starts with the timer at zero, so it shifts at once. The next shift
            // waits initialHoldDelay (0.4s), and later ones wait rapidFireRate (0.12s).
            if (inputTimer <= 0)
            {
                float delay = isHolding ? rapidFireRate : initialHoldDelay;
                // Pushing right passes -1, which moves the head to the tail and steps forward to
                // the next song.
                ExecuteShift(dir.x > 0 ? -1 : 1, delay);
                isHolding = true;
            }
        }
        else
        {
            isHolding = false;
            // Zeroing the timer on release makes the next press respond with no delay.
            inputTimer = 0;
        }
    }

    private void ExecuteShift(int dir, float delay)
    {
        isMoving = true;
        ShiftList(dir);
        inputTimer = delay;
    }
    

    /// <summary>
    /// The core "conveyor belt" logic. 
    /// Rotates the buttons list and repositions the visuals to create infinite scroll.
    /// </summary>
    private void ShiftList(int direction)
    {
        // With no songs the modulo below would divide by zero.
        if (currentFilteredSongs.Count == 0) return;
        // A positive direction steps the center song back by one and wraps: with 5 songs, index 0
        // becomes 4.
        if (direction > 0)
        {
            // 1. Data: Move the Back (Tail) to Front (Head)
            // List: [A, B, C, D] -> [D, A, B, C]
            var lastBtn = buttons[buttons.Count - 1];
            buttons.RemoveAt(buttons.Count - 1);
            buttons.Insert(0, lastBtn);
            
            // Parked far left so it slides in from that side during the lerp.
            lastBtn.CachedRect.anchoredPosition = new Vector2(-2000f, 0);
        }
        else
        {
            // 2. Data: Move the Front (Head) to Back (Tail)
            // List: [A, B, C, D] -> [B, C, D, A]
            var firstBtn = buttons[0];
            buttons.RemoveAt(0);
            buttons.Add(firstBtn);

            // IMPORTANT: "Teleport" it to the right side (Mid + 2000) instantly
            // This makes it arrive from the right during the Lerp.
            firstBtn.CachedRect.anchoredPosition = new Vector2(2000f, 0);
        }

        // 3. Update Logic
        int count = currentFilteredSongs.Count;
        // Move our 'center' pointer in the data source
        currentSongIndex = (currentSongIndex + (direction > 0 ? -1 : 1) + count) % count;

        // 4. Refresh Content (All buttons get their new data/sorting state)
        UpdateAllButtons();
    }

    // --- Layout & Visuals ---

    private void ApplyLayout(bool snap)
    {
        int midIndex = buttons.Count / 2;

        // 1. Update Height
        for (int i = 0; i < buttons.Count; i++)
        {
            RectTransform rect = buttons[i].CachedRect;
            
            int dist = Mathf.Abs(i - midIndex);
            float targetH = heightsFromCenter[Mathf.Min(dist, heightsFromCenter.Length - 1)];
            // The lerp factor is deltaTime * lerpSpeed, about 0.25 per frame at 60 fps and speed
            // 15. Sizes approach the target but never land on it exactly.
            float currH = snap ? targetH : Mathf.Lerp(rect.rect.height, targetH, Time.deltaTime * lerpSpeed);
            
            float targetW = buttons[i].GetTargetWidth();
            float currW = snap ? targetW : Mathf.Lerp(rect.rect.width, targetW, Time.deltaTime * lerpSpeed);

            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, currH);
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, currW);
            
            // On snap, rebuild at once so child layouts match the new size in the first frame.
            if (snap) LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        }

        // 2. Calculate Positions
        Vector2[] targets = CalculateTargetPositions(midIndex);

        // 3. Apply Positions
        for (int i = 0; i < buttons.Count; i++)
        {
            RectTransform rect = buttons[i].CachedRect;
            float hOffset = buttons[i].GetHorizontalOffset();
            // Only x is laid out; y is always 0.
            Vector2 target = new Vector2(targets[i].x - hOffset, 0);

            Vector2 current = snap ? target : Vector2.Lerp(rect.anchoredPosition, target, Time.deltaTime * lerpSpeed);
            rect.anchoredPosition = current;
            
            // The last sibling draws on top, so the center button overlaps its neighbors.
            if (i == midIndex) rect.SetAsLastSibling();
        }
    }

    /// <summary>
    /// The center sits at x 0. Each neighbor is placed half of both widths plus spacing away:
    /// widths 200 and 100 with spacing 50 give 200. Target widths are used, not current ones.
    /// Returns the shared layoutTargets array, which each call overwrites.
    /// </summary>
    private Vector2[] CalculateTargetPositions(int midIndex)
    {
        // Uses a reused member array to avoid GC
        var t = layoutTargets;
        t[midIndex] = Vector2.zero;

        // Fill backwards
        for (int i = midIndex + 1; i < buttons.Count; i++)
        {
            float wPrev = buttons[i - 1].GetTargetWidth();
            float wCurr = buttons[i].GetTargetWidth();
            float dist = (wPrev * 0.5f) + (wCurr * 0.5f) + spacing;
            t[i] = new Vector2(t[i-1].x + dist, 0);
        }

        // Fill forwards
        for (int i = midIndex - 1; i >= 0; i--)
        {
            float wNext = buttons[i + 1].GetTargetWidth();
            float wCurr = buttons[i].GetTargetWidth();
            float dist = (wNext * 0.5f) + (wCurr * 0.5f) + spacing;
            t[i] = new Vector2(t[i+1].x - dist, 0);
        }

        return t;
    }

    // --- Data Management ---

    /// <summary>
    /// Filters the master 'songs' list based on Level condition.
    /// </summary>
    private void UpdateFilteredList()
    {
        // With no songs the filtered list stays empty, and shifting and button updates then do
        // nothing.
        if (songs == null || songs.Length == 0) return;

        // 1. Filter
        // Only show Boss songs at the end of the game.
        if (LevelManager.Instance != null)
        {
            // On the final level only boss songs are kept, and on every other level only non-boss
            // songs. Without a LevelManager all songs show.
            bool isBossLevel = LevelManager.Instance.CurrentLevel == LevelManager.Instance.LevelCount;
            
            currentFilteredSongs = songs
                .Where(s => s.IsBossSong == isBossLevel)
                .ToList();
        }
        else
        {
             currentFilteredSongs = songs.ToList();
        }

        // 2. Reset Index safely
        if (currentFilteredSongs.Count > 0)
        {
            // Wraps the kept index into range after the list changes size.
            currentSongIndex = currentSongIndex % currentFilteredSongs.Count; 
            if (currentSongIndex < 0) currentSongIndex += currentFilteredSongs.Count;
        }
    }

    /// <summary>
    /// Re-assigns the correct SO (from our filtered list) to each physical UI button.
    /// Handles the wrap-around math.
    /// </summary>
    private void UpdateAllButtons()
    {
        // Safety Check
        if (currentFilteredSongs == null || currentFilteredSongs.Count == 0) return;

        int mid = buttons.Count / 2;
        int count = currentFilteredSongs.Count;

        // With fewer songs than slots, the same song fills several slots. Example: 3 songs, center
        // 0, offset -4 gives ((-4 % 3) + 3) % 3 = 2.
        for (int i = 0; i < buttons.Count; i++)
        {
            // Calculate which index this visual slot represents
            // e.g. If Center is Index 5, and we are at Visual Slot 0 (2 away from center),
            // we need Index 5 - 2 = 3.
            
            int offset = i - mid;
            // "Math Mod" double calculation ensures positive result for wrap around (e.g. Index -1 -> Count-1)
            int dataIndex = ((currentSongIndex + offset) % count + count) % count;

            // Assign Data
            buttons[i].SetSong(currentFilteredSongs[dataIndex]);
            
            // Set Interactability (only center is active)
            bool isCenter = (i == mid);
            // Only the center slot is interactable. Other slots are deselected and their submenus
            // closed after every shift.
            buttons[i].SetInteractability(isCenter);
            
            // Close submenus on non-center buttons
            if (!isCenter)
            {
                buttons[i].Deselect();
                buttons[i].CloseSubmenu();
            }
        }
        
        // Force update center selection state
        buttons[mid].Select();
    }

    /// <summary>
    /// Selects the center button once per stop, after it settles within 0.1 of x 0. Each shift sets
    /// isMoving and this clears it.
    /// </summary>
    private void HandleSelection()
    {
        // Don't select while actively dragging through the list
        if (isHolding || !isMoving) return;
        if (!IsActive) return;

        int midIndex = buttons.Count / 2;
        RectTransform midRect = buttons[midIndex].CachedRect;

        // Check distance to center
        // We use a small threshold (0.1f) to account for floating point tails
        if (Vector2.Distance(midRect.anchoredPosition, Vector2.zero) < 0.1f)
        {
            // If not already open, select the button to show tooltip/glow
            if (!buttons[midIndex].IsSubmenuOpen && !exitPrompt.IsOpen)
            {
                buttons[midIndex].Select();
            }
            isMoving = false; // Lock this state so we don't spam select
        }
    }

    // --- Interaction Handlers ---

    public void OnMenuBack()
    {
        if (!IsActive) return;
        
        int midIndex = buttons.Count / 2;
        
        // The exit prompt comes first: back closes it and returns focus to the center button.
        if (exitPrompt.IsOpen)
        {
            exitPrompt.ToggleMenu();
            buttons[midIndex].Select();
    
            return;
        }

        // Otherwise, back closes the center submenu only while its root item is selected.
        if (buttons[midIndex].IsRootCurrentlySelected())
        {
            buttons[midIndex].CloseSubmenu();
            buttons[midIndex].Select();
        }
    }

    /// <summary>
    /// Each opened submenu and the exit prompt is pushed onto MainSubMenu's stack.
    /// </summary>
    private void OnSubmenuOpen() => subMenu.AddToSubmenuStack();

    private void OpenExitPrompt()
    {
        if (!IsActive) return;
        subMenu.AddToSubmenuStack();
        exitPrompt.ToggleMenu();
    }

    private void OnSongChosen(SongSO song, SongDifficulty difficulty)
    {
        // Stored here because the sceneLoaded handler only receives scene arguments.
        pendingSong = song;
        pendingDifficulty = difficulty;

        // Subscribed before loading so the event is raised once the play scene exists. The handler
        // removes itself, so it fires for one load only.
        SceneManager.sceneLoaded += OnSceneLoaded;
        
        if (SceneTransitionManager.Instance)
            SceneTransitionManager.Instance.LoadScene("SampleScene");
        else
            SceneManager.LoadScene("SampleScene");
    }

    private void OnSceneLoaded(Scene _, LoadSceneMode __)
    {
        songSelectedEventSO.RaiseEvent(pendingSong, pendingDifficulty);
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }
}
