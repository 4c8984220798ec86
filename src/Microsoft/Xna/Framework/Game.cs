/*
 * Hosts the game: the constructor prepares content and an empty component list, Begin runs
 * LoadContent, and each Update lets PhoneApplicationService raise its one-time events before
 * updating and drawing every component in list order.
 */
namespace Microsoft.Xna.Framework {
    using System;
    using System.Collections.Generic;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using UnityEngine;
    
    public class Game : IDisposable
    {
        private ContentManager content;


        private GraphicsDevice graphicsDevice;

        private DrawQueue drawQueue;

        public TimeSpan TargetElapsedTime;

        public List<DrawableGameComponent> Components;

        public bool IsActive;

        public Game() {
            this.content = new ContentManager(null, string.Empty, new GUISkin ());
            this.Components = new List<DrawableGameComponent>();
            this.IsActive = true;
        }

        public DrawQueue DrawQueue {
            get { return this.drawQueue; }
            set { this.drawQueue = value; }
        }

        public ContentManager Content
        {
            get { return this.content; }
            set { this.content = value; }
        }

        public GraphicsDevice GraphicsDevice
        {
	      get {
	            // Created once from DrawQueue and cached, so a DrawQueue assigned after the first
	            // access never reaches the device.
	            if (graphicsDevice == null)
	            {
	                graphicsDevice = new GraphicsDevice(this.DrawQueue);
	            }
	            return graphicsDevice;
	        }
        }

        protected virtual void LoadContent()
        {
            UnityEngine.Debug.Log("Game.LoadContent");
        }

        public void Exit()
        {
            UnityEngine.Debug.Log("Game.Exit");
        }

        protected virtual void OnExiting(object sender, EventArgs args)
        {
            UnityEngine.Debug.Log("Game.OnExiting not yet implemented");
        }

        protected virtual void Initialize() 
        {
        }

        public GameWindow Window
        {
            // A new UnityGameWindow is returned on every access.
            get { return new UnityGameWindow(); }
        }

  		public GameServiceContainer Services {
			// Always null; Game keeps no GameServiceContainer.
			get { return null; }
		}

        protected virtual void OnDeactivated(object sender, EventArgs args)
        {
            UnityEngine.Debug.Log("Game.OnDeactivated");
        }

        protected virtual void Dispose(bool disposing)
        {
            UnityEngine.Debug.Log("Game.Dispose");
        }

	    public void Dispose()
        {
            UnityEngine.Debug.Log("Game.Dispose");
            // Dispose(bool) in this class only logs, so the message appears twice unless a
            // subclass overrides it.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Starts the game from inside the assembly; only LoadContent runs here, not Initialize.
        /// </summary>
        internal void Begin()
        {
            LoadContent();
        }

     protected virtual void Update(GameTime gametime)
        {
            // Runs first so Activated and Launching fire before any component's first update.
            Microsoft.Phone.Shell.PhoneApplicationService.Current.Update();

            // The list is copied first, so components added or removed mid-loop take effect the
            // next frame; Visible and DrawOrder are not consulted.
            DrawableGameComponent[] components = Components.ToArray();
            for ( int i = 0, n = components.Length; i < n; ++i ) {
                DrawableGameComponent component = components [i];
                component.Update(gametime);
                component.Draw(gametime);
            }
        }

	      public void ResetElapsedTime()
        {
        }
    }
}
