/*
 * Broadcasts its song through a static event when the UI selects the button, whether by mouse or
 * by navigation.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class SoundtrackButton : MonoBehaviour, ISelectHandler
{
    private SongSO songData;
    public static UnityAction<SongSO> OnSongSelected;

    /// <summary>
    /// Sets the song data and writes the song name into the first TextMeshProUGUI found on it or
    /// its children.
    /// </summary>
    public void Initialize(SongSO data)
    {
        songData = data;
        GetComponentInChildren<TextMeshProUGUI>().text = data.name;
    }

    public void OnSelect(BaseEventData eventData)
    {
        OnSongSelected?.Invoke(songData);
    }
}
