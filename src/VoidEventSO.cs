/*
 * Raises a parameterless event for all subscribers; Activate in the Inspector's context menu fires
 * it by hand.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(fileName = "New Void Event", menuName = "Events/Void Event")]
public class VoidEventSO : ScriptableObject
{
    public event UnityAction OnEventRaised;

    [ContextMenu("Activate")]
    public void RaiseEvent()
    {
        OnEventRaised?.Invoke();
    }
}
