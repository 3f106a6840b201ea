/// <summary>
/// The asset of a ball skin: the ball prefab the game spawns for it.
/// </summary>
public class BallThemeAccessor : InventoryItemAccessor
{
    public PlayerBall m_ball;
}
