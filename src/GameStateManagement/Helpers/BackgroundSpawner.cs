using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameStateManagement.Helpers
{
    /// <summary>
    /// One scrolling row of the menu backdrop: clouds, mountains or hills drift left at the row's
    /// speed, pieces that leave the screen are dropped, and new ones are spawned past the right
    /// edge so the row never runs empty.
    /// </summary>
    public class BackgroundSpawner
    {
        /// <summary>
        /// Row line below the sun; Position.X is 0 and each piece keeps its own x along the row.
        /// </summary>
        public Vector2 Position;

        /// <summary>
        /// Drift in pixels per second.
        /// </summary>
        public float Speed;

        public BackgroundSpawns Type;

        private Texture2D texture;

        /// <summary>
        /// Centres of the pieces relative to Position, ordered left to right.
        /// </summary>
        private List<Vector2> pieces = new List<Vector2>();

        /// <summary>
        /// The sun's height, given each Update; rows hang below it, so Position.Y is a distance
        /// from the sun.
        /// </summary>
        private Vector2 offset;

        public BackgroundSpawner(ContentManager content, Vector2 position, float speed, BackgroundSpawns type)
        {
            Position = position;
            Speed = speed;
            Type = type;

            switch (type)
            {
                case BackgroundSpawns.Clouds:
                    texture = content.Load<Texture2D>("graphics/decoration/cloud");
                    break;
                case BackgroundSpawns.Mountains:
                    texture = content.Load<Texture2D>("graphics/decoration/mountain");
                    break;
                case BackgroundSpawns.Hills:
                    texture = content.Load<Texture2D>("graphics/decoration/hill");
                    break;
            }
        }

        /// <summary>
        /// Adds a piece at the given place along the row; the screen seeds rows with it and Update
        /// uses it to refill them.
        /// </summary>
        public void SpawnNew(Vector2 position)
        {
            pieces.Add(position);
        }

        /// <summary>
        /// Moves the pieces left, drops the ones fully past the left edge and spawns new ones
        /// until the row reaches as far past the right edge as it was seeded (200 pixels for
        /// clouds, 500 for mountains and hills). The offset is the sun's height, which the row is
        /// drawn below.
        /// </summary>
        public void Update(GameTime gameTime, Vector2 offset)
        {
            this.offset = offset;

            float move = Speed * gameTime.ElapsedGameTime;
            for (int i = 0; i < pieces.Count; i++)
            {
                pieces[i] -= Vector2.UnitX * move;
            }

            // Pieces are ordered left to right, so only the first can be off screen.
            while (pieces.Count > 0 && pieces[0].X + texture.Width * 0.5f < 0)
            {
                pieces.RemoveAt(0);
            }

            float reach = GlobalStuff.GameCore.Viewport.Width + (Type == BackgroundSpawns.Clouds ? 200 : 500);
            float lastX = pieces.Count > 0 ? pieces[pieces.Count - 1].X : 0;
            while (lastX <= reach)
            {
                // Same gaps as the screen's seeding: 150-249 pixels, hills 200-349.
                if (Type == BackgroundSpawns.Hills)
                    lastX += GlobalStuff.Random.Next(200, 350);
                else
                    lastX += GlobalStuff.Random.Next(150, 250);
                SpawnNew(Vector2.UnitX * lastX);
            }
        }

        /// <summary>
        /// Draws the pieces centred on their places below the sun, inside the caller's Begin/End.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch batch)
        {
            Vector2 half = new Vector2(texture.Width * 0.5f, texture.Height * 0.5f);
            foreach (Vector2 piece in pieces)
            {
                batch.Draw2(texture, offset + Position + piece - half, Color.White, 0);
            }
        }
    }
}
