/*
 * Shows a popup sequence of instruction textures one at a time over a dimmed screen, with a back
 * button in the bottom-left corner. Two timers drive each page: StartShowTimer grows the current
 * texture in and EndShowTimer shrinks it out. When EndShowTimer finishes, Update moves to the next
 * texture, or exits after the last one. A tap that hits no menu entry restarts the shrink-out, but
 * only while both timers are paused, so taps during an animation are ignored. After reactivation
 * the texture paths are rebuilt from the list of tutorial numbers stored in the phone state under
 * InstrInt.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Microsoft.Phone.Shell;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameStateManagement.Helpers.Screens
{
    internal class InstructionScreen : MenuScreen
    {
        /// <summary>
        /// Filled from PathOfTextures in LoadContent, in the same order; CurrentInstruction indexes
        /// it.
        /// </summary>
        List<Texture2D> Instructions        = new List<Texture2D>();
        List<string> PathOfTextures         = new List<string>();

        /// <summary>
        /// Starts at 0 and never stays past the last index, because Update steps back before
        /// exiting.
        /// </summary>
        int CurrentInstruction;

        /// <summary>
        /// Grows the current texture in; Update and Draw treat a timer that is not Paused as
        /// running.
        /// </summary>
        Timer StartShowTimer                = new Timer(0.5f, false);
        /// <summary>
        /// Shrinks the current texture out; its finish advances to the next texture.
        /// </summary>
        Timer EndShowTimer                  = new Timer(0.25f, true);

        ContentManager content;

        /// <summary>
        /// True only while neither timer is running; recomputed every Update.
        /// </summary>
        bool CanClickForward;

        public int addValue;

        #region Initialization
        /// <summary>
        /// The given list is kept as the path list; IsPopup lets the screens beneath stay visible,
        /// and Draw dims them.
        /// </summary>
        public InstructionScreen(List<string> pathToTextures)
            : base(string.Empty)
        {
            TransitionOnTime    = TimeSpan.FromSeconds(0.5);
            TransitionOffTime   = TimeSpan.FromSeconds(0.5);

            PathOfTextures      = pathToTextures;

            IsPopup             = true;

        }

        /// <summary>
        /// Starts with no paths; GameActivated can fill them from saved state.
        /// </summary>
        public InstructionScreen()
            : base(string.Empty)
        {
            List<string> emptyPath  = new List<string>();

            TransitionOnTime    = TimeSpan.FromSeconds(0.5);
            TransitionOffTime   = TimeSpan.FromSeconds(0.5);

            PathOfTextures      = emptyPath;

            IsPopup             = true;
        }

        public override void Serialize(Stream stream)
        {
            base.Serialize(stream);
        }

        /// <summary>
        /// Appends one path per saved tutorial number, e.g. 3 gives graphics/tutorials/tut_3; these
        /// paths count only if LoadContent runs afterwards, since textures are loaded there.
        /// </summary>
        public override void GameActivated()
        {
            List<int> InstructionTutorials      = (List<int>)PhoneApplicationService.Current.State["InstrInt"];

            foreach (int tutorial in InstructionTutorials)
            {
                PathOfTextures.Add("graphics/tutorials/tut_" + tutorial.ToString());
            }

            base.GameActivated();
        }

        public override void Deserialize(Stream stream)
        {
            base.Deserialize(stream);
        }

        public override void LoadContent()
        {
            base.LoadContent();

            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content", GlobalStuff.guiSkin);

            MenuEntryTexture BackButton         = new MenuEntryTexture("graphics/icons/icon_back", "graphics/icons/icon_back_s", content);
            // Selecting the back button runs OnCancel, the same as the hardware Back button.
            BackButton.Selected                 += OnCancel;
            BackButton.Position                 = new Vector2(BackButton.GetWidth(this) + 10, GlobalStuff.GameCore.Viewport.Height - BackButton.GetHeight(this) - 10);

            MenuEntries.Add(BackButton);

            // Each path must name an existing texture asset, or the content manager throws.
            foreach (string s in PathOfTextures)
            {
                Instructions.Add(content.Load<Texture2D>(s));
            }
        }

        public override void UnloadContent()
        {
            content.Unload();
            base.UnloadContent();
        }
        #endregion

        #region Handle Input

        /// <summary>
        /// Cancelling makes the current texture shrink out over the exit transition: EndShowTimer's
        /// length becomes TransitionOffTime, which the constructors set to 0.5 seconds.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            StartShowTimer.Restart(true);

            EndShowTimer.CountTo    = (float)TransitionOffTime.TotalSeconds;
            EndShowTimer.Restart(false);

            base.OnCancel(playerIndex);
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            StartShowTimer.Update(gameTime);
            EndShowTimer.Update(gameTime);

            // Example with three textures: finishing the shrink-out of index 2 makes it 3, which
            // is out of range, so it goes back to 2 and Draw keeps using it while the screen
            // exits.
            if (EndShowTimer.FinishedThisFrame)
            {
                CurrentInstruction++;

                if (CurrentInstruction >= Instructions.Count)
                {
                    CurrentInstruction--;
                    ExitScreen();
                }
                else
                {
                    // Otherwise the next texture starts growing in.
                    StartShowTimer.Restart(false);
                }
            }

            if (StartShowTimer.Paused && EndShowTimer.Paused)
            {
                CanClickForward = true;
            }
            else
            {
                CanClickForward = false;
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            // Dims the screens beneath to two thirds of the transition alpha, about 0.67 when
            // fully on.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2.0f / 3.0f);

            // Indexed directly, so at least one texture must be loaded before the first Draw.
            Texture2D textureToDraw             = Instructions[CurrentInstruction];
            SpriteBatch spriteBatch             = GlobalStuff.SpriteBatch;
            Rectangle viewport                  = GlobalStuff.GameCore.Viewport;

            float modifiedPosition              = (float)System.Math.Pow(TransitionPosition, 2);
            float value                         = 1 - modifiedPosition;
            // increase is the texture's scale; 0.94 is kept when no case below applies.
            float increase                      = .94f;
            float transitionAlpha               = TransitionAlpha;

            // Only the first matching case applies: during TransitionOn, position 0.5 gives 0.94 ×
            // 0.5 = 0.47; otherwise a running StartShowTimer or EndShowTimer sets the scale, and
            // an exiting screen with both timers stopped draws at scale 0.
            if (ScreenState == ScreenState.TransitionOn)
            {
                increase                        *= (1.0f - TransitionPosition);
            }
            else if (!StartShowTimer.Paused)
            {
                increase                        = StartShowTimer.Percentage + StartShowTimer.FadeInOut;
            }
            else if (!EndShowTimer.Paused)
            {
                increase                        = EndShowTimer.InversePercentage;
                // On the last texture the shrink-out also fades it, since no next texture follows.
                if (CurrentInstruction == Instructions.Count - 1)
                {
                    transitionAlpha = EndShowTimer.InversePercentage;
                }
            }
            else if (IsExiting)
            {
                increase                        = 0;
            }

            spriteBatch.Begin();

            // The texture is centred on the viewport with its own centre as origin, so scaling
            // keeps it centred.
            spriteBatch.Draw3(textureToDraw, new Vector2(viewport.Width / 2, viewport.Height / 2), Rectangle.Empty, EvilXNALib.ColorByFloat(Color.White, transitionAlpha), 0, new Vector2(textureToDraw.Width / 2, textureToDraw.Height / 2), increase, SpriteEffects.None, 1.0f, true);
            // Draw all MENU ENTRIES
            value           = modifiedPosition;
            value           = 1 - value;
            // The menu entries use the same eased transition value as the pause button in
            // GameplayScreen.
            increase        = value + GlobalStuff.FadeInOut(value);

            for (int i = 0; i < MenuEntries.Count; i++)
            {
                MenuEntry entry = MenuEntries[i];

                entry.Position = new Vector2((entry.GetWidth(this) + 10), viewport.Height - entry.GetHeight(this) - 10);

                bool isSelected = IsActive && (i == selectedEntry);

                Vector2 offsetPosition = Vector2.Zero;

                entry.Scale = increase;
                entry.Draw(this, offsetPosition, gameTime);
            }

            spriteBatch.End();
        }
        #endregion

        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu. Unlike Update, this method is only called when
        /// the screen is active, and not when some other screen has taken the focus.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            bool isSelected             = false;

            // For input tests we pass in our ControllingPlayer, which may
            // either be null (to accept input from any player) or a specific index.
            // If we pass a null controlling player, the InputState helper returns to
            // us which player actually provided the input. We pass that through to
            // OnSelectEntry and OnCancel, so they can tell which player triggered them.
            PlayerIndex playerIndex;

            // Check from BACK BUTTON
            if (input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out playerIndex))
            {
                // Back counts as handled input, so no tap in this call can advance the
                // instruction.
                OnCancel(playerIndex);
                isSelected = true;
            }

            base.HandleInput(input);

            foreach (GestureSample gesture in input.Gestures)
            {
                // Check from MENU BUTTON
                if (gesture.GestureType == GestureType.Tap)
                {
                    // Check if tap is on MENU BUTTON or not
                    Point position = new Point((int)gesture.Position.X, (int)gesture.Position.Y);

                    // Check actions of all MENU ENTRIES
                    for (int i = 0; i < MenuEntries.Count; i++)
                    {
                        MenuEntry entry = MenuEntries[i];

                        // Hitting an entry selects it and ends the search, so a tap on the back
                        // button cancels instead of advancing.
                        if (GetMenuEntryHitBounds(entry).Contains(position))
                        {
                            isSelected = true;
                            OnSelectEntry(i, PlayerIndex.One);
                            break;
                        }
                    }

                    // isSelected is not reset between gestures, so once anything in this call has
                    // been handled, later taps in the same call do not advance.
                    if (isSelected == false)
                    {
                        if (CanClickForward)    // Move on to the next instruction
                        {
                            // Restarts EndShowTimer; when it finishes, Update moves to the next
                            // texture or exits.
                            EndShowTimer.Restart(false);
                        }
                    }
                }
            }
        }
    }
}
