/*
 * Keeps the first instance in the static Instance field and plays its Animator's Play trigger on
 * request; AnimationPlaying blocks repeat requests until EndAnimation clears it.
 */
using UnityEngine;

public class LevelDisplaySequenceUI : MonoBehaviour
{
    #region Variables

    public static LevelDisplaySequenceUI Instance;
    private Animator anim;

    #endregion

    #region Getters
    
    public bool AnimationPlaying { get; private set; }
    
    #endregion


    private void Awake()
    {
        if (Instance != null)
        {
            // A later copy destroys its whole GameObject, so only the first instance stays.
            Destroy(gameObject);
            return;
        }

        Instance = this;
        TryGetComponent<Animator>(out anim);
    }

    public void PlayAnimation()
    {
        if (AnimationPlaying) return;

        AnimationPlaying = true;
        anim.SetTrigger("Play");
    }

    private void EndAnimation()
    {
        AnimationPlaying = false;
    }
}
