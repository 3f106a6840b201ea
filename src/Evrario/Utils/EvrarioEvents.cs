/*
 * Static events tell listeners about new players, account swaps, the country code reaching the
 * server and game settings updates. Each Send method raises its event only when a handler is
 * attached, so calling it with no subscribers does nothing.
 */
using System;
using LanneVik;

namespace Evrario.Utils
{
    public static class EvrarioEvents
    {
        public static event Action<Player> NewPlayer;
        public static event Action<Player> PlayerSwappedAccount;
        public static event Action ServerRecievedCountryCode;
        public static event Action GameSettingsUpdated;

        public static void SendNewPlayerEvent(Player player)
        {
            // The null check skips the call when nobody has subscribed, because invoking a null
            // delegate would throw.
            if (NewPlayer != null)
            {
                NewPlayer(player);
            }
        }

        public static void SendPlayerSwappedAccountEvent(Player player)
        {
            if (PlayerSwappedAccount != null)
            {
                PlayerSwappedAccount(player);
            }
        }

        public static void SendServerRecievedCountryCodeEvent()
        {
            if (ServerRecievedCountryCode != null)
            {
                ServerRecievedCountryCode();
            }
        }

        public static void SendGameSettingsUpdatedEvent()
        {
            if (GameSettingsUpdated != null)
            {
                GameSettingsUpdated();
            }
        }
    }
}
