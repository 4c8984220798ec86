/*
 * Event arguments that carry the PlayerIndex which triggered a menu event; the value is fixed at
 * construction and read-only.
 */
using System;
using Microsoft.Xna.Framework;

namespace GameStateManagement
{
    class PlayerIndexEventArgs : EventArgs
    {
        PlayerIndex playerIndex;

        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }
    }
}
