/*
 * Plays the boss intro card. It fills in the boss image, name and tagline, triggers the animation,
 * and keeps pausing disabled until EndIntroSequence clears AnimationPlaying. InterludeManager's
 * Start waits on that flag before the first boss move.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class InterludeIntroUI : MonoBehaviour
{
    public static InterludeIntroUI Instance;
    public bool AnimationPlaying { get; private set; }

    [SerializeField] private Image bossImage;
    [SerializeField] private TextMeshProUGUI bossNameTextBox;
    [SerializeField] private TextMeshProUGUI bossTaglineTextBox;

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

    public void PlayIntroSequence(BossDataSO bossData)
    {
        // A repeated call during the intro is ignored, so the first boss's text stays in place.
        if (AnimationPlaying) return;

        PauseMenuManager.CanBePaused = false;

        AnimationPlaying = true;

        bossImage.sprite = bossData.BossSpriteInterludeIntro;
        bossNameTextBox.text = "[" + bossData.BossName + "]";
        bossTaglineTextBox.text = "[" + bossData.BossTagline + "]";

        anim.SetTrigger("Play");
    }

    // The scene transition allows pausing when its wipe ends, inside the intro; this keeps it blocked.
    private void LateUpdate()
    {
        if (AnimationPlaying) PauseMenuManager.CanBePaused = false;
    }

    /// <summary>
    /// Undoes the two settings made in PlayIntroSequence. Until it runs, LateUpdate keeps forcing
    /// CanBePaused off every frame.
    /// </summary>
    private void EndIntroSequence()
    {
        PauseMenuManager.CanBePaused = true;

        AnimationPlaying = false;
    }
}
