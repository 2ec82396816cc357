/*
 * Keeps a static reference to the first instance, builds a PlayerControls set and PlayerInput
 * lookup on Awake, and enables the controls only while this component is enabled.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class InputManager : MonoBehaviour
{
    public static InputManager instance;
    
    [HideInInspector]
    public PlayerControls controls;
    [HideInInspector]
    public PlayerInput playerInput;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        controls = new PlayerControls();
        playerInput = GetComponent<PlayerInput>();
    }

    private void OnEnable()
    {
        controls.Enable();
    }

    private void OnDisable()
    {
        controls.Disable();
    }
}
