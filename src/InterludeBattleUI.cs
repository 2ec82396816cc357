/*
 * Plays the boss-attack or player-attack banner through an Animator and exposes AnimationPlaying,
 * which InterludeManager polls before starting a boss move or a counter phase.
 */
using UnityEngine;
using TMPro;

public class InterludeBattleUI : MonoBehaviour
{
    public static InterludeBattleUI Instance;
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

    public void PlayBossAttackAnimation()
    {
        // A request made while a banner is still running is dropped, not queued.
        if (AnimationPlaying) return;

        AnimationPlaying = true;
        anim.SetTrigger("Boss");
    }

    public void PlayPlayerAttackAnimation()
    {
        if (AnimationPlaying) return;

        AnimationPlaying = true;
        anim.SetTrigger("Player");
    }

    /// <summary>
    /// Clearing the flag ends InterludeManager's wait loops and lets the next Play call through.
    /// </summary>
    private void EndAnimation()
    {
        AnimationPlaying = false;
    }
}
