/*
 * Crossfades music between two AudioSources whenever a song button is selected. activeSource is
 * the one playing. FadeMusic loads the new clip on the other source, fades it in while fading the
 * active one out over fadeDuration, then stops the old source and swaps the roles. hasSwapped is
 * false while a fade is running.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class SongController : MonoBehaviour
{
    [SerializeField] private SongSO currSong;

    private bool isPlaying;
    [SerializeField] private AudioSource source0;
    [SerializeField] private AudioSource source1;
    private AudioSource activeSource;
    [SerializeField] private float fadeDuration = 2f;
    private bool hasSwapped = true;

    private void Awake()
    {
        activeSource = source0;
    }

    private void OnEnable()
    {
        SongSelectButton.OnButtonSelect += PlayNewSong;
    }

    private void OnDisable()
    {
        SongSelectButton.OnButtonSelect -= PlayNewSong;
    }

    public void PlayNewSong(SongSO song)
    {
        if (!hasSwapped)
        {
            // Selecting during a fade stops it and makes the half-faded-in source active, so it
            // fades out from its current volume and the other source takes the new clip.
            StopAllCoroutines();
            if(activeSource == source0) 
                activeSource = source1;
            else
                activeSource = source0;
        }
        StartCoroutine(FadeMusic(song));
    }

    private IEnumerator FadeMusic(SongSO song)
    {
        hasSwapped = false;
        // Starting the fade-out from the current volume avoids a jump when a fade is interrupted.
        float startVol = activeSource ? activeSource.volume : 1f;

        AudioSource nextSource;
        if (activeSource == source0)
            nextSource = source1;
        else
            nextSource = source0;

        nextSource.clip = song.AudioClip;
        nextSource.Play();
        nextSource.volume = 0;

        float time = 0;
        while (time < fadeDuration)
        {
            time += Time.deltaTime;
            // With fadeDuration 2 and time 0.5 the new source is at 0.25 and the old at 0.75 of
            // its start; Lerp clamps when time overshoots.
            nextSource.volume = Mathf.Lerp(0, 1, time / fadeDuration);
            activeSource.volume = Mathf.Lerp(startVol, 0, time / fadeDuration);
            yield return null;
        }

        activeSource.Stop();
        activeSource = nextSource;
        hasSwapped = true;
    }
}
