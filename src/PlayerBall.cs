using Core.Utils;

/// <summary>
/// The ball the player smashes down through the rings.
/// </summary>
public class PlayerBall : BaseBehaviour
{
}
