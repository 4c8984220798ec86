/*
 * Runs the end-credits screen. A column of credit images scrolls while the screen's transition
 * alpha fades them, with a back entry and a privacy entry along the bottom. The screen exits once
 * a credit part reports that it is finished. On suspension, the progress of the first part and the
 * position of every part are written into the phone's application state. On reactivation they are
 * read back into fields that LoadContent uses when it builds the parts: it shortens their show
 * time, moves them to the stored positions, and then resets the fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Particles;
using Particles.Emitters;
using Microsoft.Phone.Shell;

namespace GameStateManagement.Helpers.Screens
{
    class CreditsScreen : MenuScreen
    {
        #region state save variables
        /// <summary>
        /// Fraction of show time already used, read back in GameActivated. LoadContent multiplies
        /// every part's show time by one minus this value and then sets it back to zero.
        /// </summary>
        private float percentComplete = 0.0f;

        /// <summary>
        /// Credit parts in top-to-bottom order. Indexes here line up with indexes in
        /// savedPositions, and the first part's progress is the one saved for the whole scroll.
        /// </summary>
        private List<CutscenePart> endcredits = new List<CutscenePart>();
        #endregion

        /// <summary>
        /// Becomes true once any part reports IsFinished and is never cleared, so from then on
        /// Update asks for the screen's exit.
        /// </summary>
        private bool Finished = false;
        ContentManager content;
        Texture2D m_creditsTex = null;

        /// <summary>
        /// Positions carried from GameDeactivated through GameActivated to LoadContent, one per
        /// credit part in list order.
        /// </summary>
        private List<Vector2> savedPositions = new List<Vector2>();

        public CreditsScreen() : base("Credits")
        {
            // The credits music is started at construction, before any content is loaded.
            EvilAudioManager.Self.PlayMusic("MorphBallCredits", true);
        }

        public override void GameDeactivated(object sender, DeactivatedEventArgs e)
        {
            // Only the first part's PercentComplete is saved. On resume that single value shortens
            // every part's show time alike.
            PhoneApplicationService.Current.State["CS_PercentPassed"] = endcredits.First().PercentComplete;
            // Positions are stored afresh, one per part, so a second suspension without a reload
            // in between does not append a second set.
            savedPositions.Clear();
            foreach(var part in endcredits){
                savedPositions.Add(part.Position);
            }
            PhoneApplicationService.Current.State["CS_Positions"] = savedPositions;

            base.GameDeactivated(sender, e);
        }

        public override void GameActivated()
        {
            // Both casts expect the keys written by GameDeactivated. The restored values only take
            // effect if LoadContent runs after this, because that is where they are applied.
            percentComplete = (float)PhoneApplicationService.Current.State["CS_PercentPassed"];
            savedPositions = (List<Vector2>)PhoneApplicationService.Current.State["CS_Positions"];
            base.GameActivated();
        }

        public override void LoadContent()
        {
            // The content manager is created once and kept if LoadContent runs again.
            // UnloadContent releases everything loaded through it.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content", GlobalStuff.guiSkin);

            Rectangle r = ScreenManager.GameCore.Viewport;

            MenuEntryTexture back = new MenuEntryTexture("graphics/icons/icon_back", "graphics/icons/icon_back_s", content);
            back.Selected += OnCancel;
            back.Position = new Vector2(back.GetWidth(this) + 10, r.Height - back.GetHeight(this) - 10);
            MenuEntries.Add(back); // hack..

            m_creditsTex = content.Load<Texture2D>("graphics/credits");

            GraphicsDevice graphicsDevice = ScreenManager.GraphicsDevice;
            // Stacking starts with the first image centred horizontally at Y 480. Every later
            // image is placed relative to the one before it.
            Vector2 pos = new Vector2(GlobalStuff.GameCore.Viewport.Width * 0.5f, 480f);
            float scrollSpeed = 60f;
            float showTime = 53f;
            float spacing = 50f;

            Texture2D tex;

            tex = content.Load<Texture2D>("graphics/buttons/head_credits"); //graphics/buttons/head_credits
            // The show time shrinks by the saved progress so a resumed run finishes on schedule.
            // For example, with percentComplete 0.4 the value is 53 * 0.6 = 31.8.
            endcredits.Add(new CutscenePart(pos, 0.5f, 0.5f, showTime * (1.0f - percentComplete), MoveDir.Down, scrollSpeed, 1f, 1f, tex));

            tex = content.Load<Texture2D>("graphics/published_by");
            // Each image's centre goes below the previous one by half of each height plus the
            // spacing. For example, heights 100 and 60 give 50 + 30 + 50 = 130.
            pos.Y += endcredits.Last().tex.Height * 0.5f + tex.Height * 0.5f + spacing;
            endcredits.Add(new CutscenePart(pos, 0.5f, 0.5f, showTime * (1.0f - percentComplete), MoveDir.Down, scrollSpeed, 1f, 1f, tex));
       
            tex = content.Load<Texture2D>("graphics/credits_version");
            pos.Y += endcredits.Last().tex.Height * 0.5f + tex.Height * 0.5f + spacing;
            endcredits.Add(new CutscenePart(pos, 0.5f, 0.5f, showTime * (1.0f - percentComplete), MoveDir.Down, scrollSpeed, 1f, 1f, tex));

            tex = content.Load<Texture2D>("graphics/credits_sponsor");
            pos.Y += endcredits.Last().tex.Height * 0.5f + tex.Height * 0.5f + spacing;
            endcredits.Add(new CutscenePart(pos, 0.5f, 0.5f, showTime * (1.0f - percentComplete), MoveDir.Down, scrollSpeed, 1f, 1f, tex));

            tex = content.Load<Texture2D>("graphics/credits");
            pos.Y += endcredits.Last().tex.Height * 0.5f + tex.Height * 0.5f + spacing;
            endcredits.Add(new CutscenePart(pos, 0.5f, 0.5f, showTime * (1.0f - percentComplete), MoveDir.Down, scrollSpeed, 1f, 1f, tex));

            tex = content.Load<Texture2D>("graphics/credits_music");
            pos.Y += endcredits.Last().tex.Height * 0.5f + tex.Height * 0.5f + spacing;
            endcredits.Add(new CutscenePart(pos, 0.5f, 0.5f, showTime * (1.0f - percentComplete), MoveDir.Down, scrollSpeed, 1f, 1f, tex));

            tex = content.Load<Texture2D>("graphics/credits_thanks");
            pos.Y += endcredits.Last().tex.Height * 0.5f + tex.Height * 0.5f + spacing;
            endcredits.Add(new CutscenePart(pos, 0.5f, 0.5f, showTime * (1.0f - percentComplete), MoveDir.Down, scrollSpeed, 1f, 1f, tex));

            tex = content.Load<Texture2D>("graphics/credits_jalvavo_text");
            pos.Y += endcredits.Last().tex.Height * 0.5f + tex.Height * 0.5f + spacing;
            endcredits.Add(new CutscenePart(pos, 0.5f, 0.5f, showTime * (1.0f - percentComplete), MoveDir.Down, scrollSpeed, 1f, 1f, tex));

            tex = content.Load<Texture2D>("graphics/credits_jalvavo_logo");
            pos.Y += endcredits.Last().tex.Height * 0.5f + tex.Height * 0.5f + spacing;
            endcredits.Add(new CutscenePart(pos, 0.5f, 0.5f, showTime * (1.0f - percentComplete), MoveDir.Down, scrollSpeed, 1f, 1f, tex));

            // Saved positions replace the computed ones by index, so the order in which parts are
            // added above must match the order that was saved.
            for(int i=0; i<savedPositions.Count; ++i){
                endcredits[i].Position = savedPositions[i];
            }
            // Clearing both values here keeps a later LoadContent without a new activation from
            // reusing old progress or positions.
            percentComplete = 0f;
            savedPositions.Clear();
            MenuEntry privacyButton = new MenuEntryTexture("graphics/buttons/button_privacy", "graphics/buttons/button_privacy", content);
            privacyButton.customPosition = true;
            // The privacy entry sits one eighth of the viewport width in from the right edge, on
            // the back entry's baseline. Its custom flags stop Draw from moving or rescaling it.
            privacyButton.Position = new Vector2(graphicsDevice.Viewport.Width - graphicsDevice.Viewport.Width / 8, r.Height - back.GetHeight(this) - 10);
            privacyButton.Scale = 1.5f;
            privacyButton.customScale = true;
            privacyButton.Selected += privacyButtonSelected;
            MenuEntries.Add(privacyButton);
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        void privacyButtonSelected(object sender, PlayerIndexEventArgs e)
        {
            string url = string.Empty;
            // One of two privacy pages is chosen by isPremiumVersion and passed to showWebView.
            if (GameOptions.Self.isPremiumVersion)
                url = "http://apps.example/privacy/morphball_premium.html";
            else
                url = "http://apps.example/privacy/morphball_freemium.html";
            EtceteraAndroid.showWebView(url);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {


            // Each frame every part takes the screen's TransitionAlpha and is recentred on the
            // viewport width before it advances, so only the Y of a restored position survives.
            foreach (CutscenePart part in endcredits)
            {
                if (part.IsFinished == true)
                {
                    Finished = true;
                }
                part.Alpha = TransitionAlpha;
                part.Position.X = GlobalStuff.GameCore.Viewport.Width * 0.5f;
                part.Update(gameTime);
            }

            if (Finished == true)
            {
                ExitScreen();
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {

            Rectangle r = GlobalStuff.GameCore.Viewport;

            // Squaring TransitionPosition eases the transition: 0.5 gives an offset of 0.25 and an
            // opacity of 0.75. percentScale then sizes every entry without a custom scale.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            float percentOpacity = 1f - transitionOffset;
            float percentScale = percentOpacity + GlobalStuff.FadeInOut(percentOpacity);

            Vector2 transitionVec = Vector2.Zero;
            if (ScreenState == ScreenState.TransitionOn)
                transitionVec.X -= transitionOffset * 256;
            else
                transitionVec.X += transitionOffset * 512;

            GlobalStuff.SpriteBatch.Begin();
            foreach (CutscenePart part in endcredits)
            { 
                part.Draw(gameTime, ScreenManager.SpriteBatch);
            }
            for (int i = 0; i < MenuEntries.Count; ++i)
            {
                var entry = MenuEntries[i];
                // Entries without a custom position are put back at the bottom-left every frame,
                // one own width plus 10 in from the left and 10 above the bottom edge.
                if (entry.customPosition == true){
                }
                else{
                    entry.Position = new Vector2(entry.GetWidth(this) + 10, r.Height - entry.GetHeight(this) - 10);
                }


                bool isFocused = IsActive && (i == selectedEntry);

                Vector2 pos = Vector2.Zero;
                if (entry.customScale == false)
                    entry.Scale = percentScale;
                entry.Draw(this, pos, gameTime);
            }

            SpriteFont font = ScreenManager.spFont;

            DrawTitle();
           

            GlobalStuff.SpriteBatch.End();
        }
    }
}
