using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Channel asset announcing a chosen song together with its difficulty.
/// </summary>
[CreateAssetMenu(fileName = "New Song Event", menuName = "Events/Song Event")]
public class SongEventSO : ScriptableObject
{
    public event UnityAction<SongSO, SongDifficulty> OnEventRaised;

    /// <summary>
    /// The context menu takes only methods without parameters, so its Activate entry does not
    /// raise this event.
    /// </summary>
    [ContextMenu("Activate")]
    public void RaiseEvent(SongSO value, SongDifficulty difficulty)
    {
        OnEventRaised?.Invoke(value, difficulty);
    }
}
