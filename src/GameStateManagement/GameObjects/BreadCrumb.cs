/*
 * Breadcrumb markers that count down a lifetime and flag themselves dead when it runs out, unless
 * created with zero lifetime, which keeps them forever. Draw shrinks the sprite in proportion to
 * the time left, and static helpers filter crumbs by distance and pick the freshest. LoadContent
 * must run before Draw, which reads the texture size.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace GameStateManagement.GameObjects
{
    public class BreadCrumb
    {
        private float m_timeLeft;
        private Texture2D m_texture;
        private bool m_dead;
        public float maxLifeTime;

        private GameCore GameCore;

        private bool remainForever;
        public BreadCrumb(GameCore game, float timeToExist, Vector2 position)
        {
            this.GameCore = game;

            m_timeLeft = timeToExist;
            maxLifeTime = timeToExist;
            // A lifetime of zero marks the crumb as permanent, so Update never counts it down and
            // it never becomes dead.
            if (timeToExist == 0)
            {
                remainForever = true;
            }
            
            this.Position = position;
        }



        public bool Dead
        {
            get { return m_dead; }
        }

        public float Freshness
        {
            get
            {
                return m_timeLeft;
            }
        }

        public Vector2 Position { get; private set; }

        /// <summary>
        /// A null argument falls back to the game's content manager.
        /// </summary>
        public void LoadContent(ContentManager content = null)
        {
            if (content == null)
            {
                m_texture = this.GameCore.Content.Load<Texture2D>("Graphics/ingame/crumb");
            } else
            {
                m_texture = content.Load<Texture2D>("Graphics/ingame/crumb");
            }
            
        }

        public void Update(GameTime gameTime)
        {
            if (remainForever)
            {
                return;
            }
            m_timeLeft -= gameTime.ElapsedGameTime;
            // Dead is set once the time reaches or passes zero, and nothing in Update clears it
            // again.
            if (m_timeLeft <= 0)
            {
                m_dead = true;
            }
        }
        public void Draw(GameTime gameTime, SpriteBatch batch, float layerDepth)
        {

            float vivid = 1f;
            if (maxLifeTime != 0)
            {
                vivid = m_timeLeft / maxLifeTime;
        
            }

            var origin = new Vector2(m_texture.Width / 2, m_texture.Height / 2);
            // The scale reduces to vivid, e.g. 1 second left of 4 draws the crumb at quarter size,
            // centred by the half-size origin.
            batch.Draw3(m_texture, Position, Rectangle.Empty, EvilXNALib.ColorByFloat(Color.White, 0.7f), 0f, origin, 1f - (1f - vivid) * 1f, SpriteEffects.None, layerDepth, true);
        }
        public static List<BreadCrumb> CrumbsInVicinity(List<BreadCrumb> crumbs, Vector2 position, float closeDistance)
        {
            List<BreadCrumb> returnCrumbs = new List<BreadCrumb>();

            foreach (BreadCrumb crumb in crumbs)
            {

                float dis = Vector2.Distance(position, crumb.Position);
                // The comparison is inclusive, so a crumb exactly at closeDistance is returned.
                if (dis <= closeDistance)
                {

                    returnCrumbs.Add(crumb);
                }
            }
            return returnCrumbs;
        }
        public static BreadCrumb FreshestCrumb(List<BreadCrumb> crumbs)
        {
            BreadCrumb freshest = null;
            float greatestFreshness = 0;

            foreach (BreadCrumb crumb in crumbs)
            {
                // Because the search starts at zero and uses a strict comparison, permanent crumbs
                // are never picked, and an empty or all-zero list yields null.
                if (crumb.Freshness > greatestFreshness)
                {
                    greatestFreshness = crumb.Freshness;
                    freshest = crumb;
                }
            }
            return freshest;
        }
        public void SetExistence(float timeToExist)
        {
            maxLifeTime = timeToExist;
            m_timeLeft = timeToExist;
            // Zero makes the crumb permanent, and any other value restarts the countdown from the
            // new time.
            if (timeToExist == 0)
            {
                remainForever = true;
            }
            else
            {
                remainForever = false;
            }
        }
    }
}
