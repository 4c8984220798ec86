/*
 * Shows a popup that asks the player to buy the full game, with a yes and a no button drawn as
 * textures over a dimmed backdrop. LoadContent lazily creates a private content manager, loads
 * four panel textures and adds the two entries, which are given the same manager. UnloadContent
 * releases everything through that manager, so it relies on LoadContent having run first. Yes
 * closes the popup through ExitScreen, and no goes through the base cancel path. Update watches
 * for focus coming back from another screen and, once the game no longer reports a trial, swaps
 * this popup for BoughtGameScreen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GameStateManagement.Helpers.Screens
{
    class PurchaseScreen : MenuScreen
    {
        Texture2D tex_bg;
        Texture2D tex_purchaseText;
        Texture2D tex_purchaseTitle;
        Texture2D tex_purchaseConvince;
        Microsoft.Xna.Framework.Content.ContentManager content;
        /// <summary>
        /// Holds the otherScreenHasFocus value from the previous Update, so Update can catch the
        /// moment focus comes back.
        /// </summary>
        bool WasOtherScreenFocused;

        /// <summary>
        /// The base menu gets an empty title, and the heading is drawn from tex_purchaseTitle
        /// instead.
        /// </summary>
        public PurchaseScreen() : base( String.Empty) 
        {
            IsPopup = true;
        }

        public override void LoadContent()
        {
            // The manager is created only once, so a second LoadContent reuses it rather than
            // making another.
            if (content == null)
            {
                content = new Microsoft.Xna.Framework.Content.ContentManager(ScreenManager.Game.Services, "Content", GlobalStuff.guiSkin);
            }

            tex_bg = content.Load<Texture2D>("graphics/UI/purchaseScr_bg");
            tex_purchaseText = content.Load<Texture2D>("graphics/UI/purchaseScr_text");
            tex_purchaseTitle = content.Load<Texture2D>("graphics/UI/purchaseScr_title");
            tex_purchaseConvince = content.Load<Texture2D>("graphics/UI/purchaseScr_convince");

            // Entry order sets the layout: Draw places the first entry right of centre and each
            // later one 125 pixels further left.
            MenuEntry me = new MenuEntryTexture( "graphics/icons/icon_yes", "graphics/icons/icon_yes_s", content );
            me.Selected += PurchaseMenuEntrySelected;
            MenuEntries.Add( me );

            me = new MenuEntryTexture( "graphics/icons/icon_no", "graphics/icons/icon_no_s", content );
            me.Selected += OnCancel;
            MenuEntries.Add( me );
            
            base.LoadContent();
        }

        void PurchaseMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            this.ExitScreen();

            // The controlling player falls back to PlayerIndex.One when none is set.
            PlayerIndex player = PlayerIndex.One;
            if (ControllingPlayer.HasValue)
            {
                player = ControllingPlayer.Value;
            }
        }

        public override void UnloadContent()
        {
            content.Unload();
            base.UnloadContent();
        }



        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // This acts only on the Update where otherScreenHasFocus goes from true to false, not
            // on every frame without focus.
            if( WasOtherScreenFocused && !otherScreenHasFocus )
            {
                if( !GlobalStuff.GameCore.IsTrial() )
                {//bought Pro => Thanks gameskreen
                    ExitScreen();
                    ScreenManager.AddScreen( new BoughtGameScreen(), ControllingPlayer );
                }
            }
            // The value is stored after the check, so the next Update compares against this
            // frame's value.
            WasOtherScreenFocused = otherScreenHasFocus;

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            // This is the scale for the background and buttons. For example, TransitionPosition 0
            // gives l_tmp 1 and a scale of 1 + FadeInOut(1), while 1 gives l_tmp 0 and a scale of
            // FadeInOut(0).
            float l_t2 = (float)Math.Pow(TransitionPosition, 2);
            float l_tmp = 1 - l_t2;
            float l_f = l_tmp + GlobalStuff.FadeInOut(l_tmp);

            // Dims the screens beneath to two thirds of the transition alpha.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3); 

            SpriteBatch l_spriteBatch = GlobalStuff.SpriteBatch;

            Rectangle l_vp = GlobalStuff.GameCore.Viewport;


            //draw the background
            l_spriteBatch.Begin();
            // The centred origin keeps the background centred on the viewport while l_f scales it.
            l_spriteBatch.Draw3(
                        tex_bg,
                        new Vector2(l_vp.Width / 2, l_vp.Height / 2),
                        Rectangle.Empty,
                        GlobalStuff.ColorByFloat(Color.White, TransitionAlpha),
                        0,
                        new Vector2(tex_bg.Width / 2, tex_bg.Height / 2),
                        l_f,
                        SpriteEffects.None,
                        1.0f,
                        true
            );

            // The origin is zero, so the title's top-left corner sits 190 pixels left of and above
            // the viewport centre, and the title is not scaled.
            l_spriteBatch.Draw3(
                        tex_purchaseTitle,
                        new Vector2(l_vp.Width / 2, l_vp.Height / 2) - new Vector2( 190,190),
                        Rectangle.Empty,
                        GlobalStuff.ColorByFloat(Color.White, TransitionAlpha),
                        0,
                        Vector2.Zero,
                        1,
                        SpriteEffects.None,
                        1.0f,
                        true
            );
            // Subtracting (0,-105) puts the text's centre 105 pixels below the viewport centre.
            l_spriteBatch.Draw3(
                        tex_purchaseText,
                        new Vector2(l_vp.Width / 2, l_vp.Height / 2) - new Vector2( 0,-105),
                        Rectangle.Empty,
                        GlobalStuff.ColorByFloat(Color.White, TransitionAlpha),
                        0,
                        new Vector2( tex_purchaseText.Width*0.5f, tex_purchaseText.Height*0.5f),
                        1,
                        SpriteEffects.None,
                        1.0f,
                        true
            );
            // The convince panel is centred 55 pixels above the viewport centre.
            l_spriteBatch.Draw3(
                        tex_purchaseConvince,
                        new Vector2(l_vp.Width / 2, l_vp.Height / 2) - new Vector2( 0,55),
                        Rectangle.Empty,
                        GlobalStuff.ColorByFloat(Color.White, TransitionAlpha),
                        0,
                        new Vector2( tex_purchaseConvince.Width*0.5f, tex_purchaseConvince.Height*0.5f),
                        1,
                        SpriteEffects.None,
                        1.0f,
                        true
            );
            float l_entrywidth = 125;
            // Despite its name, y is a horizontal offset. With two entries it starts at
            // 2*62.5-62.5 = 62.5, so yes sits at +62.5 and no at -62.5 from the centre.
            float y = ((MenuEntries.Count) * (l_entrywidth*0.5f)- l_entrywidth*0.5f);

            // Draw each menu entry in turn.
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                MenuEntry menuEntry = MenuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry);
                // Vertically, every entry sits 15 pixels above the background's unscaled bottom
                // edge.
                Vector2 p = (new Vector2(
                    l_vp.Width / 2,
                    l_vp.Height / 2
                )
                    +
                    new Vector2(y,tex_bg.Height*0.5f-15) );
                // Entries take the same scale as the background, so they grow and shrink with it.
                menuEntry.Scale = l_f;
                menuEntry.Draw(this, p , isSelected, gameTime);
                y = y - l_entrywidth;
            }
            l_spriteBatch.End();
        }


    }
}
