// Stand-in for UnityEngine.InputSystem.InputBinding (Input System package): one binding of an
// action: a control path such as "<Keyboard>/f", or a composite ("2DVector") and its parts.
namespace UnityEngine.InputSystem
{
    public struct InputBinding
    {
        public string path { get; set; }
        // The part's name inside a composite ("Up", "Down", "Left", "Right").
        public string name { get; set; }
        public bool isComposite { get; set; }
        public bool isPartOfComposite { get; set; }
    }
}
