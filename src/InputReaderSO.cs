/*
 * Creates a PlayerControls instance when the asset is enabled and exposes its already enabled
 * GameplayControls map as Controls, so every script using this asset reads the same actions;
 * OnDisable disables the map.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Input Reader", menuName = "Input Reader")]
public class InputReaderSO : ScriptableObject
{
    #region Variables

    private PlayerControls _playerControls;
    
    #endregion
    
    #region Getters/Setters
    
    public PlayerControls.GameplayControlsActions Controls { get; private set; }
    
    #endregion
    
    
    private void OnEnable()
    {
        _playerControls = new PlayerControls();
        Controls = _playerControls.GameplayControls;
        Controls.Enable();
    }
    
    private void OnDisable()
    {
        Controls.Disable();
    }
}
