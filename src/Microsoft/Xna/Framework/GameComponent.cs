/*
 * Base for components the game updates; its constructors, Dispose and Update do nothing, so
 * subclasses supply the behaviour.
 */
namespace Microsoft.Xna.Framework
{
    using System;

    public class GameComponent : IDisposable, IGameComponent, IUpdateable
    {
        public Game Game;


        /// <summary>
        /// The game argument is not stored, so the Game field stays null unless a caller assigns
        /// it.
        /// </summary>
        public GameComponent(Game game)
        {
        }

        public GameComponent()
        {
        }

        /// <summary>
        /// No member here raises these events, and setting Enabled or UpdateOrder does not call
        /// OnEnabledChanged or OnUpdateOrderChanged.
        /// </summary>
        public event EventHandler<EventArgs> Disposed;

        public event EventHandler<EventArgs> EnabledChanged;

        public event EventHandler<EventArgs> UpdateOrderChanged;

        public bool Enabled { get; set; }

        public int UpdateOrder { get; set; }

        public void Dispose()
        {
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public virtual void Initialize()
        {
        }

        protected virtual void OnEnabledChanged(object sender, EventArgs args)
        {
        }

        protected virtual void OnUpdateOrderChanged(object sender, EventArgs args)
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }
    }
}
