using System;
using System.IO;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameStateManagement
{
    /// <summary>
    /// One layer of the screen stack kept by the ScreenManager. A screen fades on when added,
    /// fades off when covered by a full screen or when it exits, and is removed from the manager
    /// once its exit transition has run out.
    /// </summary>
    public abstract class GameScreen
    {
        protected GameScreen()
        {
        }

        #region Properties

        /// <summary>
        /// Popups leave the screens beneath them drawn; a full screen on top makes them transition
        /// off.
        /// </summary>
        public bool IsPopup { get; protected set; }

        /// <summary>
        /// Length of the fade-on. Zero shows the screen at once.
        /// </summary>
        public TimeSpan TransitionOnTime { get; protected set; }

        /// <summary>
        /// Length of the fade-off. Zero removes an exiting screen at once.
        /// </summary>
        public TimeSpan TransitionOffTime { get; protected set; }

        /// <summary>
        /// Runs from 1 (hidden) to 0 (fully shown).
        /// </summary>
        public float TransitionPosition { get; protected set; } = 1;

        /// <summary>
        /// 1 when fully shown, 0 when hidden.
        /// </summary>
        public float TransitionAlpha
        {
            get { return 1f - TransitionPosition; }
        }

        public ScreenState ScreenState { get; protected set; } = ScreenState.TransitionOn;

        /// <summary>
        /// Set by ExitScreen: the screen fades off and then removes itself, instead of waiting to
        /// be uncovered again.
        /// </summary>
        public bool IsExiting { get; protected internal set; }

        /// <summary>
        /// True while the screen is fading on or shown and no other screen has the input focus.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return !otherScreenHasFocus &&
                       (ScreenState == ScreenState.TransitionOn ||
                        ScreenState == ScreenState.Active);
            }
        }

        bool otherScreenHasFocus;

        public ScreenManager ScreenManager { get; internal set; }

        /// <summary>
        /// The player the screen takes input from; null accepts any player.
        /// </summary>
        public PlayerIndex? ControllingPlayer { get; internal set; }

        /// <summary>
        /// The gestures this screen works with.
        /// </summary>
        public GestureType EnabledGestures { get; protected set; }

        /// <summary>
        /// Whether SerializeState keeps this screen when the game is deactivated.
        /// </summary>
        public bool IsSerializable { get; protected set; } = true;

        /// <summary>
        /// Set by the base LoadContent, so screens that load lazily can tell whether it has run.
        /// </summary>
        protected bool hasLoadedContent;

        #endregion

        #region Initialization

        public virtual void LoadContent()
        {
            hasLoadedContent = true;
        }

        public virtual void UnloadContent()
        {
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Moves the transition on or off. Unlike HandleInput this runs for every screen on the
        /// stack, whether it has the focus or not.
        /// </summary>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            this.otherScreenHasFocus = otherScreenHasFocus;

            if (IsExiting)
            {
                // A screen that is going away fades off and is removed when the fade is done.
                ScreenState = ScreenState.TransitionOff;

                if (!UpdateTransition(gameTime, TransitionOffTime, 1))
                {
                    ScreenManager.RemoveScreen(this);
                }
            }
            else if (coveredByOtherScreen)
            {
                // Covered by a full screen: fade off, then stay hidden until uncovered.
                if (UpdateTransition(gameTime, TransitionOffTime, 1))
                {
                    ScreenState = ScreenState.TransitionOff;
                }
                else
                {
                    ScreenState = ScreenState.Hidden;
                }
            }
            else
            {
                // Otherwise fade on and become active.
                if (UpdateTransition(gameTime, TransitionOnTime, -1))
                {
                    ScreenState = ScreenState.TransitionOn;
                }
                else
                {
                    ScreenState = ScreenState.Active;
                }
            }
        }

        /// <summary>
        /// Steps TransitionPosition by this frame's share of the transition time in the given
        /// direction (-1 on, 1 off). Returns false once the position has reached its end.
        /// </summary>
        bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            float transitionDelta;

            if (time == TimeSpan.Zero)
            {
                transitionDelta = 1;
            }
            else
            {
                // ElapsedGameTime is in seconds in this port.
                transitionDelta = gameTime.ElapsedGameTime / (float)time.TotalSeconds;
            }

            TransitionPosition += transitionDelta * direction;

            if ((direction < 0 && TransitionPosition <= 0) ||
                (direction > 0 && TransitionPosition >= 1))
            {
                TransitionPosition = MathHelper.Clamp(TransitionPosition, 0, 1);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Called only for the top screen that has the focus.
        /// </summary>
        public virtual void HandleInput(InputState input)
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Writes what the screen needs to come back after the game is deactivated.
        /// </summary>
        public virtual void Serialize(Stream stream)
        {
        }

        /// <summary>
        /// Reads back what Serialize wrote, after the screen was recreated.
        /// </summary>
        public virtual void Deserialize(Stream stream)
        {
        }

        /// <summary>
        /// Asks the screen to go away. It fades off first unless TransitionOffTime is zero.
        /// </summary>
        public virtual void ExitScreen()
        {
            if (TransitionOffTime == TimeSpan.Zero)
            {
                ScreenManager.RemoveScreen(this);
            }
            else
            {
                IsExiting = true;
            }
        }

        /// <summary>
        /// Called on every screen when the game comes back from being deactivated.
        /// </summary>
        public virtual void GameActivated()
        {
        }

        /// <summary>
        /// Called on every screen when the game is deactivated, to keep what it needs in the
        /// phone's application state.
        /// </summary>
        public virtual void GameDeactivated(object sender, DeactivatedEventArgs e)
        {
        }

        /// <summary>
        /// Shows the interstitial ad cached under this location, when the options allow ads.
        /// </summary>
        public void ShowInterstitial(string location)
        {
            if (GameOptions.Self.showInterstitials)
            {
                ChartBoostAndroid.showInterstitial(location);
            }
        }

        #endregion
    }
}
