/*
 * Keeps one shared instance, destroying later duplicates, that fires the animator's Play trigger
 * and reports through AnimationPlaying whether the run is in progress until EndAnimation clears
 * the flag.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class ReadyGoUI : MonoBehaviour
{
    public static ReadyGoUI Instance;
    private Animator anim;

    public bool AnimationPlaying { get; private set; }

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        
        Instance = this;
        
        TryGetComponent(out anim);
    }

    public void PlayAnimation()
    {
        // Repeat calls do nothing until EndAnimation resets the flag.
        if (AnimationPlaying) return;

        AnimationPlaying = true;
        anim.SetTrigger("Play");
    }

    /// <summary>
    /// Triggered by the animation
    /// </summary>
    void EndAnimation()
    {
        AnimationPlaying = false;
    }
}
