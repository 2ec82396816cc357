/*
 * Shows the song and artist names whenever the song-selected event asset is raised.
 */
using TMPro;
using UnityEngine;

public class SongNameDisplay : MonoBehaviour
{
    [Header("Components")]
    [SerializeField] private TextMeshProUGUI songNameTextBox;
    [SerializeField] private TextMeshProUGUI artistNameTextBox;

    [Header("Events - Listening")]
    [SerializeField] private SongEventSO songSelectedEventSO;
    private void OnEnable()
    {
        songSelectedEventSO.OnEventRaised += UpdateDisplay;
    }

    private void OnDisable()
    {
        songSelectedEventSO.OnEventRaised -= UpdateDisplay;
    }

    /// <summary>
    /// The difficulty argument is not used here.
    /// </summary>
    private void UpdateDisplay(SongSO song, SongDifficulty d)
    {
        songNameTextBox.text = song.name;
        artistNameTextBox.text = song.ArtistName;
    }
}
