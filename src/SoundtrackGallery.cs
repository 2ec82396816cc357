/*
 * Builds a scrollable list of song buttons, one per library entry, and plays the chosen song
 * through two alternating audio sources, fading the old one out before fading the new one in. On
 * Start it spawns the buttons, links them into a wrapping up/down navigation loop, selects the
 * first, and pauses every other playing AudioSource in the scene, remembering those. Each frame
 * the content panel eases toward a position that keeps the selected button in view.
 * SoundtrackButton's static OnSongSelected event drives playback while the gallery is enabled;
 * disabling it stops both sources and resumes the paused ones.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SoundtrackGallery : MonoBehaviour
{
    [Header("Setup")]
    [SerializeField] private List<SongSO> songLibrary;
    [SerializeField] private GameObject soundtrackButtonPrefab;
    [SerializeField] private Transform contentParent;
    [SerializeField] private RectTransform scrollWindow;
    [SerializeField] private float scrollSpeed = 10f;

    [Header("Audio Timings")]
    [SerializeField] private AudioSource audioSourceA;
    [SerializeField] private AudioSource audioSourceB;
    [SerializeField] private float fadeOutDuration = 0.5f;
    [SerializeField] private float fadeInDuration = 0.5f;
    [SerializeField] private float maxVolume = 1f;

    /// <summary>
    /// The source that holds, or is about to hold, the current song; it is switched to the other
    /// source as soon as a fade starts, not when the fade finishes.
    /// </summary>
    private AudioSource activeSource;
    private Coroutine audioCoroutine;
    private List<Button> spawnedButtons;
    private RectTransform contentRT;
    
    private EventSystem eventSystem;
    private GameObject lastSelectedObject;
    private RectTransform lastSelectedRT;
    private List<AudioSource> mutedSources = new List<AudioSource>();

    /// <summary>
    /// The event is static, so the handler is removed in OnDisable to keep a disabled or destroyed
    /// gallery from reacting to selections.
    /// </summary>
    private void OnEnable() => SoundtrackButton.OnSongSelected += PlaySongWithFade;

    // Unloading by cancel skips the back button, so closing also resumes the paused audio here.
    private void OnDisable()
    {
        SoundtrackButton.OnSongSelected -= PlaySongWithFade;
        CloseGallery();
    }

    private void Start()
    {
        eventSystem = EventSystem.current;
        contentRT = contentParent.GetComponent<RectTransform>();
        
        activeSource = audioSourceA;
        // Both sources start silent; SequentialFade raises each new song from zero to maxVolume.
        audioSourceA.volume = 0;
        audioSourceB.volume = 0;
        
        spawnedButtons = new List<Button>();
        
        SpawnButtons();
        SetupLoopingNavigation();
        StopAndStoreOtherAudio();
    }

    private void Update()
    {
        CenterSelectedButton();
    }

    private void CenterSelectedButton()
    {
        GameObject currentSelected = EventSystem.current.currentSelectedGameObject;

        // Selections outside the spawned list leave the scroll position unchanged.
        if (currentSelected == null || currentSelected.transform.parent != contentParent)
		{ 
			return;
		}

        // The RectTransform lookup runs only when the selection changes.
        if (currentSelected != lastSelectedObject)
        {
            lastSelectedObject = currentSelected;
            lastSelectedRT = currentSelected.GetComponent<RectTransform>();
        }

        float buttonY = lastSelectedRT.anchoredPosition.y;
        float buttonHeight = lastSelectedRT.rect.height;
        float scrollWindowHeight = scrollWindow.rect.height;

        float scrollWindowTopY = -scrollWindowHeight / 2f;
        
        // With a 400-high window the top is -200; a 100-high button at y = -500 gives 500 - 50 -
        // 200 = 250.
        float desiredContentY = -buttonY - (buttonHeight / 2f) + scrollWindowTopY;

        float contentHeight = contentRT.rect.height;
        // When the content is shorter than the window this is 0, which locks the content in place.
        float maxScrollY = Mathf.Max(0f, contentHeight - scrollWindowHeight);

        desiredContentY = Mathf.Clamp(desiredContentY, 0f, maxScrollY);

        Vector2 desiredPosition = new Vector2(contentRT.anchoredPosition.x, desiredContentY);
        // Lerp by deltaTime * scrollSpeed moves a share of the remaining gap each frame, about a
        // sixth at 60 fps with speed 10, so scrolling slows as it nears the target.
        contentRT.anchoredPosition = Vector2.Lerp(contentRT.anchoredPosition, desiredPosition, Time.deltaTime * scrollSpeed);
    }

    private void SpawnButtons()
    {
        foreach (Transform child in contentParent)
        {
            // Destroy takes effect at the end of the frame, so the old children still exist while
            // the new buttons are added.
            Destroy(child.gameObject);
        }

        foreach (var song in songLibrary)
        {
            GameObject newButtonObj = Instantiate(soundtrackButtonPrefab, contentParent);
            newButtonObj.GetComponent<SoundtrackButton>().Initialize(song);
            // The list follows songLibrary order, which SetupLoopingNavigation uses for its up and
            // down indices.
            spawnedButtons.Add(newButtonObj.GetComponent<Button>());
        }
    }

    private void SetupLoopingNavigation()
    {
        // With zero or one button no links are set and nothing is selected.
        if (spawnedButtons.Count < 2) 
		{ 
			return; 
		}

        for (int i = 0; i < spawnedButtons.Count; i++)
        {
            Navigation nav = spawnedButtons[i].navigation;
            nav.mode = Navigation.Mode.Explicit;

            // The indices wrap: with three buttons, up from index 0 goes to 2 and down from index
            // 2 goes to 0.
            int upIndex = (i == 0) ? spawnedButtons.Count - 1 : i - 1;
            int downIndex = (i == spawnedButtons.Count - 1) ? 0 : i + 1;

            nav.selectOnUp = spawnedButtons[upIndex];
            nav.selectOnDown = spawnedButtons[downIndex];

            spawnedButtons[i].navigation = nav;
        }

        // Selecting the first button gives CenterSelectedButton a target from the first frame.
        spawnedButtons[0].Select();
    }

    /// <summary>
    /// Follows the up link of the current selection; it does nothing when nothing is selected, the
    /// selection has no Selectable, or no up link is set.
    /// </summary>
    public void SelectUp()
    {
        GameObject current = eventSystem.currentSelectedGameObject;
        if (current == null) 
		{ 
			return; 
		}

        Selectable currentSelectable = current.GetComponent<Selectable>();
        
        if(currentSelectable != null)
        {
            if (currentSelectable.navigation.selectOnUp != null)
            {
                currentSelectable.navigation.selectOnUp.Select();
            }
        }
    }

    /// <summary>
    /// Mirrors SelectUp using the down link.
    /// </summary>
    public void SelectDown()
    {
        GameObject current = eventSystem.currentSelectedGameObject;
        if (current == null) 
		{ 
			return;
		}

        Selectable currentSelectable = current.GetComponent<Selectable>();
        
        if(currentSelectable != null)	
         {
            if (currentSelectable.navigation.selectOnDown != null)
            {
                currentSelectable.navigation.selectOnDown.Select();
            }
        }
    }

    private void PlaySongWithFade(SongSO song)
    {
        // Songs with no clip are ignored, and so is the song already on the active source, which
        // keeps a repeated selection from restarting it.
        if (song.AudioClip == null || activeSource.clip == song.AudioClip) 
		{ 
			return; 
		}

        AudioSource nextActiveSource = (activeSource == audioSourceA) ? audioSourceB : audioSourceA;

        if (audioCoroutine != null) 
		{ 
			// Stopping the running fade leaves both sources at whatever volume they had reached,
			// and the new fade starts from there.
			StopCoroutine(audioCoroutine); 
		}
        
        audioCoroutine = StartCoroutine(SequentialFade(activeSource, nextActiveSource, song.AudioClip));
        // Because the switch happens at once, a selection made during a fade treats the incoming
        // source as the one to fade out.
        activeSource = nextActiveSource;
    }

    private IEnumerator SequentialFade(AudioSource fadeOutSource, AudioSource fadeInSource, AudioClip newClip)
    {
        float timer = 0f;

        // A source that is not playing, as on the first selection, is not faded, so the new song
        // starts at once.
        if (fadeOutSource.isPlaying)
        {
            float startVolume = fadeOutSource.volume;
            while (timer < fadeOutDuration)
            {
                timer += Time.deltaTime;
                // On the last pass timer / fadeOutDuration exceeds 1, and Lerp clamps it, so the
                // volume ends at exactly 0.
                fadeOutSource.volume = Mathf.Lerp(startVolume, 0f, timer / fadeOutDuration);
                yield return null;
            }
            fadeOutSource.Stop();
        }

        fadeInSource.clip = newClip;
        fadeInSource.Play();

        timer = 0f; 
        while (timer < fadeInDuration)
        {
            timer += Time.deltaTime;
            // Lerp clamps t above 1 here as well, so the volume never overshoots maxVolume.
            fadeInSource.volume = Mathf.Lerp(0f, maxVolume, timer / fadeInDuration);
            yield return null;
        }

        // Also covers a fadeInDuration of zero or less, where the loop is skipped and the song
        // jumps straight to full volume.
        fadeInSource.volume = maxVolume;
    }

    private void StopAndStoreOtherAudio()
    {
		mutedSources.Clear();
        // The default search leaves out sources on inactive objects.
        AudioSource[] allActiveSources = FindObjectsByType<AudioSource>(FindObjectsSortMode.None);
        
        foreach (AudioSource source in allActiveSources)
        {
            // The gallery's own two sources are excluded, and sources that were already stopped
            // are not recorded, so closing never starts them.
            if (source != audioSourceA && source != audioSourceB && source.isPlaying)
            {
                source.Pause();
                mutedSources.Add(source);
            }
        }
    }

    /// <summary>
    /// Called by OnDisable and open to outside callers.
    /// </summary>
    public void CloseGallery()
    {
        if (audioCoroutine != null) 
		{ 
			StopCoroutine(audioCoroutine); 
		}
        
        // Both sources stop, as the other one may still be fading out.
        if (activeSource != null) 
        { 
            // This branch is reached only after Start has set activeSource; a gallery disabled
            // before Start skips it.
            audioSourceA.Stop(); 
            audioSourceB.Stop(); 
            activeSource.volume = 0f; 
        }

        // mutedSources is empty if Start never ran, so nothing is resumed in that case.
        foreach (AudioSource source in mutedSources)
        {
            // Sources destroyed while the gallery was open are skipped; their volume was never
            // changed here.
            if (source != null) 
            { 
                source.UnPause(); 
            }
        }
    }
}
