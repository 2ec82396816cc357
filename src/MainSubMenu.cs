/*
 * Manages one additively loaded menu scene. It keeps a stack of previously selected UI objects for
 * back navigation, and it swaps itself for another menu scene after playing a close animation.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;
using UnityEngine.SceneManagement;

public class MainSubMenu : MonoBehaviour
{
    [SerializeField] string sceneName;
    [SerializeField] bool isNestedSubmenu;

    /// <summary>
    /// Invoked after cancel pops a stored selection.
    /// </summary>
    public UnityEvent OnLocalBack;
    /// <summary>
    /// Invoked instead of OnRequestClose when this is a nested submenu.
    /// </summary>
    public UnityEvent OnNestedFinalBack;

    private InputSystemUIInputModule inputSystemUIInputModule;

    /// <summary>
    /// Static, so it is shared across every submenu instance.
    /// </summary>
    public static UnityAction OnRequestClose;
    private Stack<GameObject> selectionStack = new Stack<GameObject>();
    private Animator anim;
    private bool isAnimating = false;

    void Awake() {
        TryGetComponent(out anim);

        inputSystemUIInputModule = FindAnyObjectByType<InputSystemUIInputModule>();
    }

    /// <summary>
    /// Depends on Awake having found the input module.
    /// </summary>
    void OnEnable()
    {
        inputSystemUIInputModule.cancel.action.performed += HandleCancel;
    }

    void OnDisable()
    {
        inputSystemUIInputModule.cancel.action.performed -= HandleCancel;
    }

    private void Start()
    {
        selectionStack = new Stack<GameObject>();
    }

    public void AddToSubmenuStack()
    {
        selectionStack.Push(EventSystem.current.currentSelectedGameObject);
    }

    public void ResetSubmenuStack()
    {
        selectionStack.Clear();
    }

    /// <summary>
    /// Each cancel press restores the most recently pushed selection. Once the stack is empty,
    /// cancel behaves like the close button.
    /// </summary>
    private void HandleCancel(InputAction.CallbackContext _)
    {
        if (selectionStack.Count > 0)
        {
            GameObject last = selectionStack.Pop();
            EventSystem.current.SetSelectedGameObject(last);
            OnLocalBack?.Invoke();
        }
        else
        {
            CloseButtonHit();
        }
    }

    public void CloseButtonHit()
    {
        if (!isNestedSubmenu)
        {
            OnRequestClose?.Invoke();
        }
        else
        {
            OnNestedFinalBack?.Invoke();
        }
    }

    public void LoadAnotherSubMenu(string nextSceneName) {
        StartCoroutine(LoadAndUnload(nextSceneName));
    }

    private void LoadAnimationDone() => isAnimating = false;

    /// <summary>
    /// Waits until LoadAnimationDone clears isAnimating, then loads the next scene additively and
    /// makes it active before unloading this menu's own scene, named by sceneName.
    /// </summary>
    private IEnumerator LoadAndUnload(string nextSceneName) {
        isAnimating = true;
        anim.SetTrigger("CloseNormal");
        
        while (isAnimating) {
            yield return null; 
        }

        var loadOp = SceneManager.LoadSceneAsync(nextSceneName, LoadSceneMode.Additive);
        while (!loadOp.isDone) {
            yield return null;
        }

        SceneManager.SetActiveScene(SceneManager.GetSceneByName(nextSceneName));

        yield return SceneManager.UnloadSceneAsync(sceneName);
    }
}
