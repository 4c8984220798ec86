using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameStateManagement
{
    /// <summary>
    /// Base class for screens that hold a list of menu entries. An entry is chosen by touch:
    /// pressing on it marks it, and lifting the finger while still over it selects it. The back
    /// key cancels the menu.
    /// </summary>
    internal abstract class MenuScreen : GameScreen
    {
        #region Fields

        protected List<MenuEntry> menuEntries = new List<MenuEntry>();

        /// <summary>
        /// The entry last pressed; drawn as selected by the subclasses.
        /// </summary>
        protected int selectedEntry = 0;

        /// <summary>
        /// Drawn centred at the top of the screen by DrawTitle.
        /// </summary>
        protected Texture2D TitleTexture;

        /// <summary>
        /// True on the frame the touch is lifted.
        /// </summary>
        protected bool wasRelease;

        /// <summary>
        /// True on the frame a lifted touch selected an entry.
        /// </summary>
        protected bool entryPressed;

        /// <summary>
        /// Where the touch was on the last frame it was down; on the release frame the touch is
        /// already gone, so the release is tested here.
        /// </summary>
        protected Vector2 prevTouchpoint = Vector2.Zero;

        /// <summary>
        /// Whether the previous frame had no touch, to find the release edge.
        /// </summary>
        bool noTouchPoints = true;

        /// <summary>
        /// The entry under the touch while it is down, -1 for none.
        /// </summary>
        int pressedEntry = -1;

        #endregion

        #region Properties

        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// The title text is not drawn; menus show TitleTexture instead.
        /// </summary>
        public MenuScreen(string menuTitle)
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// The area of an entry that takes touches: the image of a texture entry.
        /// </summary>
        protected virtual Rectangle GetMenuEntryHitBounds(MenuEntry entry)
        {
            return entry.Hitbox();
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            // The back key cancels the menu.
            if (input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out playerIndex))
            {
                OnCancel(playerIndex);
            }

            TouchCollection touches = input.TouchState;
            bool noTouches = touches.Count == 0;

            entryPressed = false;

            if (!noTouches)
            {
                Point touchpoint = new Point((int)touches[0].Position.X, (int)touches[0].Position.Y);
                prevTouchpoint = new Vector2(touchpoint.X, touchpoint.Y);

                // An entry the touch passes over while down becomes the pressed one.
                for (int i = 0; i < menuEntries.Count; i++)
                {
                    if (GetMenuEntryHitBounds(menuEntries[i]).Contains(touchpoint))
                    {
                        pressedEntry = i;
                        selectedEntry = i;
                    }
                }
            }

            for (int i = 0; i < menuEntries.Count; i++)
            {
                menuEntries[i].IsSelected = !noTouches && i == pressedEntry;
            }

            // A release is the frame where touches go from present to absent.
            wasRelease = noTouches && !noTouchPoints;
            noTouchPoints = noTouches;

            if (wasRelease && pressedEntry >= 0)
            {
                int entry = pressedEntry;
                pressedEntry = -1;

                // The entry fires only if the finger was lifted over it, so sliding off before
                // lifting cancels the press.
                if (GetMenuEntryHitBounds(menuEntries[entry]).Contains(new Point((int)prevTouchpoint.X, (int)prevTouchpoint.Y)))
                {
                    entryPressed = true;
                    GlobalStuff.Audio.PlaySoundEffect("Accept");
                    OnSelectEntry(entry, PlayerIndex.One);
                }
            }
        }

        /// <summary>
        /// Raises the Selected event of the entry.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            menuEntries[entryIndex].OnSelectEntry(playerIndex);
        }

        /// <summary>
        /// Leaves the menu.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        /// <summary>
        /// Event handler form of OnCancel, for entries that close the menu.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntries[i].Update(this, isSelected, gameTime);
            }
        }

        /// <summary>
        /// Draws TitleTexture centred at the top, sliding up and fading as the screen transitions.
        /// Called inside the subclass's Begin/End; a menu without a title texture draws none.
        /// </summary>
        protected void DrawTitle()
        {
            if (TitleTexture == null)
            {
                return;
            }

            // Squaring eases the slide, e.g. a TransitionPosition of 0.5 moves the title 25 px up.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            Vector2 titlePosition = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2, 80);
            titlePosition.Y -= transitionOffset * 100;

            Vector2 titleOrigin = new Vector2(TitleTexture.Width / 2, TitleTexture.Height / 2);

            ScreenManager.SpriteBatch.Draw3(TitleTexture, titlePosition, Rectangle.Empty, EvilXNALib.ColorByFloat(Color.White, TransitionAlpha), 0, titleOrigin, 1f, SpriteEffects.None, 1f, true);
        }

        #endregion
    }
}
