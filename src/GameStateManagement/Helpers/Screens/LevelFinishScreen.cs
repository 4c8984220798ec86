using System;
using System.Collections.Generic;
using GameStateManagement.GameObjects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameStateManagement.Helpers.Screens
{
    /// <summary>
    /// Popup over a finished level. A won level shows its bonuses one after another while the
    /// score counts up, with the stars and shots, and is recorded and saved at once; then retry,
    /// next level or level select. A lost level offers retry and level select.
    /// </summary>
    internal class LevelFinishScreen : MenuScreen
    {
        /// <summary>
        /// Score for finishing a level, on top of the bonuses earned while playing.
        /// </summary>
        const int LevelCompletedScore = 1000;

        LevelManager levelManager;
        BaseLevel level;
        bool wonLevel;

        ContentManager content;
        Texture2D tex_bg;
        Texture2D tex_title;
        Texture2D tex_star;

        int stars;
        int shots;

        /// <summary>
        /// Bonuses in the order they are shown; their scores add up to the recorded score.
        /// </summary>
        List<BonusScore> bonuses = new List<BonusScore>();
        int nextBonus;
        BonusDrawn shownBonus;
        /// <summary>
        /// The part of the score already shown, which counts up as each bonus finishes.
        /// </summary>
        int shownScore;

        public LevelFinishScreen(LevelManager levelManager, bool wonLevel)
            : base(string.Empty)
        {
            IsPopup = true;
            // Built from the running level, so it cannot be rebuilt after tombstoning.
            IsSerializable = false;
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            this.levelManager = levelManager;
            this.wonLevel = wonLevel;
            level = levelManager.CurrentlyActiveLevel;
            stars = level.Player.StarsPickedUp;
            shots = level.Player.NumberOfShots;

            if (wonLevel)
            {
                bonuses.AddRange(level.Player.Bonuses);
                bonuses.Add(new BonusScore(BonusScore.TypeOfBonus.LevelCompleted, LevelCompletedScore));
                BonusScore shotBonus = ShotBonus(shots);
                if (shotBonus != null)
                    bonuses.Add(shotBonus);
                int score = 0;
                foreach (BonusScore bonus in bonuses)
                    score += bonus.Score;

                // Recorded at once, so the next level is open and saved whatever the player does
                // next.
                GlobalStuff.GameCore.LevelsUnlockedHelper.AddOrAdjustLevelValue(level.LevelID, stars, shots, score);
                GameCore.Save("Autosave", GlobalStuff.GameCore.LevelsUnlockedHelper);
            }
        }

        /// <summary>
        /// Finishing in few shots pays: one shot 2500, two 1500, three 1000, four 500, more
        /// nothing.
        /// </summary>
        static BonusScore ShotBonus(int shots)
        {
            switch (shots)
            {
                case 1:
                    return new BonusScore(BonusScore.TypeOfBonus.GoalInOne, 2500);
                case 2:
                    return new BonusScore(BonusScore.TypeOfBonus.Albatross, 1500);
                case 3:
                    return new BonusScore(BonusScore.TypeOfBonus.Eagle, 1000);
                case 4:
                    return new BonusScore(BonusScore.TypeOfBonus.Birdie, 500);
                default:
                    return null;
            }
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content", GlobalStuff.guiSkin);

            tex_bg = content.Load<Texture2D>("graphics/UI/level_bg_finish");
            tex_title = content.Load<Texture2D>(wonLevel ? "graphics/UI/levelFinish_title" : "graphics/UI/levelFailed_title");
            tex_star = content.Load<Texture2D>("graphics/ingame/star");

            MenuEntry entry = new MenuEntryTexture("graphics/icons/icon_menu", "graphics/icons/icon_menu_s", content);
            entry.Selected += LevelSelectMenuEntrySelected;
            MenuEntries.Add(entry);

            entry = new MenuEntryTexture("graphics/icons/icon_retry", "graphics/icons/icon_retry_s", content);
            entry.Selected += RetryMenuEntrySelected;
            MenuEntries.Add(entry);

            if (wonLevel)
            {
                entry = new MenuEntryTexture("graphics/icons/icon_next", "graphics/icons/icon_next_s", content);
                entry.Selected += NextMenuEntrySelected;
                MenuEntries.Add(entry);
            }

            base.LoadContent();
        }

        public override void UnloadContent()
        {
            content.Unload();
            base.UnloadContent();
        }

        #region Handle Input

        void LevelSelectMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, ControllingPlayer,
                               new GameScreen[] { new BackgroundScreen(), new MainMenuScreen(), new LevelSelectScreen(level.World) });
        }

        void RetryMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The level restarts under this popup, which then closes.
            levelManager.CurrentlyActiveLevel.ReloadLevel();
            ExitScreen();
        }

        /// <summary>
        /// Past the last level the game is complete. Otherwise the next level opens through the
        /// same checks as on level select: purchase first, then the world's star lock.
        /// </summary>
        void NextMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            int nextLevel = level.LevelID + 1;
            if (level.LevelID >= Stats.LevelsTotal)
            {
                LoadingScreen.Load(ScreenManager, false, ControllingPlayer,
                                   new GameScreen[] { new BackgroundScreen(), new MainMenuScreen(), new GameCompleteScreen() });
            }
            else if (GlobalStuff.GameCore.ShouldAddPurchaseScreen(nextLevel))
            {
                ScreenManager.AddScreen(new PurchaseScreen(), ControllingPlayer);
            }
            else if (GlobalStuff.GameCore.WorldLocked(nextLevel))
            {
                ScreenManager.AddScreen(new CollectMoreStarsScreen(), ControllingPlayer);
            }
            else
            {
                LoadingScreen.Load(ScreenManager, true, ControllingPlayer, new GameplayScreen("Level" + nextLevel, nextLevel));
            }
        }

        /// <summary>
        /// Back leaves the finished level for level select; closing the popup would leave a level
        /// that cannot go on.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            LevelSelectMenuEntrySelected(this, new PlayerIndexEventArgs(playerIndex));
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Each bonus pops up in turn once the popup is on; its score is counted when it goes.
            if (shownBonus == null && nextBonus < bonuses.Count && TransitionPosition == 0)
            {
                BonusScore bonus = bonuses[nextBonus];
                shownBonus = new BonusDrawn(BonusPosition(), bonus.Score, bonus.BonusString());
                GlobalStuff.Audio.PlaySoundEffect("Bonus");
            }
            if (shownBonus != null)
            {
                shownBonus.Update(gameTime);
                if (shownBonus.RemoveMe)
                {
                    shownScore += bonuses[nextBonus].Score;
                    nextBonus++;
                    shownBonus = null;
                }
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        Vector2 PanelCentre()
        {
            Rectangle viewport = GlobalStuff.GameCore.Viewport;
            return new Vector2(viewport.Width / 2, viewport.Height / 2);
        }

        Vector2 BonusPosition()
        {
            return PanelCentre() - new Vector2(0, 60);
        }

        public override void Draw(GameTime gameTime)
        {
            float alphaSquared = (float)Math.Pow(TransitionPosition, 2);
            float alpha = 1 - alphaSquared;
            float scale = alpha + GlobalStuff.FadeInOut(alpha);

            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            SpriteBatch batch = GlobalStuff.SpriteBatch;
            SpriteFont font = ScreenManager.spFont;
            Vector2 centre = PanelCentre();
            Color color = EvilXNALib.ColorByFloat(Color.White, TransitionAlpha);

            batch.Begin();
            batch.Draw3(tex_bg, centre, Rectangle.Empty, color, 0, new Vector2(tex_bg.Width / 2, tex_bg.Height / 2), scale, SpriteEffects.None, 1, true);
            batch.Draw3(tex_title, centre - new Vector2(0, 170), Rectangle.Empty, color, 0, new Vector2(tex_title.Width / 2, tex_title.Height / 2), scale, SpriteEffects.None, 1, true);

            if (wonLevel)
            {
                // The level's stars, the ones taken bright, in a row under the title.
                int starsInLevel = Math.Max(level.StarsInLevel, stars);
                for (int i = 0; i < starsInLevel; i++)
                {
                    float starAlpha = i < stars ? TransitionAlpha : TransitionAlpha * 0.3f;
                    Vector2 position = centre + new Vector2((i - (starsInLevel - 1) * 0.5f) * 70, -110);
                    batch.Draw3(tex_star, position, Rectangle.Empty, EvilXNALib.ColorByFloat(Color.White, starAlpha), 0, new Vector2(tex_star.Width / 2, tex_star.Height / 2), scale, SpriteEffects.None, 1, true);
                }

                if (shownBonus != null)
                    shownBonus.Draw(batch, 1);

                batch.DrawString1(font, shownScore.ToString(), centre + new Vector2(-40, 10), color, "levelfinishscore");
                batch.DrawString1(font, shots.ToString(), centre + new Vector2(-40, 50), color, "levelfinishshots");
            }

            // A centred row of buttons under the score.
            float separation = 125;
            float x = -(MenuEntries.Count * (separation * 0.5f) - (separation * 0.5f));
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                MenuEntry menuEntry = MenuEntries[i];
                bool isSelected = IsActive && (i == selectedEntry);
                menuEntry.Scale = scale;
                menuEntry.Draw(this, centre + new Vector2(x, 150), isSelected, gameTime);
                x += separation;
            }

            batch.End();
        }

        #endregion
    }
}
