using FarseerGames.FarseerPhysics;
using Microsoft.Xna.Framework.Graphics;

namespace GameStateManagement
{
    /// <summary>
    /// Plain stand-in of the physics library's debug view: it draws nothing. The game calls it
    /// only while GameCore.debug is on.
    /// </summary>
    public class PhysicsSimulatorView
    {
        public PhysicsSimulatorView(PhysicsSimulator physicsSimulator)
        {
        }

        /// <summary>
        /// Called inside the camera-transformed batch; the stand-in draws no outlines.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
        }

        /// <summary>
        /// Called inside the screen-space batch; the stand-in draws no panel.
        /// </summary>
        public void DrawPerformancePanel(SpriteBatch spriteBatch)
        {
        }
    }
}
