/*
 * Builds an input action asset in code with one map of four button actions, each bound to a key
 * and a gamepad button. It then looks the actions up once and keeps them in read-only fields.
 * Callers enable or disable the whole asset, or take a GameplayControlsActions view to read the
 * actions or toggle only that map. Every view refers back to this object, so all views share the
 * same actions and enabled state.
 */
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions in the shape of the Input System's generated C# wrapper: one map,
/// GameplayControls, with the two lane hits, the rush activation and pause, each bound to a key
/// and a gamepad button.
/// </summary>
public class PlayerControls
{
    public InputActionAsset asset { get; }

    public PlayerControls()
    {
        // The asset is made at runtime, so each PlayerControls has its own actions, apart from
        // those of any other instance.
        asset = ScriptableObject.CreateInstance<InputActionAsset>();
        asset.name = "PlayerControls";

        var map = asset.AddActionMap("GameplayControls");
        // AddAction takes the keyboard path as the first binding, and AddBinding adds the gamepad
        // one, so either device triggers the action.
        map.AddAction("BottomLaneHit", InputActionType.Button, "<Keyboard>/f").AddBinding("<Gamepad>/buttonWest");
        map.AddAction("TopLaneHit", InputActionType.Button, "<Keyboard>/j").AddBinding("<Gamepad>/buttonNorth");
        map.AddAction("ActivateRush", InputActionType.Button, "<Keyboard>/space").AddBinding("<Gamepad>/buttonSouth");
        map.AddAction("Pause", InputActionType.Button, "<Keyboard>/escape").AddBinding("<Gamepad>/start");

        // These lookups throw if a name differs from one added above, so a mismatch fails here in
        // the constructor rather than later.
        m_GameplayControls = asset.FindActionMap("GameplayControls", throwIfNotFound: true);
        m_GameplayControls_BottomLaneHit = m_GameplayControls.FindAction("BottomLaneHit", throwIfNotFound: true);
        m_GameplayControls_TopLaneHit = m_GameplayControls.FindAction("TopLaneHit", throwIfNotFound: true);
        m_GameplayControls_ActivateRush = m_GameplayControls.FindAction("ActivateRush", throwIfNotFound: true);
        m_GameplayControls_Pause = m_GameplayControls.FindAction("Pause", throwIfNotFound: true);
    }

    public void Enable()
    {
        // Actions start disabled; enabling the asset turns on every map in it.
        asset.Enable();
    }

    public void Disable()
    {
        asset.Disable();
    }

    // GameplayControls
    private readonly InputActionMap m_GameplayControls;
    private readonly InputAction m_GameplayControls_BottomLaneHit;
    private readonly InputAction m_GameplayControls_TopLaneHit;
    private readonly InputAction m_GameplayControls_ActivateRush;
    private readonly InputAction m_GameplayControls_Pause;

    public struct GameplayControlsActions
    {
        private PlayerControls m_Wrapper;

        public GameplayControlsActions(PlayerControls wrapper) { m_Wrapper = wrapper; }

        public InputAction BottomLaneHit => m_Wrapper.m_GameplayControls_BottomLaneHit;
        public InputAction TopLaneHit => m_Wrapper.m_GameplayControls_TopLaneHit;
        public InputAction ActivateRush => m_Wrapper.m_GameplayControls_ActivateRush;
        public InputAction Pause => m_Wrapper.m_GameplayControls_Pause;

        public InputActionMap Get() { return m_Wrapper.m_GameplayControls; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
    }

    /// <summary>
    /// A new struct is made on each read, but it only wraps this object, so nothing is copied.
    /// </summary>
    public GameplayControlsActions GameplayControls => new GameplayControlsActions(this);
}
