/*
 * Asks the player to confirm erasing saved progress. Yes deletes the autosave, loads progress
 * again under the same name, seeds level 0 if nothing is unlocked, installs the result on the game
 * core, opens ResetCompleteScreen and closes this popup; no only cancels. Update also swaps this
 * popup for BoughtGameScreen when focus returns from another screen and the game no longer reports
 * a trial. Content goes through a private manager created in LoadContent and released in
 * UnloadContent. Draw lays out the panels and the two buttons around the viewport centre.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GameStateManagement.Helpers.Screens
{
    class ResetGameScreen : MenuScreen
    {
        Texture2D tex_bg;
        Texture2D tex_text;
        Texture2D tex_title;
        Microsoft.Xna.Framework.Content.ContentManager content;
        /// <summary>
        /// Holds the previous Update's otherScreenHasFocus, used to spot the moment focus returns.
        /// </summary>
        bool WasOtherScreenFocused;

        public ResetGameScreen() : base( String.Empty) 
        {
            IsPopup = true;
        }

        public override void LoadContent()
        {
            if (content == null)
            {
                // The manager is created only once, so a repeated LoadContent reuses it.
                content = new Microsoft.Xna.Framework.Content.ContentManager(ScreenManager.Game.Services, "Content", GlobalStuff.guiSkin);
            }

            tex_bg = content.Load<Texture2D>("graphics/UI/level_bg_finish");
            tex_text = content.Load<Texture2D>("graphics/UI/resetScr_text");
            tex_title = content.Load<Texture2D>("graphics/UI/resetScr_title");

            // The first entry is yes and is drawn right of centre; no follows 125 pixels to the
            // left.
            MenuEntry me = new MenuEntryTexture( "graphics/icons/icon_yes", "graphics/icons/icon_yes_s", content );
            me.Selected += ResetMenuEntrySelected;
            MenuEntries.Add( me );

            me = new MenuEntryTexture( "graphics/icons/icon_no", "graphics/icons/icon_no_s", content );
            me.Selected += OnCancel;
            MenuEntries.Add( me );
            
            base.LoadContent();
        }

        void ResetMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            //Reset the game => Erase savefile!
            GameCore.DeleteFile( "Autosave" ) ;
            // With the file deleted, whatever LoadOrCreate returns is checked for zero unlocked
            // levels before it is used.
            LevelsUnlocked l_lu = GameCore.LoadOrCreate<LevelsUnlocked>( "Autosave" );
            // Level 0 is seeded only when no level is unlocked, so a result that already has one
            // is left as it is.
            if( l_lu.UnlockedLvls == 0 )
            {
                //standard playable level
                l_lu.AddOrAdjustLevelValue( 0, -1, -1, 0 );
            }
            // Installs the new progress on the game core in place of the old instance.
            GlobalStuff.GameCore.LevelsUnlockedHelper = l_lu;
            // The completion popup is added before this one is cancelled, and OnCancel receives
            // the same sender and arguments as if no had been chosen.
            ScreenManager.AddScreen( new ResetCompleteScreen(), ControllingPlayer );
            OnCancel( sender, e );
        }

        public override void UnloadContent()
        {
            content.Unload();
            base.UnloadContent();
        }



        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // This runs only on the Update where otherScreenHasFocus goes from true to false.
            if( WasOtherScreenFocused && !otherScreenHasFocus )
            {
                if( !GlobalStuff.GameCore.IsTrial() )
                {//bought Pro => Thanks gameskreen
                    ExitScreen();
                    ScreenManager.AddScreen( new BoughtGameScreen(), ControllingPlayer );
                }
            }
            // The value is updated after the check, so the next frame compares with this one.
            WasOtherScreenFocused = otherScreenHasFocus;

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            // This uses the same easing as the other popups; for example, TransitionPosition 0.2
            // gives l_tmp 1 - 0.04 = 0.96.
            float l_t2 = (float)Math.Pow(TransitionPosition, 2);
            float l_tmp = 1 - l_t2;
            float l_f = l_tmp + GlobalStuff.FadeInOut(l_tmp);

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

            // The title's top-left corner is 190 pixels left of and 45 above the centre.
            l_spriteBatch.Draw3(
                        tex_title,
                        new Vector2(l_vp.Width / 2, l_vp.Height / 2) - new Vector2( 190,45),
                        Rectangle.Empty,
                        GlobalStuff.ColorByFloat(Color.White, TransitionAlpha),
                        0,
                        Vector2.Zero,
                        1,
                        SpriteEffects.None,
                        1.0f,
                        true
            );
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
            // The offset starts at 62.5 for two entries and steps 125 to the left per entry,
            // putting yes at +62.5 and no at -62.5.
            float x = ((MenuEntries.Count) * (l_entrywidth*0.5f)- l_entrywidth*0.5f);

            // Draw each menu entry in turn.
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                MenuEntry menuEntry = MenuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry);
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
