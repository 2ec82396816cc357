/*
 * Updates the album art and song and artist labels whenever any SoundtrackButton is selected.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SoundtrackDisplay : MonoBehaviour
{
    public Image albumArtDisplay;
    public TextMeshProUGUI songNameText;
    public TextMeshProUGUI artistNameText;

    private void OnEnable()
    {
        SoundtrackButton.OnSongSelected += UpdateDisplay;
    }

    private void OnDisable()
    {
        SoundtrackButton.OnSongSelected -= UpdateDisplay;
    }

    public void UpdateDisplay(SongSO song)
    {
        // The sprite is set even when the song has no track art.
        albumArtDisplay.sprite = song.TrackArt;
        songNameText.text = song.name;
        artistNameText.text = song.ArtistName;
    }
}
