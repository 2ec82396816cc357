/// <summary>
/// Takes the lane presses and releases that PlayerDrummer reads (1 bottom, 2 top).
/// </summary>
public interface IHitReceiver
{
    void OnHit(int lane);
    void OnRelease(int lane);
}
