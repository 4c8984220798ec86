using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameStateManagement
{
    /// <summary>
    /// Keeps the stack of screens. Each frame it reads the input once, updates the screens from
    /// the top down, telling each whether a screen above has the focus or covers it, gives the
    /// input to the topmost screen that is fading on or active, and draws the screens from the
    /// bottom up. It owns the SpriteBatch and the font the screens draw with.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        /// <summary>
        /// Keys of the phone's application state under which SerializeState keeps the stack.
        /// </summary>
        const string StateScreenTypes = "ScreenManager.Screens";
        const string StateScreenData = "ScreenManager.ScreenData";

        /// <summary>
        /// Bottom first: the order screens were added in is the order they are drawn in.
        /// </summary>
        List<GameScreen> screens = new List<GameScreen>();

        /// <summary>
        /// This frame's copy of the stack, so screens can add or remove screens while updating.
        /// </summary>
        List<GameScreen> screensToUpdate = new List<GameScreen>();

        InputState input = new InputState();

        /// <summary>
        /// The batch every screen draws with; the same object as SpriteBatch.
        /// </summary>
        public SpriteBatch spriteBatch;

        public SpriteFont spFont;

        /// <summary>
        /// Stretched over the viewport by FadeBackBufferToBlack.
        /// </summary>
        Texture2D blankTexture;

        public ScreenManager(Game game)
            : base(game)
        {
        }

        #region Properties

        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }

        public GameCore GameCore
        {
            get { return (GameCore)Game; }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Loads the batch and font the screens draw with; GameCore calls it before adding any
        /// screen. This port's DrawableGameComponent does not call LoadContent from Initialize, so
        /// the manager does.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            LoadContent();
        }

        protected override void LoadContent()
        {
            ContentManager content = Game.Content;

            spriteBatch = new SpriteBatch(GraphicsDevice);
            spFont = content.Load<SpriteFont>("Fonts/gamefont");
            blankTexture = content.Load<Texture2D>("blank");
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime)
        {
            input.Update();

            screensToUpdate.Clear();
            screensToUpdate.AddRange(screens);

            bool otherScreenHasFocus = !Game.IsActive;
            bool coveredByOtherScreen = false;

            // Top down: the first screen that is fading on or active takes the input and the
            // focus; unless it is a popup it also covers every screen below it.
            while (screensToUpdate.Count > 0)
            {
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.TransitionOn ||
                    screen.ScreenState == ScreenState.Active)
                {
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);

                        otherScreenHasFocus = true;
                    }

                    if (!screen.IsPopup)
                    {
                        coveredByOtherScreen = true;
                    }
                }
            }
        }

        /// <summary>
        /// Bottom up, skipping hidden screens, so each screen paints over the ones beneath it.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            foreach (GameScreen screen in screens)
            {
                if (screen.ScreenState == ScreenState.Hidden)
                {
                    continue;
                }

                screen.Draw(gameTime);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Puts a screen on top of the stack for the given player (null: any player) and loads
        /// its content.
        /// </summary>
        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            screen.IsExiting = false;

            screen.LoadContent();

            screens.Add(screen);
        }

        /// <summary>
        /// Takes a screen off the stack at once, without a transition; ExitScreen is the way to
        /// let it fade off first.
        /// </summary>
        public void RemoveScreen(GameScreen screen)
        {
            screen.UnloadContent();

            screens.Remove(screen);
            screensToUpdate.Remove(screen);
        }

        public void RemoveAllScreens()
        {
            while (screens.Count > 0)
            {
                RemoveScreen(screens[screens.Count - 1]);
            }
        }

        /// <summary>
        /// A copy of the stack, bottom first, so callers may add or remove screens while going
        /// through it.
        /// </summary>
        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }

        /// <summary>
        /// Loads the content of every screen on the stack again.
        /// </summary>
        public void LoadScreenContent()
        {
            foreach (GameScreen screen in GetScreens())
            {
                screen.LoadContent();
            }
        }

        /// <summary>
        /// Darkens everything drawn so far: a blank texture over the whole viewport, black at the
        /// given alpha.
        /// </summary>
        public void FadeBackBufferToBlack(float alpha)
        {
            Viewport viewport = GraphicsDevice.Viewport;

            spriteBatch.Begin();
            spriteBatch.Draw1(blankTexture, new Rectangle(0, 0, viewport.Width, viewport.Height), EvilXNALib.ColorByFloat(Color.Black, alpha), 0);
            spriteBatch.End();
        }

        public void GameActivated(object sender, ActivatedEventArgs e)
        {
            foreach (GameScreen screen in GetScreens())
            {
                screen.GameActivated();
            }
        }

        public void GameDeactivated(object sender, DeactivatedEventArgs e)
        {
            foreach (GameScreen screen in GetScreens())
            {
                screen.GameDeactivated(sender, e);
            }
        }

        /// <summary>
        /// Keeps the type of every serializable screen, bottom first, and what each screen's
        /// Serialize wrote, in the phone's application state, which outlives a deactivation.
        /// </summary>
        public void SerializeState()
        {
            List<string> screenTypes = new List<string>();
            List<byte[]> screenData = new List<byte[]>();

            foreach (GameScreen screen in screens)
            {
                if (screen.IsSerializable)
                {
                    screenTypes.Add(screen.GetType().AssemblyQualifiedName);

                    using (MemoryStream stream = new MemoryStream())
                    {
                        screen.Serialize(stream);
                        screenData.Add(stream.ToArray());
                    }
                }
            }

            PhoneApplicationService.Current.State[StateScreenTypes] = screenTypes;
            PhoneApplicationService.Current.State[StateScreenData] = screenData;
        }

        /// <summary>
        /// Rebuilds the stack that SerializeState kept. Returns false when nothing was kept, or
        /// when the kept state cannot be read back; that state is then dropped so the next launch
        /// starts fresh.
        /// </summary>
        public bool DeserializeState()
        {
            Dictionary<string, object> state = PhoneApplicationService.Current.State;

            if (!state.ContainsKey(StateScreenTypes))
            {
                return false;
            }

            try
            {
                List<string> screenTypes = (List<string>)state[StateScreenTypes];
                List<byte[]> screenData = (List<byte[]>)state[StateScreenData];

                for (int i = 0; i < screenTypes.Count; i++)
                {
                    GameScreen screen = (GameScreen)Activator.CreateInstance(Type.GetType(screenTypes[i], true));

                    // Only one player plays on a phone.
                    AddScreen(screen, PlayerIndex.One);

                    using (MemoryStream stream = new MemoryStream(screenData[i]))
                    {
                        screen.Deserialize(stream);
                    }
                }

                return true;
            }
            catch (Exception exception)
            {
                UnityEngine.Debug.LogError("ScreenManager: saved screens could not be restored: " + exception.Message);

                state.Remove(StateScreenTypes);
                state.Remove(StateScreenData);
            }

            return false;
        }

        #endregion
    }
}
