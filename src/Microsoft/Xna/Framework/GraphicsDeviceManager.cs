/*
 * Wraps a Game to expose its lazily created GraphicsDevice; IsFullScreen and SupportedOrientations
 * are only stored and nothing here applies them.
 */
namespace Microsoft.Xna.Framework
{
    class GraphicsDeviceManager
    {
        private Game game;
        public GraphicsDeviceManager(Game game)
        {
            this.game = game;
        }

        public Microsoft.Xna.Framework.Graphics.GraphicsDevice GraphicsDevice
        {
            get
            {
                return game.GraphicsDevice;
            }
        }

        public bool IsFullScreen;

        public DisplayOrientation SupportedOrientations { get; set; }
    }
}
