/*
 * Forwards scene loads to SceneTransitionManager when one exists, and falls back to a direct
 * synchronous SceneManager load otherwise.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTransitioner : MonoBehaviour
{
    public void LoadScene(int numberIndex)
    {
        if (SceneTransitionManager.Instance)
        {
            SceneTransitionManager.Instance.LoadScene(numberIndex);
        }
        else
        {
            SceneManager.LoadScene(numberIndex);
        }
    }
    public void LoadScene(string sceneName)
    {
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
