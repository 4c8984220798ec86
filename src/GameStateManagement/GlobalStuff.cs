/*
 * Static state shared across the game: physics simulator, core game, screen manager, sprite batch,
 * audio, level manager, debug and unlock flags, and a shared random source, plus small colour and
 * fade helpers.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using System;

using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using UnityEngine;
using GameStateManagement;
using GameStateManagement.Helpers;
using GameStateManagement.Helpers.Audio;

namespace GameStateManagement
{
    public static class GlobalStuff
    {
        private static GUISkin _guiSkin;
        public static GUISkin guiSkin
        {
            get
            {
				// Created on first access and reused afterwards.
				if(_guiSkin == null)
				{
					_guiSkin = UnityEngine.ScriptableObject.CreateInstance<UnityEngine.GUISkin>();
					
				}
				return _guiSkin;
            }
        }
		
		public static bool debug = false;


        //Farseer vars

        public static PhysicsSimulator PhysicsSimulator;
        public static PhysicsSimulatorView PhysicsSimulatorView;

        public static float FadeInOut(float percentage)
        {
            // A parabola that is 0 at 0 and at 1 and peaks at 1 when the input is 0.5; an input of
            // 0.25 gives 0.75.
            return 4 * (1 - percentage) * percentage;
        }

        public static Microsoft.Xna.Framework.Graphics.Color ColorByFloat(Microsoft.Xna.Framework.Graphics.Color color, float alpha)
        {
            return EvilXNALib.ColorByFloat(color, alpha);
        }

        //General stuff

        public static GameCore GameCore;
        public static ScreenManager ScreenManager;
        public static SpriteBatch SpriteBatch;
        public static AudioHelper Audio;

        public static LevelManager LevelManager;

        public static bool isTrialModeGlobals = true;
        public static bool unlockAllLevels = false;
        /// <summary>
        /// One System.Random shared by callers, such as the spawn positions in BackgroundBall.
        /// </summary>
        public static System.Random Random = new System.Random();
    }
}
