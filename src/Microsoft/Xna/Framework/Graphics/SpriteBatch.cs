/*
 * Queues sprites and text for the frame. Draw1..Draw4 fill the next record of
 * DrawSpriteCallManager with the Begin transform; DrawString1/2 put a DrawStringCall on the
 * GraphicsDevice's DrawQueue. MorphBall_EMURoot draws the sprite records in order with GL and the
 * texts with the GUI. A FrontToBack batch is sorted by depth when it ends.
 */
namespace Microsoft.Xna.Framework.Graphics
{

    public class SpriteBatch
    {
        /// <summary>
        /// Added to every sprite's layer depth when it is queued, then raised by DepthStep, so
        /// sprites of equal depth keep the order of their Draw calls when a batch is sorted.
        /// depthBaseReset puts it back to 0 once per rendered frame.
        /// </summary>
        public static float depthBase;

        private const float DepthStep = 0.000001f;

        private GraphicsDevice graphicsDevice;
        private bool sortByDepth;
        private Matrix transformMatrix;
        private int batchStart;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            this.graphicsDevice = graphicsDevice;
        }

        /// <summary>
        /// Sprites in call order, in screen space.
        /// </summary>
        public void Begin()
        {
            this.BeginBatch(false, Matrix.CreateScale(1f));
        }

        public void Begin(SpriteSortMode sortMode, BlendState blendState)
        {
            this.BeginBatch(sortMode == SpriteSortMode.FrontToBack, Matrix.CreateScale(1f));
        }

        /// <summary>
        /// The sampler, depth-stencil and rasterizer states and the effect are not used. The
        /// matrix's translation (M41, M42) is what moves the batch's sprites and texts.
        /// </summary>
        public void Begin(SpriteSortMode sortMode, BlendState blendState, object samplerState, object depthStencilState, object rasterizerState, object effect, Matrix transformMatrix)
        {
            this.BeginBatch(sortMode == SpriteSortMode.FrontToBack, transformMatrix);
        }

        private void BeginBatch(bool sortByDepth, Matrix transformMatrix)
        {
            this.sortByDepth = sortByDepth;
            this.transformMatrix = transformMatrix;
            this.batchStart = DrawSpriteCallManager.Self.lastUsed;
        }

        /// <summary>
        /// A FrontToBack batch has its own records sorted by ascending depth, so lower depths are
        /// drawn first (underneath); earlier batches keep their place below it.
        /// </summary>
        public void End()
        {
            int last = DrawSpriteCallManager.Self.lastUsed - 1;
            if (this.sortByDepth && last > this.batchStart)
            {
                this.graphicsDevice.DrawQueue.queueSort(this.batchStart, last);
            }
        }

        public void depthBaseReset()
        {
            depthBase = 0f;
        }

        /// <summary>
        /// The whole texture stretched over the destination rectangle.
        /// </summary>
        public void Draw1(Texture2D texture, Rectangle destinationRectangle, Color color, float layerDepth)
        {
            this.Queue(texture, new Vector2(destinationRectangle.X, destinationRectangle.Y), Rectangle.Empty, color, 0f,
                Vector2.Zero, Vector2.One, SpriteEffects.None, layerDepth,
                new Vector2(destinationRectangle.Width, destinationRectangle.Height), true);
        }

        /// <summary>
        /// The whole texture at its own size, its top-left corner at position.
        /// </summary>
        public void Draw2(Texture2D texture, Vector2 position, Color color, float layerDepth)
        {
            this.Queue(texture, position, Rectangle.Empty, color, 0f, Vector2.Zero, Vector2.One,
                SpriteEffects.None, layerDepth, Vector2.Zero, true);
        }

        /// <summary>
        /// The source part of the texture (the whole texture when rectNull, which callers pass with
        /// Rectangle.Empty), rotated and scaled about origin, with origin placed at position.
        /// </summary>
        public void Draw3(Texture2D texture, Vector2 position, Rectangle sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth, bool rectNull)
        {
            this.Queue(texture, position, sourceRectangle, color, rotation, origin, new Vector2(scale),
                effects, layerDepth, Vector2.Zero, rectNull);
        }

        /// <summary>
        /// As Draw3, with separate horizontal and vertical scale.
        /// </summary>
        public void Draw4(Texture2D texture, Vector2 position, Rectangle sourceRectangle, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth, bool rectNull)
        {
            this.Queue(texture, position, sourceRectangle, color, rotation, origin, scale,
                effects, layerDepth, Vector2.Zero, rectNull);
        }

        /// <summary>
        /// Fills the next sprite record; a zero size means the texture's own size.
        /// </summary>
        private void Queue(Texture2D texture, Vector2 position, Rectangle sourceRectangle, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth, Vector2 size, bool rectNull)
        {
            DrawSpriteCallManager.Self.GetANewDrawSpriteCall(ref texture, texture.Width, texture.Height, position,
                sourceRectangle, color, origin, effects, layerDepth, rotation, scale, this.transformMatrix, size, rectNull);
            this.graphicsDevice.DrawQueue.EnqueueSprite();
            depthBase += DepthStep;
        }

        /// <summary>
        /// Text with its top-left corner at position. The tag names the caller and is not used.
        /// </summary>
        public void DrawString1(SpriteFont font, string text, Vector2 position, Color color, string tag)
        {
            this.QueueString(font, text, position, color, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
        }

        /// <summary>
        /// Text placed so that its origin point lands on position, e.g. an origin of half a line
        /// down centres the line vertically on position. The tag is not used.
        /// </summary>
        public void DrawString2(SpriteFont font, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth, string tag)
        {
            this.QueueString(font, text, position, color, rotation, origin, scale, effects, layerDepth);
        }

        /// <summary>
        /// The Begin translation moves the text like the batch's sprites; the colour goes as 0..1
        /// channels, and the origin becomes the negative offset the renderer adds.
        /// </summary>
        private void QueueString(SpriteFont font, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            Vector2 translated = new Vector2(position.X + this.transformMatrix.M41, position.Y + this.transformMatrix.M42);
            Vector4 colour = new Vector4(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f);
            this.graphicsDevice.DrawQueue.EnqueueString(
                new DrawStringCall(font, text, translated, colour, rotation, -origin, scale, effects, layerDepth));
        }
    }
}
