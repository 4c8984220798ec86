/*
 * Event arguments with a public, directly settable IGameComponent field; the constructor body is
 * empty.
 */
using System;

namespace Microsoft.Xna.Framework
{
    public class GameComponentCollectionEventArgs : EventArgs
    {
        //
        // Constructors
        public GameComponentCollectionEventArgs(IGameComponent gameComponent)
        {
        }

        //
        // Fields
        public IGameComponent GameComponent;
    }
}
