/*
 * Invokes the inspector-assigned onStart event once, when Unity calls Start.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnStartEvent : MonoBehaviour
{
    public UnityEvent onStart;

    void Start()
    {
        onStart?.Invoke();
    }
}
