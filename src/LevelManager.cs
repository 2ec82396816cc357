/*
 * Persistent singleton that keeps the level number across scene loads and turns event assets into
 * scene changes. A results continue loads the interlude scene. An interlude win moves to the next
 * level or, after the last one, to WinScene. A retry or an interlude loss resets the level to 1
 * and reloads song select, and a game reset destroys the manager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Automatically controls switching to interlude and counts level order
/// MenuScene -> SongSelect_1 -> Interlude_1 -> SongSelect_2 ...
/// Retry Events lead back to SongSelect_1 | MenuScene -> SongSelect_1 -> Interlude_1 -> SongSelect_1
/// If only one level => MenuScene -> SongSelect_1 -> Interlude_1 -> WinScene
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance;

    [Header("Events - Listening")]
    [SerializeField] private VoidEventSO resultsContinueEventSO; // Defeated an Enemy
    [SerializeField] private VoidEventSO resultsRetryEventSO;    // Death or Mistakes
    [SerializeField] private VoidEventSO interludeWinEventSO;    // Level Completed
    [SerializeField] private VoidEventSO interludeLoseEventSO;   // Died, i.e. Boss Lost
    [SerializeField] private VoidEventSO gameResetEventSO;       // Goes to main menu
    
    [Header("Stats")]
    [SerializeField] private int numberOfLevels = 5;
    private int currentLevel = 1;

    public int CurrentLevel { get { return currentLevel; } }
    public int LevelCount { get { return numberOfLevels; } }

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        // Keeping the object alive keeps its event subscriptions and currentLevel across scenes; a
        // second copy created when a scene loads again destroys itself above.
        DontDestroyOnLoad(gameObject);
    }

    private void OnEnable()
    {
        resultsContinueEventSO.OnEventRaised += GoToInterlude;
        resultsRetryEventSO.OnEventRaised += OnGameRetry;
        gameResetEventSO.OnEventRaised += OnGameReset;

        interludeWinEventSO.OnEventRaised += OnNewLevel;
        interludeLoseEventSO.OnEventRaised += OnGameRetry;
    }

    private void OnDisable()
    {
        resultsContinueEventSO.OnEventRaised -= GoToInterlude;
        resultsRetryEventSO.OnEventRaised -= OnGameRetry;
        gameResetEventSO.OnEventRaised -= OnGameReset;

        interludeWinEventSO.OnEventRaised -= OnNewLevel;
        interludeLoseEventSO.OnEventRaised -= OnGameRetry;
    }

    private void OnNewLevel()
    {
        // With numberOfLevels 5, level 5 loads WinScene without incrementing, while level 3
        // becomes 4 and returns to song select.
        if (currentLevel == numberOfLevels) 
        {
            LoadScene("WinScene");
            return;
        }
        currentLevel++;
        LoadScene("SongSelectScene");
    }
    private void OnGameRetry()
    {
        currentLevel = 1;
        LoadScene("SongSelectScene");
    }

    private void GoToInterlude()
    {
        LoadScene("JalranoTestScene");
    }

    private void OnGameReset()
    {
        // OnDisable runs first and unsubscribes; after destruction Instance compares equal to
        // null, so the next LevelManager's Awake takes over with currentLevel back at 1.
        Destroy(this.gameObject);
    }
    private void LoadScene(string sceneName)
    {
        // The transition manager is used when one exists; otherwise the scene loads directly with
        // no transition.
        if (SceneTransitionManager.Instance)
        {
            SceneTransitionManager.Instance.LoadScene(sceneName);
        }
        else
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
