/*
 * Plays a rush-mode background effect on a UI Image by animating two shader properties. One
 * property drives a wipe and the other drives overall alpha. The rush start event triggers the
 * wipe-in and the rush end event triggers the fade-out. Each trigger stops running coroutines
 * first, so the two effects never animate the material at once. Both animations write to a
 * per-object material copy created in Awake.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class RushBGManager : MonoBehaviour
{
    [Header("Settings")]
    [SerializeField] private float wipeSpeed = 1f;
    [SerializeField] private float fadeSpeed = 1f;
    
    [Header("Events - Listening")]
    [SerializeField] private VoidEventSO rushStartEventSO;
    [SerializeField] private VoidEventSO rushEndEventSO;

    // Cached Shader Property IDs
    private readonly int WipeProperty = Shader.PropertyToID("_WipeProgress");
    private readonly int AlphaProperty = Shader.PropertyToID("_GlobalAlpha");

    /// <summary>
    /// Created with new Material in Awake, so OnDestroy must destroy it explicitly.
    /// </summary>
    private Material matInstance;

    void Awake()
    {
        var image = GetComponent<Image>();
        // Create a unique material instance so we don't overwrite the shared asset
        matInstance = new Material(image.material);
        image.material = matInstance;
    }

    void OnEnable()
    {
        rushStartEventSO.OnEventRaised += TriggerWipeIn;
        rushEndEventSO.OnEventRaised += TriggerFadeOut;
    }
    
    void OnDisable()
    {
        rushStartEventSO.OnEventRaised -= TriggerWipeIn;
        rushEndEventSO.OnEventRaised -= TriggerFadeOut;
    }

    /// <summary>
    /// Starts with the wipe at zero so the background is hidden until rush begins.
    /// </summary>
    private void Start()
    {
        matInstance.SetFloat(WipeProperty, 0);
    }

    [ContextMenu("Trigger Wipe In")]
    public void TriggerWipeIn()
    {
        // Stops a fade still in progress so it cannot keep writing alpha over the new wipe.
        StopAllCoroutines();
        StartCoroutine(WipeInRoutine());
    }

    [ContextMenu("Trigger Fade Out")]
    public void TriggerFadeOut()
    {
        StopAllCoroutines();
        StartCoroutine(FadeOutRoutine());
    }

    private IEnumerator WipeInRoutine()
    {
        float wipe = 0;
        matInstance.SetFloat(WipeProperty, 0);
        matInstance.SetFloat(AlphaProperty, 1);

        // wipeSpeed is the duration in seconds. With wipeSpeed 2, each frame adds deltaTime/2, so
        // the wipe reaches 1 after about two seconds.
        while (wipe < 1f)
        {
            wipe += Time.deltaTime / wipeSpeed;
            matInstance.SetFloat(WipeProperty, Mathf.Clamp01(wipe));
            yield return null;
        }
    }

    private IEnumerator FadeOutRoutine()
    {
        float alpha = 1;
        // Starts from full alpha regardless of where any interrupted wipe had reached.
        matInstance.SetFloat(AlphaProperty, alpha);

        while (alpha > 0f)
        {
            alpha -= Time.deltaTime / fadeSpeed;
            matInstance.SetFloat(AlphaProperty, Mathf.Clamp01(alpha));
            yield return null;
        }
        
        // Resets the wipe once it is invisible, so the next wipe-in starts from empty.
        matInstance.SetFloat(WipeProperty, 0);
    }

    void OnDestroy()
    {
        if (matInstance != null) Destroy(matInstance);
    }
}
