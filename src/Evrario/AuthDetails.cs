namespace Evrario
{
    /// <summary>
    /// What the server authenticates the player with.
    /// </summary>
    public class AuthDetails
    {
        public string authGameId;
    }
}
