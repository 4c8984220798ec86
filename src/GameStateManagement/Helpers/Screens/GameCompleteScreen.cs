/*
 * Shows the end-of-game screen: a pulsing congratulations image, one of two win images chosen by
 * whether every star was collected, a back entry and, when the option is on, a share entry that
 * posts level totals. When all stars are collected, two trumpets slide in diagonally and then
 * pulse. When the pulse ends, two mirrored groups of confetti emitters are switched on for a short
 * burst. Three timers chain this sequence inside Update, and Draw reads the same timers to place
 * and squash the trumpets. LoadContent must run first, because Update and Draw use the textures,
 * emitter groups and completion flag it sets.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Particles;
using Particles.Emitters;

namespace GameStateManagement.Helpers.Screens
{
    class GameCompleteScreen : MenuScreen
    {
        ContentManager content;
        Texture2D m_creditsTex = null;

        Texture2D m_texTrumpet = null; //graphics/UI/trumpet
        Texture2D m_congratulationsTex = null;

        /// <summary>
        /// Two groups of three confetti emitters, one per side. Their Trigger flag is the switch
        /// Update flips to start and stop each burst.
        /// </summary>
        EmitterHelper Part_Effect_GraffitiLeft, Part_Effect_GraffitiRight;

        /// <summary>
        /// Set once in LoadContent from CollectedAllStars. It picks the win image and gates the
        /// whole trumpet and confetti sequence in Update and Draw.
        /// </summary>
        bool Completed = false;

        /// <summary>
        /// Chained timers: when the move timer finishes it restarts the scale timer; when the scale
        /// timer finishes it restarts transformTimer and opens the confetti; when transformTimer
        /// finishes it closes the confetti again.
        /// </summary>
        Timer TimerMoveTrumpet = new Timer(1.5f, false);
        Timer TimerScaleTrumpet = new Timer(0.5f, true);
        Timer transformTimer = new Timer(0.5f, true);

        public GameCompleteScreen() : base(string.Empty)
        {
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content", GlobalStuff.guiSkin);

            Rectangle r = GlobalStuff.GameCore.Viewport;

            MenuEntryTexture back = new MenuEntryTexture("graphics/icons/icon_back", "graphics/icons/icon_back_s", content);
            back.Selected += OnCancel;
            back.Position = new Vector2(back.GetWidth(this) + 10, r.Height - back.GetHeight(this) - 10);
            
            // Back is the first entry, so Draw takes its width as the starting X for the whole row
            // of entries.
            MenuEntries.Add(back); // hack..

            Completed = GlobalStuff.GameCore.LevelsUnlockedHelper.CollectedAllStars();

            // The three left-side settings differ only in texture. All aim at -π/4 with a spread
            // of π/8 and emit five particles at a time, with lifetimes of three to five seconds
            // and the same three colours.
            ParticleSettings sett = new ParticleSettings();
            sett.TextureFilename = "graphics/particles/particle_fetti1";
            sett.Direction = -MathHelper.PiOver4;
            sett.DirectionSpread = MathHelper.PiOver4 * 0.5f;
            sett.Gravity = 0.2f;
            sett.Wind = 0f;
            sett.MinInitialSpeed = 60f;
            sett.MaxInitialSpeed = 200f;
            sett.MinAcceleration = -30f;
            sett.MaxAcceleration = -50f;
            sett.MinLifetime = 3f;
            sett.MaxLifetime = 5f;
            sett.StartScale = 1f;
            sett.EndScale = 1f;
            sett.StartAlpha = 1f;
            sett.EndAlpha = 1f;
            sett.FadeInAndOutAlpha = false;
            sett.MinNumParticles = 5;
            sett.MaxNumParticles = 5;
            sett.MinRotationSpeed = -MathHelper.PiOver2;
            sett.MaxRotationSpeed = MathHelper.Pi;
            sett.SpriteBlendMode = BlendState.AlphaBlend;
            sett.colors.Add(Color.Green);
            sett.colors.Add(Color.Red);
            sett.colors.Add(Color.Blue);

            // Each system is initialised and handed this screen's content manager before an
            // emitter wraps it. The same three steps repeat for all six systems.
            ParticleSystem particleSystem = new PointParticleSystem(GlobalStuff.GameCore, sett, 1);
            particleSystem.Initialize();
            particleSystem.LoadContent(content);

            ParticleEmitter emitter = new ParticleEmitter(particleSystem, 20f, Vector2.Zero);

            ParticleSettings par2 = new ParticleSettings();
            par2.TextureFilename = "graphics/particles/particle_fetti2";
            par2.Direction = -MathHelper.PiOver4;
            par2.DirectionSpread = MathHelper.PiOver4 * 0.5f;
            par2.Gravity = 0.2f;
            par2.Wind = 0f;
            par2.MinInitialSpeed = 60f;
            par2.MaxInitialSpeed = 200f;
            par2.MinAcceleration = -30f;
            par2.MaxAcceleration = -50f;
            par2.MinLifetime = 3f;
            par2.MaxLifetime = 5f;
            par2.StartScale = 1f;
            par2.EndScale = 1f;
            par2.StartAlpha = 1f;
            par2.EndAlpha = 1f;
            par2.FadeInAndOutAlpha = false;
            par2.MinNumParticles = 5;
            par2.MaxNumParticles = 5;
            par2.MinRotationSpeed = -MathHelper.PiOver2;
            par2.MaxRotationSpeed = MathHelper.Pi;
            par2.SpriteBlendMode = BlendState.AlphaBlend;
            par2.colors.Add(Color.Green);
            par2.colors.Add(Color.Red);
            par2.colors.Add(Color.Blue);

            ParticleSystem particleSystem2 = new PointParticleSystem(GlobalStuff.GameCore, par2, 1);
            particleSystem2.Initialize();
            particleSystem2.LoadContent(content);

            ParticleEmitter emitter2 = new ParticleEmitter(particleSystem2, 20f, Vector2.Zero);



            ParticleSettings par3 = new ParticleSettings();
            par3.TextureFilename = "graphics/particles/particle_fetti3";
            par3.Direction = -MathHelper.PiOver4;
            par3.DirectionSpread = MathHelper.PiOver4 * 0.5f;
            par3.Gravity = 0.2f;
            par3.Wind = 0f;
            par3.MinInitialSpeed = 60f;
            par3.MaxInitialSpeed = 200f;
            par3.MinAcceleration = -30f;
            par3.MaxAcceleration = -50f;
            par3.MinLifetime = 3f;
            par3.MaxLifetime = 5f;
            par3.StartScale = 1f;
            par3.EndScale = 1f;
            par3.StartAlpha = 1f;
            par3.EndAlpha = 1f;
            par3.FadeInAndOutAlpha = false;
            par3.MinNumParticles = 5;
            par3.MaxNumParticles = 5;
            par3.MinRotationSpeed = -MathHelper.PiOver2;
            par3.MaxRotationSpeed = MathHelper.Pi;
            par3.SpriteBlendMode = BlendState.AlphaBlend;
            par3.colors.Add(Color.Green);
            par3.colors.Add(Color.Red);
            par3.colors.Add(Color.Blue);

            ParticleSystem particleSystem3 = new PointParticleSystem(GlobalStuff.GameCore, par3, 1);
            particleSystem3.Initialize();
            particleSystem3.LoadContent(content);

            ParticleEmitter emitter3 = new ParticleEmitter(particleSystem3, 20f, Vector2.Zero);

            Part_Effect_GraffitiLeft = new EmitterHelper();
            Part_Effect_GraffitiLeft.AddEmitter(emitter2);
            Part_Effect_GraffitiLeft.AddEmitter(emitter);
            Part_Effect_GraffitiLeft.AddEmitter(emitter3);
            // Groups start switched off, and Update turns them on only when the scale timer
            // finishes.
            Part_Effect_GraffitiLeft.Trigger = false;

            // The same settings objects get the right-hand direction π + π/4 and go to new
            // systems. Compared with -π/4, the cosine flips sign while the sine stays the same, so
            // the right spray mirrors the left about the vertical axis.
            sett.TextureFilename = "graphics/particles/particle_fetti1";
            sett.Direction = MathHelper.Pi + MathHelper.PiOver4;
            sett.DirectionSpread = MathHelper.PiOver4 * 0.5f;
            sett.Gravity = 0.2f;
            sett.Wind = 0f;
            sett.MinInitialSpeed = 60f;
            sett.MaxInitialSpeed = 200f;
            sett.MinAcceleration = -30f;
            sett.MaxAcceleration = -50f;
            sett.MinLifetime = 3f;
            sett.MaxLifetime = 5f;
            sett.StartScale = 1f;
            sett.EndScale = 1f;
            sett.StartAlpha = 1f;
            sett.EndAlpha = 1f;
            sett.FadeInAndOutAlpha = false;
            sett.MinNumParticles = 5;
            sett.MaxNumParticles = 5;
            sett.MinRotationSpeed = -MathHelper.PiOver2;
            sett.MaxRotationSpeed = MathHelper.Pi;
            sett.SpriteBlendMode = BlendState.AlphaBlend;
            sett.colors.Add(Color.Green);
            sett.colors.Add(Color.Red);
            sett.colors.Add(Color.Blue);

            particleSystem = new PointParticleSystem(GlobalStuff.GameCore, sett, 1);
            particleSystem.Initialize();
            particleSystem.LoadContent(content);

            emitter = new ParticleEmitter(particleSystem, 20f, Vector2.Zero);

            par2.TextureFilename = "graphics/particles/particle_fetti2";
            par2.Direction = MathHelper.Pi + MathHelper.PiOver4;
            par2.DirectionSpread = MathHelper.PiOver4 * 0.5f;
            par2.Gravity = 0.2f;
            par2.Wind = 0f;
            par2.MinInitialSpeed = 60f;
            par2.MaxInitialSpeed = 200f;
            par2.MinAcceleration = -30f;
            par2.MaxAcceleration = -50f;
            par2.MinLifetime = 3f;
            par2.MaxLifetime = 5f;
            par2.StartScale = 1f;
            par2.EndScale = 1f;
            par2.StartAlpha = 1f;
            par2.EndAlpha = 1f;
            par2.FadeInAndOutAlpha = false;
            par2.MinNumParticles = 5;
            par2.MaxNumParticles = 5;
            par2.MinRotationSpeed = -MathHelper.PiOver2;
            par2.MaxRotationSpeed = MathHelper.Pi;
            par2.SpriteBlendMode = BlendState.AlphaBlend;
            par2.colors.Add(Color.Green);
            par2.colors.Add(Color.Red);
            par2.colors.Add(Color.Blue);

            particleSystem2 = new PointParticleSystem(GlobalStuff.GameCore, par2, 1);
            particleSystem2.Initialize();
            particleSystem2.LoadContent(content);

            emitter2 = new ParticleEmitter(particleSystem2, 20f, Vector2.Zero);



            par3.TextureFilename = "graphics/particles/particle_fetti3";
            par3.Direction = MathHelper.Pi + MathHelper.PiOver4;
            par3.DirectionSpread = MathHelper.PiOver4 * 0.5f;
            par3.Gravity = 0.2f;
            par3.Wind = 0f;
            par3.MinInitialSpeed = 60f;
            par3.MaxInitialSpeed = 200f;
            par3.MinAcceleration = -30f;
            par3.MaxAcceleration = -50f;
            par3.MinLifetime = 3f;
            par3.MaxLifetime = 5f;
            par3.StartScale = 1f;
            par3.EndScale = 1f;
            par3.StartAlpha = 1f;
            par3.EndAlpha = 1f;
            par3.FadeInAndOutAlpha = false;
            par3.MinNumParticles = 5;
            par3.MaxNumParticles = 5;
            par3.MinRotationSpeed = -MathHelper.PiOver2;
            par3.MaxRotationSpeed = MathHelper.Pi;
            par3.SpriteBlendMode = BlendState.AlphaBlend;
            par3.colors.Add(Color.Green);
            par3.colors.Add(Color.Red);
            par3.colors.Add(Color.Blue);

            particleSystem3 = new PointParticleSystem(GlobalStuff.GameCore, par3, 1);
            particleSystem3.Initialize();
            particleSystem3.LoadContent(content);

            emitter3 = new ParticleEmitter(particleSystem3, 20f, Vector2.Zero);

            // The right group takes its three emitters in the same order as the left group.
            Part_Effect_GraffitiRight = new EmitterHelper();
            Part_Effect_GraffitiRight.AddEmitter(emitter2);
            Part_Effect_GraffitiRight.AddEmitter(emitter);
            Part_Effect_GraffitiRight.AddEmitter(emitter3);
            Part_Effect_GraffitiRight.Trigger = false;

            // ultimateWin2 is shown when all stars are collected, and ultimateWin otherwise.
            if (Completed == true)
                m_creditsTex = content.Load<Texture2D>("graphics/ultimateWin2");
            else
                m_creditsTex = content.Load<Texture2D>("graphics/ultimateWin");

            m_texTrumpet = content.Load<Texture2D>("graphics/UI/trumpet");
            m_congratulationsTex = content.Load<Texture2D>("graphics/congratulations");

            // The share entry is added only when the option is on and is placed just right of the
            // back entry's width. Draw still sets its position and scale every frame.
            if(GameOptions.Self.facebookON)
            {
                MenuEntry facebookButton = new MenuEntryTexture("graphics/buttons/button_facebook", "graphics/buttons/button_facebook", content);
                facebookButton.customPosition = true;
                facebookButton.Scale = 1.5f;
                facebookButton.customScale = true;
                facebookButton.Selected += facebookButtonSelected;
                facebookButton.Position = new Vector2(back.GetWidth(this) + 3, r.Height - back.GetHeight(this) - 10);
                MenuEntries.Add(facebookButton);
            }
        }

        void facebookButtonSelected(object sender, PlayerIndexEventArgs e)
        {
            // Builds the share post: the device model fills the IM_PLAYING catalog text, and two
            // totals summed over every level fill GAME_FINISHED.
            string msgToPost = UnityEngine.SystemInfo.deviceModel;

            int all_items = 0;
            int all_items_even_locked = 0;
            // For each level index, items adds to all_items and the unlocked out value adds to
            // all_items_even_locked. For example, two levels with 3 and 5 items give all_items 8.
            for (int i = 0; i < Stats.LevelsTotal; ++i)
            {
                int level_even_locked = 0, unlocked = 0, items = 0;
                GlobalStuff.GameCore.LevelsUnlockedHelper.TryGetValue(i, out unlocked, out level_even_locked,out items);
                all_items +=   items;
                all_items_even_locked +=  unlocked;
            }

            FacebookMB.loginAndPost(string.Format(CatalogManager.Self["IM_PLAYING"], msgToPost), string.Format(CatalogManager.Self["GAME_FINISHED"], all_items, all_items_even_locked));
        }

        public override void UnloadContent()
        {
            // Unloading the content manager releases every asset loaded through content, including
            // the trumpet, congratulations and win textures.
            content.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Nothing in the trumpet and confetti sequence advances unless all stars were
            // collected.
            if(Completed == true)
            {
                EvilAudioManager.Self.PlayMusic("MorphBallCredits", true);
                // The emitter groups sit 140 above the centre and 140 to either side. On an 800 by
                // 480 viewport that is (260, 100) on the left and (540, 100) on the right.
                Temp.Vector1 = new Vector2(GlobalStuff.GameCore.Viewport.Width / 2, GlobalStuff.GameCore.Viewport.Height / 2) - Vector2.UnitY * 140f;
                Temp.Vector3 = Vector2.UnitX * 140f;
                Temp.Vector2.X = 0;
                Temp.Vector2.Y = m_texTrumpet.Height * 0.5f;
                Temp.float1 = TimerScaleTrumpet.FadeInOut * 0.5f;

                Vector2 DirectionLeft = Vector2.Zero;
                DirectionLeft.X = -1.0f;
                DirectionLeft.Y = 1.0f;
                DirectionLeft.Normalize();
                Part_Effect_GraffitiLeft.Update(gameTime, Temp.Vector1 - Temp.Vector3);

                Vector2 DirectionRight = Vector2.Zero;
                DirectionRight.X = 1.0f;
                DirectionRight.Y = 1.0f;
                DirectionRight.Normalize();
                Part_Effect_GraffitiRight.Update(gameTime, Temp.Vector1 + Temp.Vector3);

                // All three timers advance before any FinishedThisFrame check, so a timer
                // restarted below starts counting on the next Update.
                transformTimer.Update(gameTime);
                TimerMoveTrumpet.Update(gameTime);
                TimerScaleTrumpet.Update(gameTime);

                // The end of the slide-in starts the pulse.
                if (TimerMoveTrumpet.FinishedThisFrame == true)
                    TimerScaleTrumpet.Restart(false);

                // The end of the pulse starts transformTimer and switches both confetti groups on
                // together.
                if(TimerScaleTrumpet.FinishedThisFrame == true){
                    transformTimer.Restart(false);
                    Part_Effect_GraffitiLeft.Trigger = true;
                    Part_Effect_GraffitiRight.Trigger = true;
                }

                // When transformTimer ends both groups are switched off, so each burst lasts as
                // long as that timer runs.
                if(transformTimer.FinishedThisFrame == true){
                    Part_Effect_GraffitiLeft.Trigger = false;
                    Part_Effect_GraffitiRight.Trigger = false;
                }
            }
            

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            Rectangle r = GlobalStuff.GameCore.Viewport;

            double time = gameTime.TotalGameTime;

            // sincr runs from 0 to 2, completing one cycle every 2π/6 ≈ 1.05 units of
            // TotalGameTime. Multiplied by 0.05, it makes the congratulations image pulse by up to
            // 0.1 above percentScale.
            float sincr = (float)Math.Sin(time * 6f) + 1f;
            // Squaring TransitionPosition eases the transition: 0.5 gives an offset of 0.25, an
            // opacity of 0.75, and feeds percentScale below.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            float percentOpacity = 1f - transitionOffset;
            float percentScale = percentOpacity + GlobalStuff.FadeInOut(percentOpacity);

            Vector2 transitionVec = Vector2.Zero;
            if (ScreenState == ScreenState.TransitionOn)
                transitionVec.X -= transitionOffset * 256;
            else
                transitionVec.X += transitionOffset * 512;

            GlobalStuff.SpriteBatch.Begin();

            if (Completed == true)
            {
                // Confetti is issued first, ahead of the trumpets and images in the same batch.
                Part_Effect_GraffitiLeft.Draw(gameTime, GlobalStuff.SpriteBatch, 0.0f);
                Part_Effect_GraffitiRight.Draw(gameTime, GlobalStuff.SpriteBatch, 0.0f);

                // The trumpet anchors sit 30 below the centre and 325 to either side. On 800 by
                // 480 that is (75, 270) and (725, 270).
                Temp.Vector1 = new Vector2(GlobalStuff.GameCore.Viewport.Width * 0.5f, GlobalStuff.GameCore.Viewport.Height * 0.5f) + Vector2.UnitY * 30f;
                Temp.Vector3 = Vector2.UnitX * 325f;
                Temp.Vector2.X = 0;
                Temp.Vector2.Y = m_texTrumpet.Height * 0.5f;
                Temp.float1 = TimerScaleTrumpet.FadeInOut * 0.5f;
                Temp.float2 = 0f;
                // While the move timer runs, each trumpet is offset by 1000 times
                // InversePercentage along a diagonal. Once the timer finishes the offset is zero
                // and both rest at their anchors.
                if (TimerMoveTrumpet.Finished == false)
                    Temp.float2 = TimerMoveTrumpet.InversePercentage * (1000f);

                // (-1, 1) normalised is about (-0.707, 0.707), so the left trumpet's offset points
                // toward negative X and positive Y. The right trumpet below uses (1, 1).
                Vector2 Direction = Vector2.Zero;
                Direction.X = -1.0f;
                Direction.Y = 1.0f;
                Direction.Normalize();

                // The left trumpet turns by -π/4 about the middle of its left edge (origin 0, half
                // height). Its X scale is 1 - float1, so a FadeInOut of 0.6 squashes it to 0.7.
                GlobalStuff.SpriteBatch.Draw4(m_texTrumpet, Temp.Vector1 + Direction * Temp.float2 - Temp.Vector3,
                    Rectangle.Empty,
                    EvilXNALib.ColorByFloat(Color.White, TransitionAlpha),
                    -MathHelper.PiOver4,
                    Temp.Vector2, new Vector2(1.0f - Temp.float1, 1.0f), SpriteEffects.None, 1f, true);

                Direction.X = 1.0f;
                Direction.Y = 1.0f;
                Direction.Normalize();

                // The right trumpet uses rotation π + π/4 with a vertical flip, which mirrors the
                // left one about the vertical axis.
                GlobalStuff.SpriteBatch.Draw4(m_texTrumpet, Temp.Vector1 + Direction * Temp.float2 + Temp.Vector3,
                    Rectangle.Empty,
                    EvilXNALib.ColorByFloat(Color.White, TransitionAlpha),
                    MathHelper.Pi + MathHelper.PiOver4,
                    Temp.Vector2, new Vector2(1.0f - Temp.float1, 1.0f), SpriteEffects.FlipVertically, 1f, true);
            }

            // The congratulations image is centred horizontally at Y 40 about its own middle,
            // scaled by the transition plus the sine pulse.
            GlobalStuff.SpriteBatch.Draw3(m_congratulationsTex, new Vector2(r.Width / 2, 40f),
                Rectangle.Empty,
                EvilXNALib.ColorByFloat(Color.White, TransitionAlpha), 0,
                new Vector2(m_congratulationsTex.Width / 2, m_congratulationsTex.Height / 2),
                percentScale + sincr * 0.05f,
                SpriteEffects.None,
                1f,true);

            // The win image is centred at Y 250 and follows only the transition scale.
            GlobalStuff.SpriteBatch.Draw3(m_creditsTex, new Vector2(r.Width / 2, 250f),
                Rectangle.Empty,
                EvilXNALib.ColorByFloat(Color.White, TransitionAlpha), 0,
                new Vector2(m_creditsTex.Width / 2, m_creditsTex.Height / 2),
                percentScale,
                SpriteEffects.None,
                1f,true);
            // Entries are laid out left to right along the bottom, starting one first-entry width
            // plus 10 in. For example, widths 64 and 96 put them at X 74 and 148.
            int menu_start_x = -1;
            if (MenuEntries.Count > 0)
            {
                menu_start_x = menuEntries[0].GetWidth(this) + 10;
            }
            for (int i = 0; i < MenuEntries.Count; ++i)
            {
                var entry = MenuEntries[i];
                // Every entry gets this position and percentScale each frame, whatever its custom
                // flags.
                entry.Position = new Vector2(menu_start_x, r.Height - entry.GetHeight(this) - 10);

                bool isFocused = IsActive && (i == selectedEntry);

                Vector2 pos = Vector2.Zero;
                entry.Scale = percentScale;
                entry.Draw(this, pos, gameTime);
                menu_start_x = menu_start_x + entry.GetWidth(this) + 10;
            }

            SpriteFont font = ScreenManager.spFont;

            // Draw the menu title centered on the screen
            DrawTitle();


            GlobalStuff.SpriteBatch.End();


            
        }
    }
}
