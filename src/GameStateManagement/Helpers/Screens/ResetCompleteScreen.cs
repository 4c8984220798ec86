/*
 * Shows a popup confirming that saved progress was reset, with a single accept button that closes
 * it through the base cancel path. ResetGameScreen adds this popup after erasing the save.
 * LoadContent lazily creates a private content manager that the button is also given, and
 * UnloadContent releases that manager, so it needs LoadContent to have run. Draw follows the same
 * layout as the other popups: a dimmed backdrop, a background scaled with the transition, an
 * unscaled title and text, and the button row along the bottom.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GameStateManagement.Helpers.Screens
{
    class ResetCompleteScreen : MenuScreen
    {
        Texture2D tex_bg;
        Texture2D tex_text;
        Texture2D tex_title;
        Microsoft.Xna.Framework.Content.ContentManager content;

        /// <summary>
        /// The base menu gets an empty title, and the heading comes from tex_title instead.
        /// </summary>
        public ResetCompleteScreen() : base( String.Empty) 
        {
            IsPopup = true;
        }

        public override void LoadContent()
        {
            // The manager is created only once, so a repeated LoadContent reuses it.
            if (content == null)
            {
                content = new Microsoft.Xna.Framework.Content.ContentManager(ScreenManager.Game.Services, "Content", GlobalStuff.guiSkin);
            }

            // ResetGameScreen uses the same background asset, and each screen loads it through its
            // own manager.
            tex_bg = content.Load<Texture2D>("graphics/UI/level_bg_finish");
            tex_text = content.Load<Texture2D>("graphics/UI/resetCompScr_text");
            tex_title = content.Load<Texture2D>("graphics/UI/resetScr_title");

            MenuEntry me = new MenuEntryTexture( "graphics/icons/icon_accept", "graphics/icons/icon_accept_s", content );
            // Accepting only dismisses the popup.
            me.Selected += OnCancel;
            MenuEntries.Add( me );
            
            base.LoadContent();
        }



        public override void UnloadContent()
        {
            content.Unload();
            base.UnloadContent();
        }



        public override void Draw(GameTime gameTime)
        {
            // l_tmp is 1 - TransitionPosition². For example, 0.8 gives 1 - 0.64 = 0.36 before
            // FadeInOut is added.
            float l_t2 = (float)Math.Pow(TransitionPosition, 2);
            float l_tmp = 1 - l_t2;
            float l_f = l_tmp + GlobalStuff.FadeInOut(l_tmp);

            // Dims the screens beneath to two thirds of the transition alpha.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3); 

            SpriteBatch l_spriteBatch = GlobalStuff.SpriteBatch;
            Rectangle l_vp = GlobalStuff.GameCore.Viewport;


            //draw the background
            l_spriteBatch.Begin();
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

            // The origin is zero, so the title's top-left corner is 190 pixels left of and 85
            // above the centre.
            l_spriteBatch.Draw3(
                        tex_title,
                        new Vector2(l_vp.Width / 2, l_vp.Height / 2) - new Vector2( 190,85),
                        Rectangle.Empty,
                        GlobalStuff.ColorByFloat(Color.White, TransitionAlpha),
                        0,
                        Vector2.Zero,
                        1,
                        SpriteEffects.None,
                        1.0f,
                        true
            );
            // Subtracting (0,0) leaves the text centred on the viewport.
            l_spriteBatch.Draw3(
                        tex_text,
                        new Vector2(l_vp.Width / 2, l_vp.Height / 2) - new Vector2( 0,0),
                        Rectangle.Empty,
                        GlobalStuff.ColorByFloat(Color.White, TransitionAlpha),
                        0,
                        new Vector2( tex_text.Width*0.5f, tex_text.Height*0.5f),
                        1,
                        SpriteEffects.None,
                        1.0f,
                        true
            );

            float l_entrywidth = 125;
            // With one entry x starts at 0, so the button is centred horizontally.
            float x = ((MenuEntries.Count) * (l_entrywidth*0.5f)- l_entrywidth*0.5f);

            // Draw each menu entry in turn.
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                MenuEntry menuEntry = MenuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry);
                // The button sits 15 pixels above the background's unscaled bottom edge and scales
                // with it.
                Vector2 p = (new Vector2(
                    l_vp.Width / 2,
                    l_vp.Height / 2
                )
                    +
                    new Vector2(x,tex_bg.Height*0.5f-15) );
                menuEntry.Scale = l_f;
                menuEntry.Draw(this, p , isSelected, gameTime);
                x = x - l_entrywidth;
            }
            l_spriteBatch.End();
        }


    }
}
