/*
 * Shows a timed logo fade centred on the viewport. Update moves through a fade-in, a hold at full
 * opacity and a fade-out, deriving alpha from the time spent in the current phase, and sets
 * Finished at the end of the fade-out. LoadContent must run before Draw, because the texture and
 * its size come from it. Skip ends the logo at once, but only when the constructor allowed
 * skipping.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


using Microsoft.Xna.Framework.Input.Touch;

/**Cette classe permet d'afficher le logo d'un SpriteBatch avec beaucoup de parametres*/
namespace GameStateManagement
{
    public class SplashLogo : DrawableGameComponent
    {
        bool m_canSkip;
        GameCore m_gameCore;
        SplashLogoState m_state;

        float m_transitionOnTime;
        float m_transitionOffTime;
        float m_showTime;

        /// <summary>
        /// Seconds spent in the current phase; each phase change resets it to zero.
        /// </summary>
        float m_currentTime;
        float m_alpha;

        Texture2D m_texture;

        int m_width;
        int m_height;

        bool m_finished;

        /*
         * Constructor
         * */
        public SplashLogo(GameCore gameCore, float transitionOnTime, float transitionOffTime, float showTime, bool canSkip)
            : base(gameCore)
        {
            m_canSkip = canSkip;
            m_gameCore = gameCore;
            m_transitionOffTime = transitionOffTime;
            m_transitionOnTime = transitionOnTime;
            m_showTime = showTime;
        }

        /*
         * Whether the logo has finished
         * */
        public bool Finished
        {
            get
            {
                return m_finished;
            }
        }
        /*
         * This function loads the texture from the given content manager, or from the game's one when the given manager is null.
         * pathToFile is "\path\to\asset\withoutassetsextention"
         * */
        public void LoadContent(ContentManager content, string pathToFile)
        {
            if (content != null)
            {
                m_texture = content.Load<Texture2D>(pathToFile);
            }
            else
            {
                m_texture = m_gameCore.Content.Load<Texture2D>(pathToFile);
            }

            m_height = m_texture.Height;
            m_width = m_texture.Width;
        }

        /*
       * Update the logo
       * */
        public override void Update(GameTime gameTime)
        {
            // Example with a 2 second fade-in: after 0.5 seconds alpha is 0.25. Once the time
            // passes 2, the phase turns Active and the clock restarts at zero.
            float elapsedTime = gameTime.ElapsedGameTime;

            switch (m_state)
            {
                case SplashLogoState.TransitionOn:
                    m_currentTime += elapsedTime;
                    m_alpha = CalculateAlpha(m_currentTime, m_transitionOnTime);

                    // The frame that crosses the fade-in length gives a ratio above 1, such as 2.1
                    // / 2 = 1.05, so it is capped here.
                    if (m_alpha > 1f)
                    {
                        m_alpha = 1f;
                    }

                    if (m_currentTime > m_transitionOnTime)
                    {
                        m_state = SplashLogoState.Active;
                        m_currentTime = 0f;
                    }

                    break;
                case SplashLogoState.Active:
                    m_currentTime += elapsedTime;
                    m_alpha = 1f;

                    if (m_currentTime > m_showTime)
                    {
                        m_state = SplashLogoState.TransitionOff;
                        m_currentTime = 0f;
                    }
                    break;
                case SplashLogoState.TransitionOff:
                    m_currentTime += elapsedTime;
                    // The fade-out mirrors the fade-in: 0.5 seconds into a 2 second fade-out gives
                    // 1 - 0.25 = 0.75.
                    m_alpha = 1f - CalculateAlpha(m_currentTime, m_transitionOffTime);

                    if (m_currentTime > m_transitionOffTime)
                    {
                        m_currentTime = 0f;
                        // The state stays TransitionOff; Finished is the only signal that the logo
                        // has ended, and SplashScreen polls it.
                        m_finished = true;
                    }
                    break;
            }
        }

        /*
         * Draw the splashLogo in the center of the screen
         * */
        public override void Draw(GameTime gameTime)
        {
            // Centring uses integer division, so odd sizes land half a pixel toward the top left.
            Vector2 logoPos = new Vector2((m_gameCore.Viewport.Width / 2) - (m_width / 2), (m_gameCore.Viewport.Height / 2) - (m_height / 2));

            m_gameCore.gamecore_screenManager.SpriteBatch.Draw2(
            m_texture, logoPos, EvilXNALib.ColorByFloat(new Color(1f, 1f, 1f), m_alpha), 0f); 
        }

        /*
         * Alpha as the elapsed fraction of a transition.
         * */
        private float CalculateAlpha(float currentTime, float maxTime)
        {
            return currentTime / maxTime;
        }

        /*
         * Tell the splashLogo to skip.
         * */
        public void Skip()
        {
            // Skipping ignores the current phase and leaves alpha unchanged; it only sets
            // Finished.
            if (m_canSkip)
            {
                m_finished = true;
            }
        }
    }

}
