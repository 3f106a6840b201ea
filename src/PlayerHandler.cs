using Core.Utils;
using LanneVik;

/// <summary>
/// Holds the authenticated player, once the server has given one.
/// </summary>
public class PlayerHandler : MonoSingleton<PlayerHandler>
{
    private Player m_player;

    public bool HasAuthPlayer()
    {
        return m_player != null;
    }

    public string GetPlayerID()
    {
        return m_player != null ? m_player.objectID : string.Empty;
    }
}
