/*
 * A component that both updates and draws; Game.Update calls its Update and then its Draw each
 * frame for every entry in Game.Components.
 */
namespace Microsoft.Xna.Framework
{
    using System;
    using Microsoft.Xna.Framework.Graphics;

    public class DrawableGameComponent : GameComponent, IDrawable
    {
	    public GraphicsDevice GraphicsDevice;
        public DrawableGameComponent(Game game)
        {
            this.Game = game;

            // Captured once: Game creates the device lazily from its DrawQueue on first access and
            // then keeps it, so DrawQueue should be set before this runs.
            this.GraphicsDevice = game.GraphicsDevice;
        }

        public event EventHandler<EventArgs> DrawOrderChanged;

        public event EventHandler<EventArgs> VisibleChanged;

        public Game Game { get; private set; }

        public virtual void Initialize()
        {
        }

        protected virtual void LoadContent()
        {
        }

        protected virtual void UnloadContent()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }

        public bool Visible { get; set; }

        public int DrawOrder { get; set; }
    }
}
