/*
 * Runs the options screen: two sliders tied to the shared music and sound-effect volumes, two mute
 * toggles, a back entry and a reset entry. Touch input goes from HandleInput to every slider.
 * Slider events write the volume back to GlobalStuff.Audio and mute or unmute at zero, and
 * releasing a slider plays a preview sound. Leaving through back or cancel, or the game being
 * deactivated, takes a snapshot from GameCore.CreateOptionSettings and rewrites the
 * "Optionsettings" file. LoadContent must run before Update and Draw, and Draw positions entries
 * by list index, so the order of MenuEntries.Add matters.
 */
using System;
using GameStateManagement.Helpers.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Devices;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameStateManagement
{
    /// <summary>
    ///     The options screen is brought up over the top of the main menu
    ///     screen, and gives the user a chance to configure the game
    ///     in various hopefully useful ways.
    /// </summary>
    internal class OptionsMenuScreen : MenuScreen
    {			
		Texture2D m_tex_sfx;
		Texture2D m_tex_orientation;
		Texture2D m_tex_music;
		/// <summary>
		/// Overlay drawn on top of a mute button while that channel is muted.
		/// </summary>
		Texture2D m_tex_MuteCross;
		/// <summary>
		/// Handlers find sliders by Name ("Music" or "SFX"), not by position in this list.
		/// </summary>
		private List<Slider> Sliders = new List<Slider>();
		/// <summary>
		/// Created on the first LoadContent with the GUI skin folder; every texture and slider
		/// asset loaded through it is released by UnloadContent.
		/// </summary>
		private ContentManager content;


        #region Initialization

        /// <summary>
        ///     Constructor.
        /// </summary>
        public OptionsMenuScreen()
            : base("Options")
        {
        }

        /// <summary>
        ///     Load graphics content for the screen.
        /// </summary>
        public override void LoadContent()
        {
			// Reuses an existing manager if LoadContent runs again.
			if (content == null) 
				content = new ContentManager(ScreenManager.Game.Services, "Content", GlobalStuff.guiSkin);
			
			Rectangle viewport = ScreenManager.GameCore.Viewport;

			// The sliders and entries are made anew if LoadContent runs again.
			Sliders.Clear();
			MenuEntries.Clear();

			// Sits right of centre at the music mute button's height, starting at the current
			// music volume; with a 480-pixel-wide viewport, x = 240 + 45 = 285.
			Slider volumeSlider = new Slider(new Vector2(viewport.Width/2 + 45, 180), GlobalStuff.Audio.musicVolume, "Music");
			// Dragging writes the volume, and releasing either slider plays the shared preview
			// sound.
			volumeSlider.OnValueChanged += new EventHandler<EventArgs>(this.SliderMusicVolumeChanged);
			volumeSlider.OnRelease += new EventHandler<EventArgs>(this.SliderSoundEffectPlayTest);
			Sliders.Add(volumeSlider);

			volumeSlider = new Slider(new Vector2(viewport.Width/2 + 45, 280), GlobalStuff.Audio.soundEffectVolume, "SFX");
			volumeSlider.OnValueChanged += new EventHandler<EventArgs>(this.SliderSoundEffectVolumeChanged);
			volumeSlider.OnRelease += new EventHandler<EventArgs>(this.SliderSoundEffectPlayTest);
			Sliders.Add(volumeSlider);

			// Load Textures
			m_tex_music = content.Load<Texture2D>(@"graphics/buttons/button_music");
			m_tex_sfx = content.Load<Texture2D>(@"graphics/buttons/button_soundfx");

			// Sliders load their own assets through this screen's manager, so they are unloaded
			// with it.
			foreach(Slider slider in Sliders)
				slider.LoadContent(this.content);

			// Index 0: back entry, inset from the bottom-left corner by its own width and height.
			MenuEntryTexture entry = new MenuEntryTexture(@"graphics/icons/icon_back", @"graphics/icons/icon_back_s", content);
			entry.Selected += MainMenuEntrySelected;
			entry.Position = new Vector2(entry.GetWidth(this) + 10, viewport.Height - entry.GetHeight(this) - 10);
			MenuEntries.Add(entry);

			
			// Indexes 1 and 2 are the mute toggles, placed left of the sliders at the same heights
			// (180 and 280).
			entry = new MenuEntryTexture(@"graphics/icons/icon_mute", @"graphics/icons/icon_mute_s", content);
			entry.Position = new Vector2(viewport.Width/2 - 150, 180);
			entry.Text = "Music";
			entry.Selected += MusicMuteButton;
			MenuEntries.Add(entry);
			
			entry = new MenuEntryTexture(@"graphics/icons/icon_mute", @"graphics/icons/icon_mute_s", content);
			entry.Selected += SFXMuteButton;
			entry.Position = new Vector2(viewport.Width / 2 - 150, 280);
			entry.Text = "SFX";
			MenuEntries.Add(entry);

			// Index 3: reset entry.
			entry = new MenuEntryTexture(@"graphics/buttons/button_reset", @"graphics/buttons/button_reset_s", content);
			entry.Selected += ResetButton;
			entry.Position = new Vector2(viewport.Width / 2, 430);

			if (ScreenManager.GameCore.OrientationLocked)
				entry.ForceSelected = true;

			MenuEntries.Add(entry);
			
			m_tex_MuteCross = content.Load<Texture2D>(@"graphics/icons/icon_crossed");
			TitleTexture = content.Load<Texture2D>(@"graphics/buttons/head_options");

            // call base func
            base.LoadContent();
        }	
        /// <summary>
        ///     Unload graphics content used by the screen.
        /// </summary>
        public override void UnloadContent()
        {
			// Drops everything loaded through content, including the slider assets.
			content.Unload();
        }


        #endregion

		#region Methods

		/// <summary>
		/// Saves before the app is suspended, removing the previous file before writing the new
		/// snapshot.
		/// </summary>
		public override void GameDeactivated(object sender, Microsoft.Phone.Shell.DeactivatedEventArgs e)
		{
			OptionsSettings options = GameCore.CreateOptionSettings();
			GameCore.DeleteFile("Optionsettings");
			GameCore.Save<OptionsSettings>("Optionsettings", options);

			base.GameDeactivated(sender, e);
		}

		/// <summary>
		/// The back entry goes through OnCancel, so saving happens in one place for both ways out.
		/// </summary>
		void MainMenuEntrySelected(object sender, PlayerIndexEventArgs e)
		{
			OnCancel(e.PlayerIndex);
		}

		/// <summary>
		/// Same save as on deactivation, then the base class handles leaving the screen.
		/// </summary>
		protected override void OnCancel(PlayerIndex playerIndex)
		{
			OptionsSettings options = GameCore.CreateOptionSettings();
			GameCore.DeleteFile("Optionsettings");
			GameCore.Save<OptionsSettings>("Optionsettings", options);

			base.OnCancel(playerIndex);
		}
		
		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			// While GameCore.DidSetOptions is set, the sliders are pulled back to the audio
			// volumes every frame, so changes made outside this screen show up.
			if (GlobalStuff.GameCore.DidSetOptions)
			{
				foreach(Slider slider in Sliders)
					if (slider.Name == "SFX")
						slider.SetPercent(GlobalStuff.Audio.soundEffectVolume);
					else if (slider.Name == "Music")
						slider.SetPercent(GlobalStuff.Audio.musicVolume);

				foreach(MenuEntry entry in MenuEntries)
					if (entry.Text == "Orientation")
						entry.ForceSelected = ScreenManager.GameCore.OrientationLocked;
			}

			// Sliders update every frame whether or not this screen has focus.
			foreach(Slider slider in Sliders)
				slider.Update(gameTime);

			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
		}

		public override void HandleInput(InputState input)
		{
			// Only the first touch point is used. The base class handles the menu entries before
			// the sliders see the touch.
			TouchCollection touches = input.TouchState;
			
			base.HandleInput(input);

			// Every slider gets the same position. When there are no touches, each slider is told
			// it is not pressed.
			if (touches.Count > 0) {
				Point pos = new Point(((int)touches[0].Position.X), (int)touches[0].Position.Y);
				foreach(Slider slider in Sliders)
					slider.OnPressed(touches[0].Position);
			} else {
				foreach(Slider slider in Sliders)
					slider.OnNotPressed();
			}
		}
		
		public override void Draw(GameTime gameTime)
		{
			Rectangle viewport = GlobalStuff.GameCore.Viewport;

			// Squaring eases the transition. For example, a TransitionPosition of 0.5 gives 0.25,
			// so alpha is 0.75 and the scale is 0.75 + FadeInOut(0.75).
			float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
			float alpha = 1 - transitionOffset;
			float scale = alpha + GlobalStuff.FadeInOut(alpha);

			// One Begin/End pair covers the labels, sliders, entries, crosses and title.
			GlobalStuff.SpriteBatch.Begin();
			
			// Text "Music"
			GlobalStuff.SpriteBatch.Draw3(m_tex_music, new Vector2(viewport.Width/2, 130), Rectangle.Empty, EvilXNALib.ColorByFloat(Color.White, TransitionAlpha), 0, new Vector2(m_tex_music.Width/2, m_tex_music.Height/2), scale, SpriteEffects.None, 1, true);
			// Text "SFX"
			GlobalStuff.SpriteBatch.Draw3(m_tex_sfx, new Vector2(viewport.Width/2, 230), Rectangle.Empty, EvilXNALib.ColorByFloat(Color.White, TransitionAlpha), 0, new Vector2(m_tex_sfx.Width/2, m_tex_sfx.Height/2), scale, SpriteEffects.None, 1, true);

			
			foreach(Slider slider in Sliders)
			{
				// X is recomputed from the viewport width every frame, so the sliders follow width
				// changes.
				slider.Position.X = GlobalStuff.GameCore.Viewport.Width/2 + 45;
				slider.Alpha = TransitionAlpha;
				slider.Scale = scale;

				slider.Draw(gameTime, GlobalStuff.SpriteBatch);
			}


			GraphicsDevice gDevice = this.ScreenManager.GraphicsDevice;
			SpriteBatch sBatch = this.ScreenManager.SpriteBatch;
			SpriteFont spFont = this.ScreenManager.spFont;

            
			// Lets draw
			for(int i = 0; i < MenuEntries.Count; i++)
			{
				MenuEntry menuEntry = MenuEntries[i];

				// Positions are reassigned every frame by index and override those from
				// LoadContent; for example, the reset entry at index 3 is drawn at y = 380.
				switch(i)
				{
					case 0:
						menuEntry.Position = new Vector2(menuEntry.GetWidth(this) + 10, viewport.Height - menuEntry.GetHeight(this) - 10);
						break;
					case 1:
						menuEntry.Position = new Vector2(viewport.Width/2 - 150, 180);
						break;
					case 2:
						menuEntry.Position = new Vector2(viewport.Width/2 - 150, 280);
						break;
					case 3:
						menuEntry.Position = new Vector2(viewport.Width/2, 380);
						break;
					case 4:
						menuEntry.Position = new Vector2(viewport.Width/2, 430);
						break;
				}

				bool isSelected = IsActive && (i == selectedEntry);
                    Vector2 DrawPosition = Vector2.Zero;

				// Entries use the same transition scale as the sliders.
				menuEntry.Scale = scale;
				menuEntry.Draw(this, DrawPosition, gameTime);

			}

			// Crosses are drawn at the mute buttons' positions.
			if (GlobalStuff.Audio.IsMusicMuted) 
				GlobalStuff.SpriteBatch.Draw3(m_tex_MuteCross, new Vector2(viewport.Width / 2 - 150, 180), Rectangle.Empty, EvilXNALib.ColorByFloat(Color.White, TransitionAlpha), 0, new Vector2(m_tex_MuteCross.Width/2, m_tex_MuteCross.Height/2), scale, SpriteEffects.None, 0, true);
			if (GlobalStuff.Audio.IsSFXMuted)
				GlobalStuff.SpriteBatch.Draw3(m_tex_MuteCross, new Vector2(viewport.Width / 2 - 150, 280), Rectangle.Empty, EvilXNALib.ColorByFloat(Color.White, TransitionAlpha), 0, new Vector2(m_tex_MuteCross.Width/2, m_tex_MuteCross.Height/2), scale, SpriteEffects.None, 0, true);

			this.DrawTitle();

			GlobalStuff.SpriteBatch.End();
		}


		/// <summary>
		/// Toggles the orientation lock in GameCore and flips the sender's forced highlight to
		/// match; the sender must be a MenuEntry.
		/// </summary>
		void OrientationButton(object sender, EventArgs e)
		{
			GlobalStuff.GameCore.LockOrUnlockOrientation();
			MenuEntry entry = sender as MenuEntry;

			entry.ForceSelected = !entry.ForceSelected;
		}


		/// <summary>
		/// Pushes ResetGameScreen on top of this screen for the same controlling player.
		/// </summary>
		void ResetButton(object sender, EventArgs e)
		{
			MenuEntry entry = sender as MenuEntry;

			ScreenManager.AddScreen(new ResetGameScreen(), ControllingPlayer);
		}

		void SFXMuteButton(object sender, EventArgs e)
		{
			MenuEntry entry = sender as MenuEntry;

			// Toggles the mute state, then copies soundEffectVolume back into the SFX slider so it
			// shows whatever value mute or unmute left.
			if (!GlobalStuff.Audio.IsSFXMuted)
				GlobalStuff.Audio.MuteSFX();
			else
				GlobalStuff.Audio.UnmuteSFX();

			foreach(Slider slider in Sliders)
				if (slider.Name == "SFX") {
					slider.SetPercent(GlobalStuff.Audio.soundEffectVolume);
					break;
				}
		}

		void MusicMuteButton(object sender, EventArgs e)
		{
			MenuEntry entry = sender as MenuEntry;

			// Same as the SFX toggle, for music and its slider.
			if (!GlobalStuff.Audio.IsMusicMuted)
				GlobalStuff.Audio.MuteMusic();
			else
				GlobalStuff.Audio.UnmuteMusic();

			foreach(Slider slider in Sliders)
				if (slider.Name == "Music") {
					slider.SetPercent(GlobalStuff.Audio.musicVolume);
					break;
				}
		}

		void SliderSoundEffectPlayTest(object sender, EventArgs e)
		{
			// Plays when either slider is released, as a preview of the new setting.
			GlobalStuff.Audio.PlaySoundEffect("Accept");
		}

		void SliderSoundEffectVolumeChanged(object sender, EventArgs e)
		{
			Slider slider = sender as Slider;

			// Reads the old value before assigning, so the tick plays only on a real change.
			float oldVal = GlobalStuff.Audio.soundEffectVolume;
			if (oldVal != slider.Percent)
				GlobalStuff.Audio.PlaySoundEffect("Slider");

			GlobalStuff.Audio.soundEffectVolume = slider.Percent;

			// The mute state follows the volume: dragging to 0 mutes, and any nonzero value while
			// muted unmutes, such as 0.3 after a mute.
			if (GlobalStuff.Audio.IsSFXMuted && GlobalStuff.Audio.soundEffectVolume != 0)	
				GlobalStuff.Audio.UnmuteSFX();
			else if(GlobalStuff.Audio.soundEffectVolume == 0f)
				GlobalStuff.Audio.MuteSFX();
		}

		void SliderMusicVolumeChanged(object sender, EventArgs e)
		{
			Slider slider = sender as Slider;

			float oldVal = GlobalStuff.Audio.musicVolume;
			if (oldVal != slider.Percent)
				GlobalStuff.Audio.PlaySoundEffect("Slider");

			// WindowsPhone can't set the volume on the emulator
			if (Microsoft.Devices.Environment.DeviceType == DeviceType.Device)
			{
				GlobalStuff.Audio.musicVolume = slider.Percent;
			}
			else
			{
				// On the emulator the volume never drops below 0.000001f, and the checks below
				// treat exactly that value as the bottom.
				GlobalStuff.Audio.musicVolume = MathHelper.Clamp(slider.Percent, 0.000001f, 1.0f);
			}

            // Applied right away, so the music changes while the slider is dragged.
            MediaPlayer.Volume = GlobalStuff.Audio.musicVolume;

			// On a device, a muted channel with the slider at 0.4 unmutes and 0 mutes. On the
			// emulator, 0 clamps to 0.000001f, which mutes. The exact float comparison matches
			// because Clamp returns the same constant.
			if (GlobalStuff.Audio.IsMusicMuted && GlobalStuff.Audio.musicVolume != 0f && Microsoft.Devices.Environment.DeviceType == DeviceType.Device ||
				GlobalStuff.Audio.IsMusicMuted && Microsoft.Devices.Environment.DeviceType != DeviceType.Device && GlobalStuff.Audio.musicVolume != 0.000001f)
				GlobalStuff.Audio.UnmuteMusic();
			else if(GlobalStuff.Audio.musicVolume == 0f || Microsoft.Devices.Environment.DeviceType != DeviceType.Device && GlobalStuff.Audio.musicVolume == 0.000001f)
				GlobalStuff.Audio.MuteMusic();
		}

		#endregion
    }
}
