// Stand-in for UnityEngine.EventSystems.AxisEventData and MoveDirection (Unity UI package): the data of a navigation move.
namespace UnityEngine.EventSystems
{
    public enum MoveDirection
    {
        Left,
        Up,
        Right,
        Down,
        None
    }

    public class AxisEventData : BaseEventData
    {
        public MoveDirection moveDir { get; set; }

        public AxisEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }
}
