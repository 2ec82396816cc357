/*
 * Pauses and resumes the game from an Input System action by freezing Time.timeScale and all audio
 * and showing the pause panel. The instance flag isPaused decides whether a press pauses or
 * resumes. The static IsPaused is read by other classes, such as the player animator, to ignore
 * input while paused. Exiting to the menu undoes the global pause state, raises the reset event
 * and loads the menu scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// Handles pause menu
/// </summary>
public class PauseMenuManager : MonoBehaviour
{
    [SerializeField] private InputActionReference pauseAction;

    [SerializeField] private GameObject pauseMenuPanel;

    [SerializeField] private GameObject firstSelectedButton;

    [SerializeField] private AudioSource pauseSound;

    [SerializeField] private VoidEventSO gameResetEvent;

    private bool isPaused;

    /// <summary>
    /// Defaults to false, so the pause key does nothing until another class sets this; resuming
    /// does not check it.
    /// </summary>
    public static bool CanBePaused;
    public static bool IsPaused { get; set; }

    private void OnEnable()
    {
        // enable the action when this component is enabled
        pauseAction.action.Enable();
    }

    private void OnDisable()
    {
        // disable the action when this component is disabled
        pauseAction.action.Disable();
    }

    private void Start()
    {

        if (pauseMenuPanel != null)
        {
            pauseMenuPanel.SetActive(false);
        }
    }

    private void Update()
    {
        if (pauseAction.action.WasPressedThisFrame())
        {
            if (isPaused)
            {
                ResumeGame();
            }
            else if (CanBePaused)
            {
                PauseGame();
            }
        }
    }

    public void PauseGame()
    {
        isPaused = true;
        IsPaused = true;
        // timeScale 0 freezes deltaTime-based movement and coroutine fades, and
        // AudioListener.pause halts all audio sources.
        Time.timeScale = 0f;
        AudioListener.pause = true;
        if (pauseSound != null)
        {
            pauseSound.Pause();
        }
        pauseMenuPanel.SetActive(true);


        // Gives controller and keyboard navigation a starting button in the panel.
        EventSystem.current.SetSelectedGameObject(firstSelectedButton);
    }

    public void ResumeGame()
    {
        isPaused = false;
        IsPaused = false;
        Time.timeScale = 1f;

        pauseMenuPanel.SetActive(false);

        AudioListener.pause = false;
        if (pauseSound != null)
        {
            pauseSound.UnPause();
        }
    }

    public void ExitToMenuButoon(int MenuIndex)
    {
        if (pauseSound != null)
        {
            pauseSound.UnPause();
        }
        // timeScale and AudioListener.pause are global and would carry into the menu scene, so
        // they are restored before loading.
        Time.timeScale = 1f;
        AudioListener.pause = false;
        IsPaused = false;

        // Reset listeners run before the scene changes.
        gameResetEvent.RaiseEvent();

        if (SceneTransitionManager.Instance)
        {
            SceneTransitionManager.Instance.LoadScene(MenuIndex);
        }
        else
        {
            SceneManager.LoadScene(MenuIndex);
        }
    }
}
