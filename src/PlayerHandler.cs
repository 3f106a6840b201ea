using Core.Utils;
using LanneVik;

/// <summary>
/// Holds the authenticated player: the one saved by an earlier run, else the one the server
/// creates on this run.
/// </summary>
public class PlayerHandler : MonoSingleton<PlayerHandler>
{
    private const string PLAYER_ID_KEY = "PLAYER_ID";

    private Player m_player;

    protected override void Init()
    {
        string playerID = SaveDataManager.GetString(PLAYER_ID_KEY, string.Empty);
        if (playerID.Length > 0)
        {
            m_player = new Player { objectID = playerID };
        }
    }

    public bool HasAuthPlayer()
    {
        return m_player != null;
    }

    public string GetPlayerID()
    {
        return m_player != null ? m_player.objectID : string.Empty;
    }

    /// <summary>
    /// Keeps the new player and saves its id for later runs.
    /// </summary>
    public void SetPlayer(Player player)
    {
        m_player = player;
        SaveDataManager.SetString(PLAYER_ID_KEY, player.objectID);
    }
}
