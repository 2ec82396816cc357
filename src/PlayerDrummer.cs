/*
 * Reads the bottom and top lane actions each frame and reports presses and releases two ways:
 * directly to one IHitReceiver found at Start, as lane 1 or 2, and through the static
 * OnInputPressed and OnInputReleased actions as PlayerAction values.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Events;

public class PlayerDrummer : MonoBehaviour
{
    #region Variables

    [SerializeField] private InputReaderSO inputReaderSO;
    private IHitReceiver activeReceiver;
    
    public static UnityAction<PlayerAction> OnInputPressed;
    public static UnityAction<PlayerAction> OnInputReleased;

    #endregion
    
    
    private PlayerControls.GameplayControlsActions Controls => inputReaderSO.Controls;

    private void Start()
    {
        // Only the first receiver found among active objects at Start is used; with sort mode
        // None, which one comes first is not fixed when several exist.
        activeReceiver = FindObjectsByType<MonoBehaviour>(FindObjectsSortMode.None).OfType<IHitReceiver>().FirstOrDefault();
    }

    private void Update()
    {
        SendReceiverInfo();
        SendEventInfo();
    }

    private void SendReceiverInfo()
    {
        // Without a receiver only this method is skipped; SendEventInfo still fires its actions.
        if (activeReceiver == null) return;
        
        if(Controls.BottomLaneHit.WasPressedThisFrame())
            activeReceiver.OnHit(1);
        if(Controls.BottomLaneHit.WasReleasedThisFrame())
            activeReceiver.OnRelease(1);
        if(Controls.TopLaneHit.WasPressedThisFrame())
            activeReceiver.OnHit(2);
        if(Controls.TopLaneHit.WasReleasedThisFrame())
            activeReceiver.OnRelease(2);
    }
    
    private void SendEventInfo()
    {
        if(Controls.BottomLaneHit.WasPressedThisFrame())
            OnInputPressed?.Invoke(PlayerAction.BottomLaneHit);
        if(Controls.BottomLaneHit.WasReleasedThisFrame())
            OnInputReleased?.Invoke(PlayerAction.BottomLaneHit);
        if(Controls.TopLaneHit.WasPressedThisFrame())
            OnInputPressed?.Invoke(PlayerAction.TopLaneHit);
        if(Controls.TopLaneHit.WasReleasedThisFrame())
            OnInputReleased?.Invoke(PlayerAction.TopLaneHit);
    }
}
