/// <summary>
/// The player's lane inputs, as PlayerDrummer reports them.
/// </summary>
public enum PlayerAction
{
    BottomLaneHit,
    TopLaneHit
}
