/*
 * Shows a popup menu screen with a panel, a title image, a text image and one accept entry that
 * dismisses it through OnCancel. LoadContent loads the three textures and the entry through a
 * content manager owned by the screen. Draw shades the screens behind it, scales the panel with
 * the transition and lines the entries up along the panel's lower edge.
 */
using System;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using GameStateManagement.Helpers;
using GameStateManagement.Helpers.XMLData;




namespace GameStateManagement.Helpers.Screens
{
    class CollectMoreStarsScreen : MenuScreen
    {
        Texture2D tex_bg;
        Texture2D tex_text;
        Texture2D tex_title;
        ContentManager content;

        public CollectMoreStarsScreen()
            : base(string.Empty)
        {
            // As a popup the screen is drawn over others, which the fade in Draw darkens to two
            // thirds of the transition alpha.
            IsPopup = true;
        }

        // Load graphics content for the menu entries.
        public override void LoadContent()
        {
            // Created on first load and reused after; UnloadContent frees all its assets.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content", GlobalStuff.guiSkin);

            tex_bg = content.Load<Texture2D>("graphics/UI/level_bg_finish");
            tex_text = content.Load<Texture2D>("graphics/UI/collectStars_text");
            tex_title = content.Load<Texture2D>("graphics/UI/collectStars_title");

            MenuEntry btn_accept = new MenuEntryTexture("graphics/icons/icon_accept", "graphics/icons/icon_accept_s", content);
            // The accept entry closes the popup the same way a cancel would.
            btn_accept.Selected += OnCancel;
            MenuEntries.Add(btn_accept);

            base.LoadContent();
        }

        /// <summary>
        /// Unload graphics content used by the game.
        /// </summary>
        public override void UnloadContent()
        {
            content.Unload();

            base.UnloadContent();
        }

        public override void Draw(GameTime gameTime)
        {
            // With TransitionPosition at 0 the alpha is 1; at 0.5 it is 1 − 0.25 = 0.75, and
            // FadeInOut of it is added to give the scale.
            float alphaSquared = (float)Math.Pow(TransitionPosition, 2);
            float alpha = 1 - alphaSquared;
            float scale = alpha + GlobalStuff.FadeInOut(alpha);

            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            SpriteBatch batch = GlobalStuff.SpriteBatch;
            Rectangle viewport = GlobalStuff.GameCore.Viewport;
            batch.Begin();
            // Centred origin, so the panel grows outward from the middle of the viewport.
            batch.Draw3(tex_bg, new Vector2(viewport.Width / 2, viewport.Height / 2), Rectangle.Empty, EvilXNALib.ColorByFloat(Color.White, TransitionAlpha), 0, new Vector2(tex_bg.Width / 2, tex_bg.Height / 2), scale, SpriteEffects.None, 1, true);

            // Drawn from its top-left corner at (−190, −85) from the centre and at unit scale.
            batch.Draw3(tex_title, new Vector2(viewport.Width / 2, viewport.Height / 2) + new Vector2(-190, -85), Rectangle.Empty, EvilXNALib.ColorByFloat(Color.White, TransitionAlpha), 0, Vector2.Zero, 1, SpriteEffects.None, 1, true);
            batch.Draw3(tex_text, new Vector2(viewport.Width / 2, viewport.Height / 2) + new Vector2(0, 0), Rectangle.Empty, EvilXNALib.ColorByFloat(Color.White, TransitionAlpha), 0, new Vector2(tex_text.Width * 0.5f, tex_text.Height * 0.5f), 1, SpriteEffects.None, 1, true);

            // Draw each menu entry in turn.
            float separation = 125;
            // For n entries this is (n − 1) × 62.5, so a single entry sits at x = 0 and further
            // ones step left by 125.
            float x = MenuEntries.Count * (separation * 0.5f) - (separation * 0.5f);
            for (int i = 0; i < MenuEntries.Count; i++)
            {

                MenuEntry menuEntry = MenuEntries[i];
                bool isSelected = IsActive && (i == selectedEntry);

                // Placed 15 pixels above the panel's unscaled bottom edge.
                Vector2 position = new Vector2(viewport.Width / 2, viewport.Height / 2) + new Vector2(x, tex_bg.Height * 0.5f - 15);
                // Shares the transition scale with the panel.
                menuEntry.Scale = scale;
                menuEntry.Draw(this, position, isSelected, gameTime);
                x -= separation;
            }

            batch.End();
        }

    }
}
