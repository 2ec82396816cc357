/*
 * Singleton that plays one Win or Lose animation at a time. The AnimationPlaying flag makes both
 * Play methods return early until EndAnimation clears it.
 */
using UnityEngine;
using UnityEngine.Events;

public class InterludeResultsUI : MonoBehaviour
{
    public static InterludeResultsUI Instance;

    public bool AnimationPlaying { get; private set; }

    private Animator anim;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;

        TryGetComponent<Animator>(out anim);
    }

    public void PlayWinAnimation()
    {
        if (AnimationPlaying) return;

        AnimationPlaying = true;
        anim.SetTrigger("Win");
    }

    public void PlayLoseAnimation()
    {
        if (AnimationPlaying) return;

        AnimationPlaying = true;
        anim.SetTrigger("Lose");
    }

    /// <summary>
    /// Until this runs, every further Win or Lose request is ignored.
    /// </summary>
    private void EndAnimation()
    {
        AnimationPlaying = false;
    }
}
