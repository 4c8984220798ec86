/*
 * How sprites blend with what is behind them. Only alpha blending is used, which the renderer's
 * material always does.
 */
namespace Microsoft.Xna.Framework.Graphics
{
    public class BlendState
    {
        public static readonly BlendState AlphaBlend = new BlendState();

        private BlendState()
        {
        }
    }
}
