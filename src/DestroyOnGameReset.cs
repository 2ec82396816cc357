/*
 * Destroys its own game object when the assigned void event is raised, listening only while the
 * component is enabled.
 */
using UnityEngine;

public class DestroyOnGameReset : MonoBehaviour
{
    [SerializeField] private VoidEventSO gameResetEventSO;

    private void OnEnable()
    {
        gameResetEventSO.OnEventRaised += OnGameReset;
    }

    private void OnDisable()
    {
        gameResetEventSO.OnEventRaised -= OnGameReset;
    }

    private void OnGameReset()
    {
        Destroy(gameObject);
    }
}
