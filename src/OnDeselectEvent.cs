/*
 * Forwards the event system's deselect callback on this object to a configurable UnityEvent.
 */
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine;

public class OnDeselectEvent : MonoBehaviour, IDeselectHandler
{
    public UnityEvent OnObjectDeselect;

    public void OnDeselect(BaseEventData eventData)
    {
        // Does nothing when the event field is null.
        OnObjectDeselect?.Invoke();
    }
}
