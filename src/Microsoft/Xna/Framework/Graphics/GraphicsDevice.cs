/*
 * The drawing device: it holds the frame's DrawQueue (text) that SpriteBatch writes to, next to
 * the sprite records of DrawSpriteCallManager, and gives the viewport from the zoom manager's
 * screen size.
 */
namespace Microsoft.Xna.Framework.Graphics
{
    public class GraphicsDevice
    {
        private DrawQueue drawQueue;

        public GraphicsDevice(DrawQueue drawQueue)
        {
            this.drawQueue = drawQueue;
        }

        internal DrawQueue DrawQueue
        {
            get { return this.drawQueue; }
        }

        /// <summary>
        /// The whole virtual screen at origin 0,0, e.g. (0, 0, 800, 480) for a screenWH of 800x480.
        /// </summary>
        public Viewport Viewport
        {
            get
            {
                return new Viewport(0, 0, (int)ZoomScreenManager.Self.screenWH.x, (int)ZoomScreenManager.Self.screenWH.y);
            }
        }

        /// <summary>
        /// Clearing the target wipes out everything drawn on it so far this frame: the sprites and
        /// texts queued before this call are dropped. The colour itself is not drawn; Unity's
        /// camera clears the screen behind the queued sprites.
        /// </summary>
        public void Clear(ClearOptions options, Color color, float depth, int stencil)
        {
            DrawSpriteCallManager.Self.Clear();
            this.drawQueue.Clear();
        }
    }
}
