using UnityEngine;

/// <summary>
/// Plays one sound effect, either left behind at this object's position or through its own
/// AudioSource.
/// </summary>
public class SFXPlayer : MonoBehaviour
{
    [SerializeField] private AudioClip clip;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private float volume = 1f;

    [Header("Pitch Variation")]
    [SerializeField] private float minPitch = 0.9f;
    [SerializeField] private float maxPitch = 1.1f;

    /// <summary>
    /// The sound keeps playing even when this object is pooled or destroyed right after.
    /// </summary>
    public void PlayClipAtPoint()
    {
        AudioSource.PlayClipAtPoint(clip, transform.position, volume);
    }

    /// <summary>
    /// A one-shot overlaps sounds still playing on the source; otherwise the source restarts.
    /// </summary>
    public void Play(bool randomizePitch, bool oneShot)
    {
        audioSource.pitch = randomizePitch ? Random.Range(minPitch, maxPitch) : 1f;

        if (oneShot)
        {
            audioSource.PlayOneShot(clip, volume);
        }
        else
        {
            audioSource.clip = clip;
            audioSource.volume = volume;
            audioSource.Play();
        }
    }
}
