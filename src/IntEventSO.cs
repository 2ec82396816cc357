using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Channel asset that passes an int to every subscriber of this shared asset.
/// </summary>
[CreateAssetMenu(fileName = "New Int Event", menuName = "Events/Int Event")]
public class IntEventSO : ScriptableObject
{
    public event UnityAction<int> OnEventRaised;

    /// <summary>
    /// The context menu takes only methods without parameters, so its Activate entry does not
    /// raise this event.
    /// </summary>
    [ContextMenu("Activate")]
    public void RaiseEvent(int value)
    {
        OnEventRaised?.Invoke(value);
    }
}
