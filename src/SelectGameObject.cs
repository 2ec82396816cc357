/*
 * Caches the EventSystem that is current at Awake and sets its selected object on request.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectGameObject : MonoBehaviour
{
    private EventSystem eventSystem;

    private void Awake()
    {
        eventSystem = EventSystem.current;
    }

    public void Select(GameObject go)
    {
        eventSystem.SetSelectedGameObject(go);
    }
}
