/*
 * Shows or hides an exit menu and moves UI focus to a set object on every toggle.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ExitScreenPrompt : MonoBehaviour
{
    [SerializeField] GameObject firstSelected;
    [SerializeField] GameObject menu;

    public bool IsOpen => menu.activeSelf;

    /// <summary>
    /// Starts the menu closed if it was left active in the scene.
    /// </summary>
    private void Start() {
        if (IsOpen) {
            ToggleMenu();
        }
    }

    public void ToggleMenu() {
        if (IsOpen) {
            menu.SetActive(false);
        } else {
            menu.SetActive(true);
        }

        EventSystem.current.SetSelectedGameObject(firstSelected);
    }
}
