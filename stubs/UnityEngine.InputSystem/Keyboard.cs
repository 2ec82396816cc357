// Stand-in for UnityEngine.InputSystem.Keyboard (Input System package): the one keyboard, always
// connected; its keys are pressed through the stand-in's hooks (StubEngine.KeyDown/KeyUp/Press).
namespace UnityEngine.InputSystem
{
    public class Keyboard : InputDevice
    {
        public static Keyboard current { get; internal set; } = new Keyboard();

        internal Keyboard() : base("Keyboard", "Keyboard")
        {
            for (char c = 'a'; c <= 'z'; c++) StubAddButton(c.ToString());
            for (char c = '0'; c <= '9'; c++) StubAddButton(c.ToString());
            foreach (var key in new[] { "space", "enter", "escape", "tab", "backspace", "upArrow", "downArrow",
                                        "leftArrow", "rightArrow", "leftShift", "rightShift" })
                StubAddButton(key);
        }
    }
}
