/*
 * Opens sub-menus as additive scenes after an Open animation and unloads them after a Close
 * animation. LoadSubMenu stores the scene name and the selected UI object and triggers Open, and
 * OpenAnimationDone then loads the scene. MainSubMenu.OnRequestClose triggers Close, and
 * CloseAnimationDone unloads the scene and restores the selection.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

/// <summary>
/// Currently only triggered from MainMenu Scene
/// </summary>
public class MainMenu : MonoBehaviour
{
    private Animator anim;

    private string currentSceneName;
    private GameObject previousSelected;

    private void Awake()
    {
        TryGetComponent<Animator>(out anim);
    }

    private void OnEnable()
    {
        MainSubMenu.OnRequestClose += StartCloseSequence;
    }

    private void OnDisable()
    {
        MainSubMenu.OnRequestClose -= StartCloseSequence;
    }

    public void LoadSubMenu(string sceneName)
    {
        // Saved so the selection returns to the button that opened the sub-menu when it closes.
        previousSelected = EventSystem.current.currentSelectedGameObject;

        currentSceneName = sceneName;
        anim.SetTrigger("Open");
    }

    private void OpenAnimationDone()
    {
        SceneManager.LoadSceneAsync(currentSceneName, LoadSceneMode.Additive);
    }

    private void StartCloseSequence()
    {
        EventSystem.current.SetSelectedGameObject(null);
        anim.SetTrigger("Close");
    }

    private void CloseAnimationDone()
    {
        // Returns early when no sub-menu is open; clearing the name below makes a repeated close
        // do nothing.
        if (string.IsNullOrEmpty(currentSceneName)) return;

        SceneManager.UnloadSceneAsync(currentSceneName);
        currentSceneName = null;
        EventSystem.current.SetSelectedGameObject(previousSelected);
    }
}
