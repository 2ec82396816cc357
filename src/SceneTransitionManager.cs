/*
 * Keeps one SceneTransitionManager alive across scenes and wraps each scene load in a shader wipe.
 * It drives the material's _Progress from -1 to 0 to cover the screen, loads the scene
 * asynchronously, then goes from 0 to 1 to reveal it. Pausing is turned off for the whole
 * transition.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class SceneTransitionManager : MonoBehaviour
{
    public static SceneTransitionManager Instance;
    /// <summary>
    /// Length in seconds of each half of the wipe.
    /// </summary>
    [SerializeField] private float duration = 0.25f;

    private Material matInstance;
    private Coroutine transition;
    private readonly int progressProperty = Shader.PropertyToID("_Progress");

    private void Awake()
    {
        // A later copy destroys itself, so the first instance stays the single Instance.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        var img = GetComponentInChildren<UnityEngine.UI.Image>();
        // A copy of the image material is made, so setting _Progress does not change the shared
        // material asset.
        matInstance = new Material(img.material);
        img.material = matInstance;
    }

    // A call while a transition is still running is ignored, so the scene loads once.
    public void LoadScene(string sceneName)
    {
        if (transition == null) transition = StartCoroutine(TransitionRoutine(sceneName));
    }

    public void LoadScene(int sceneNum)
    {
        if (transition == null) transition = StartCoroutine(TransitionRoutine(sceneNum));
    }

    private IEnumerator TransitionRoutine(string sceneName)
    {
        float timer = 0;
        PauseMenuManager.CanBePaused = false;
        while (timer < duration)
        {
            timer += Time.deltaTime;
            // With duration 0.25, after 0.125 s the progress is Lerp(-1, 0, 0.5) = -0.5.
            float val = Mathf.Lerp(-1f, 0f, timer / duration);
            matInstance.SetFloat(progressProperty, val);
            yield return null;
        }
        // The loop can stop just short of the end, so the exact end value is set here.
        matInstance.SetFloat(progressProperty, 0f);

        AsyncOperation op = SceneManager.LoadSceneAsync(sceneName);
        while (!op.isDone)
        {
            yield return null;
        }

        timer = 0;
        while (timer < duration)
        {
            timer += Time.deltaTime;
            float val = Mathf.Lerp(0f, 1f, timer / duration);
            matInstance.SetFloat(progressProperty, val);
            yield return null;
        }
        matInstance.SetFloat(progressProperty, 1f);
        PauseMenuManager.CanBePaused = true;
        // Clearing the handle lets the next LoadScene call start a new transition.
        transition = null;
    }

    /// <summary>
    /// Same steps as the string overload, but it loads by build index.
    /// </summary>
    private IEnumerator TransitionRoutine(int sceneNum)
    {
        float timer = 0;
        PauseMenuManager.CanBePaused = false;
        while (timer < duration)
        {
            timer += Time.deltaTime;
            float val = Mathf.Lerp(-1f, 0f, timer / duration);
            matInstance.SetFloat(progressProperty, val);
            yield return null;
        }
        matInstance.SetFloat(progressProperty, 0f);

        AsyncOperation op = SceneManager.LoadSceneAsync(sceneNum);
        while (!op.isDone)
        {
            yield return null;
        }

        timer = 0;
        while (timer < duration)
        {
            timer += Time.deltaTime;
            float val = Mathf.Lerp(0f, 1f, timer / duration);
            matInstance.SetFloat(progressProperty, val);
            yield return null;
        }
        matInstance.SetFloat(progressProperty, 1f);
        PauseMenuManager.CanBePaused = true;
        transition = null;
    }
}
