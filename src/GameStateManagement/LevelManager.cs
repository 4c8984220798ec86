/*
 * Holds the currently running level and forwards each frame's update, drawing and input to it,
 * doing nothing while no level is running. StartLevel and EndLevel must alternate: starting a
 * second level without ending the first throws. Every started level is built as a Level01 that
 * carries the requested id. Update opens the finish screen when the level reports it has just
 * finished. Draw renders the level in four sprite batches so that background, world, physics debug
 * and interface each get their own transform and sort mode.
 */
using System;
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Factories;
using GameStateManagement.Animations;
using GameStateManagement.Helpers.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GameStateManagement
{
    public class LevelManager
    {
        /// <summary>
        /// Filled only through AddLevel; StartLevel builds its level directly and does not read
        /// from this list.
        /// </summary>
        private List<BaseLevel> Levels = new List<BaseLevel>();
        /// <summary>
        /// Read only by Draw, where it stops the camera from following the level; the level's own
        /// Update still runs while paused.
        /// </summary>
        public bool Paused;

        public LevelManager()
        {
            CurrentlyActiveLevel = null;
            LevelActive = false;
        }

        public int NumberOfLevels
        {
            get { return Levels.Count; }
        }

        public bool LevelActive { get; private set; }
        public BaseLevel CurrentlyActiveLevel { get; private set; }

        public void Update(GameTime gameTime)
        {
            if (CurrentlyActiveLevel != null)
            {
                CurrentlyActiveLevel.Update(gameTime);

                // A finish screen is pushed only while the level is finished but its
                // WasFinishedLevel flag is still false, so the level must set that flag to avoid a
                // new screen being pushed every frame.
                if (CurrentlyActiveLevel.FinishedLevel && CurrentlyActiveLevel.WasFinishedLevel == false)
                {
                    GlobalStuff.ScreenManager.AddScreen(new LevelFinishScreen(this, CurrentlyActiveLevel.WonLevel), PlayerIndex.One);
                }
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (CurrentlyActiveLevel != null)
            {
                if (!Paused)
                {
                    CurrentlyActiveLevel.UpdateCamera(gameTime);
                }

                spriteBatch.Begin();
                CurrentlyActiveLevel.DrawBeforeLevel(gameTime, spriteBatch);
                spriteBatch.End();

                // The world pass uses the camera transform and FrontToBack sorting, so sprites are
                // ordered by their LayerDepth values (for example the tiles' 0.47 and the flowers'
                // 0.9 and above) instead of by draw call order.
                spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null,
                                  CurrentlyActiveLevel.Camera2DWG.TransformMatrix);
                CurrentlyActiveLevel.Draw(gameTime, spriteBatch);
                spriteBatch.End();
                if (GlobalStuff.GameCore.debug)
                {
                    spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null,
                                      CurrentlyActiveLevel.Camera2DWG.TransformMatrix);
                    GlobalStuff.PhysicsSimulatorView.Draw(spriteBatch);
                    spriteBatch.End();
                }

                // The interface is drawn last with no transform, so it stays fixed on screen while
                // the camera moves.
                spriteBatch.Begin();
                CurrentlyActiveLevel.DrawUI(gameTime, spriteBatch);
                spriteBatch.End();
            }
        }

        public void HandleInput(InputState input)
        {
            if (CurrentlyActiveLevel != null)
            {
                CurrentlyActiveLevel.HandleInput(input);
            }
        }

        public void AddLevel(BaseLevel level)
        {
            Levels.Add(level);
        }

        public void Clear()
        {
            EndLevel();
        }

        public bool StartLevel(int levelID, int highscore)
        {
            if (LevelActive)
            {
                throw new Exception("A level is already active, you cannot have two levels active at the same time! Did you forget to call 'EndLevel()'?");
            }
            // Ids above Stats.LevelsTotal are rejected without changing any state; an id equal to
            // the total is still accepted.
            if (levelID > Stats.LevelsTotal)
            {
                return false;
            }
            else
            {
                //Choosing levelID now
                CurrentlyActiveLevel = new Level01(levelID);
                CurrentlyActiveLevel.StartLevel(GlobalStuff.GameCore.Services);
                // The highscore is assigned only after the level's StartLevel has run.
                CurrentlyActiveLevel.Highscore = highscore;
                LevelActive = true;
                return true;
            }
        }

        public void EndLevel()
        {
            // Calling this with no level running does nothing, which lets Clear be called at any
            // time.
            if (CurrentlyActiveLevel != null)
            {
                CurrentlyActiveLevel.EndLevel();
                LevelActive = false;
                CurrentlyActiveLevel = null;
            }
        }
    }
}
