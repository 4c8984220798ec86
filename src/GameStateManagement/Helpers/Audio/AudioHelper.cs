/*
 * Handles sound effects and music for the game. Volume, mute and effect playback go to
 * EvilAudioManager.Self, and songs go to MediaPlayer. Positional effects go through
 * Play3DSoundEffect, which turns camera and emitter positions into a volume and pan and queues
 * them by effect name. Update plays each queued effect once and clears the queue, so repeated
 * requests within one update play as a single sound at the loudest volume asked for. Songs start
 * by name and are remembered in LatestSong; a playing song is not replaced.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using GameStateManagement;
using GameStateManagement.Helpers;

namespace GameStateManagement.Helpers.Audio
{
     /// <summary>
     /// Pairs a loaded Song with its name.
     /// </summary>
     public class SongHelp
        {
            public Song Song;
            public string Name;

            public SongHelp(Song song, string name)
            {
                this.Song = song;
                this.Name = name;
            }
        }
    
    /// <summary>
    /// Volume, pitch and pan of one queued positional effect. Play3DSoundEffect overwrites them in
    /// place when a louder request for the same effect arrives.
    /// </summary>
    public class AudioSoundEffectHelper
    {
        public float Volume;
        public float Pitch;
        public float Pan;

        public AudioSoundEffectHelper(float volume, float pitch, float pan)
        {
            this.Volume = volume;
            this.Pitch = pitch;
            this.Pan = pan;
        }
    }

    public class AudioHelper : GameComponent
    {
        /// <summary>
        /// Amount of accumulated ElapsedGameTime after which Update sets checkedForControl.
        /// </summary>
        private const float CheckControl = 1;

        protected float _soundEffectVolume = 0.7f;
        private float SoundEffectVolumeBeforeMute = 0.7f;
        private float _musicVolume = 0.7f;
        private float MusicVolumeBeforeMute = 0.7f;

        private bool wantToPlayLatest = false;
        private bool wantToRepeatLatest = false;

        public bool checkedForControl = false;

        private bool HasPlayedSongBefore = false;
        private float checkcontrolTimer = 0f;

        private Timer timeSinceStart = new Timer(3f, false);

        public bool IsSFXMuted = false;
        public bool IsMusicMuted = false;

        private string LatestSong;

        /// <summary>
        /// Positional effects waiting for the next Update, keyed by effect name so each one plays
        /// at most once per update.
        /// </summary>
        private Dictionary<string, AudioSoundEffectHelper> SoundEffectsFake3D = new Dictionary<string, AudioSoundEffectHelper>();
        private List<string> SfxPlayedThisUpdate = new List<string>();
        private List<SongHelp> Songs = new List<SongHelp>();

        private GameCore GameCore;

        public AudioHelper(GameCore game)
            : base(game)
        {
            // Sends the current MediaPlayer volume through the setter, so EvilAudioManager starts
            // with it.
            this.musicVolume = MediaPlayer.Volume;

            this.GameCore = game;
        }

        public float soundEffectVolume
        {
            get { return _soundEffectVolume; }
            set
            {
                this._soundEffectVolume = value;
                EvilAudioManager.Self.SetMaxSFXsVolume(value);
            }
        }

        public float musicVolume
        {
            get { return _musicVolume; }
            set
            {
                _musicVolume = value;
                EvilAudioManager.Self.SetMusicVolume(_musicVolume);
            }
        }

        public override void Update(GameTime gameTime)
        {
            // Queued effects play here, once per update. The queue is cleared below, so an effect
            // must be requested again in each update to keep sounding.
            foreach (KeyValuePair<string, AudioSoundEffectHelper> kvp in SoundEffectsFake3D)
            {
                PlaySoundEffect(kvp.Key, kvp.Value.Volume, kvp.Value.Pitch, kvp.Value.Pan);
            }

            // Once the accumulated time reaches CheckControl, checkedForControl is set and the
            // timer restarts; nothing here clears the flag.
            this.checkcontrolTimer += gameTime.ElapsedGameTime;
            if (checkcontrolTimer >= CheckControl)
            {
                checkedForControl = true;
                this.checkcontrolTimer = 0;
            }

            this.SfxPlayedThisUpdate.Clear();
            SoundEffectsFake3D.Clear();
            base.Update(gameTime);
        }

        public void MuteSFX()
        {
            this.IsSFXMuted = true;
            EvilAudioManager.Self.MuteAllSFXs(true);
        }

        public void UnmuteSFX()
        {
            this.IsSFXMuted = false;
            EvilAudioManager.Self.MuteAllSFXs(false);
        }

        public void MuteMusic()
        {
            this.IsMusicMuted = true;
            EvilAudioManager.Self.MuteMusic(true);
        }

        public void UnmuteMusic()
        {
            this.IsMusicMuted = false;
            EvilAudioManager.Self.MuteMusic(false);
        }

        /// <summary>
        /// False until a song has been requested by name; after that, true only while MediaPlayer
        /// reports Paused.
        /// </summary>
        public bool CurrentSongPaused()
        {
            if (this.LatestSong == null)
            {
                return false;
            }

            if (MediaPlayer.State == MediaState.Paused)
            {
                return (true);
            }

            return (false);
        }

        #region play3D

        #region play fake3DSFX
        public void Play3DSoundEffect(string nameOfEffect, Vector2 cameraPos, Vector2 emitterPos, float fullVolDist, float fadeVolDist)
        {
            Play3DSoundEffect(nameOfEffect, cameraPos, emitterPos, fullVolDist, fadeVolDist, 0);
        }

        public void Play3DSoundEffect(string nameOfEffect, Vector2 cameraPos, Vector2 emitterPos, float fullVolDist, float fadeVolDist, float pitch)
        {
            // Algoritmen virker ud fra en kamera position og lydkilde position.
            // Der trækkes ens position fra lydkildens position og dette er således lydKilde-vektoren.

            Vector2 diffPos = emitterPos - cameraPos;
            float distance = diffPos.Length();
            float pan = 0;
            float vol = 0;

            // Lydens volume bestemmes.
            // Hvis lydkilden er inden for fuld volume (fullVolDist) er volume 1.
            // Ellers vil volume falde lineært med distancen, hvis denne er mindre end fadeVolDist.

            if (distance < fullVolDist)
            {
                // Når afstanden mindre end fuld volume: Sæt volume til 1
                vol = 1;
            }
            else if (distance < fadeVolDist)
            {
                // Når afstanden er mellem fullVolDist og fadeVolDist: Find distancens funktion
                float x = distance;
                float y = fadeVolDist;

                // Træk fuld volume fra begge værdier
                x -= fullVolDist;
                y -= fullVolDist;

                // Linear fade between the two distances: with fullVolDist 100, fadeVolDist 500 and
                // a distance of 300, x is 200, y is 400 and the volume is 0.5. At or beyond
                // fadeVolDist the volume stays 0.
                vol = 1 - (x / y);
            }

            // Inaudible requests are dropped before queueing.
            if (vol == 0)
            {
                return;
            }

            // Lydens pan i forhold til lytteren bestemmes.
            // Dette sker ved at finde vinklen mellem lyd-kildevektoren og en normaliseret vektor af lytterens faced direction.

            if (diffPos == Vector2.Zero)
            {
                // An emitter exactly on the camera gets centre pan, which also avoids normalizing
                // a zero vector. Otherwise the pan is the cosine of the angle to the X axis: 1 to
                // the right, -1 to the left, 0 straight above or below.
                pan = 0;
            }
            else
            {
                // Find enhedsvektor
                diffPos.Normalize();

                // Find vinklen mellem lyd-kildevektoren og lytterens faced direction.
                pan = Vector2.Dot(diffPos, Vector2.UnitX);
            }

            AudioSoundEffectHelper queued;

            // For a repeat request in the same update, the louder one wins and brings its own pan
            // and pitch; quieter repeats are discarded.
            if (SoundEffectsFake3D.TryGetValue(nameOfEffect, out queued))
            {
                if (queued.Volume < vol)
                {
                    queued.Volume = vol;
                    queued.Pan = pan;
                    queued.Pitch = pitch;
                }
            }
            else
            {
                SoundEffectsFake3D.Add(nameOfEffect, new AudioSoundEffectHelper(vol, pitch, pan));
            }
        }
        #endregion play fake3DSFX
        #endregion play3D

        #region play2D

        /// <summary>
        /// Plays at pitch 0 and pan 0; every overload passes an empty string as the second argument
        /// to PlaySFX.
        /// </summary>
        public void PlaySoundEffect(string nameOfEffect)
        {
            EvilAudioManager.Self.PlaySFX(nameOfEffect, string.Empty, 0f, 0f);
        }

        public void PlaySoundEffect(string nameOfEffect, float _pan)
        {
            EvilAudioManager.Self.PlaySFX(nameOfEffect, string.Empty, 0f, _pan);
        }

        public void PlaySoundEffect(string nameOfEffect, float pitch, float _pan)
        {
            EvilAudioManager.Self.PlaySFX(nameOfEffect, string.Empty, pitch, _pan);
        }

        /// <summary>
        /// PlaySFX takes no volume, so the effect volume is scaled by it for this one effect and
        /// then set back.
        /// </summary>
        public void PlaySoundEffect(string nameOfEffect, float volume, float pitch, float _pan)
        {
            float maxVolume = EvilAudioManager.Self.maxSfxVolume;
            EvilAudioManager.Self.SetMaxSFXsVolume(maxVolume * volume);
            EvilAudioManager.Self.PlaySFX(nameOfEffect, string.Empty, pitch, _pan);
            EvilAudioManager.Self.SetMaxSFXsVolume(maxVolume);
        }

        #endregion play2D

        #region play songs

        public void StopSong()
        {
            // Clears the wish to play the latest song. MediaPlayer is only called when its state
            // needs to change, as in PauseSong below.
            this.wantToPlayLatest = false;

            if (MediaPlayer.State != MediaState.Stopped)
            {
                MediaPlayer.Stop();
            }
        }

        public void PauseSong()
        {
            this.wantToPlayLatest = false;

            if (MediaPlayer.State == MediaState.Playing)
            {
                MediaPlayer.Pause();
            }
        }

        public void PlaySong(string _name)
        {
            this.wantToPlayLatest = true;
            this.wantToRepeatLatest = true;

            // While a song is playing, a new name is ignored and LatestSong keeps the earlier one.
            // The second argument to Play follows the repeat choice: true here, false in
            // PlaySongNoRepeat.
            if (MediaPlayer.State == MediaState.Playing)
            {
                return;
            }

            this.LatestSong = _name;
                MediaPlayer.Play(_name, true);
        }

        public void PlaySongNoRepeat()
        {
            this.wantToPlayLatest = true;
            this.wantToRepeatLatest = false;

            // Only resumes when paused, with LatestSong, the song last asked for by name.
            if (MediaPlayer.State == MediaState.Paused)
            {
                MediaPlayer.Play(LatestSong, false);
            }
        }

        public void PlaySongNoRepeat(string _name)
        {
            this.wantToPlayLatest = true;
            this.wantToRepeatLatest = false;

            if (MediaPlayer.State == MediaState.Playing)
            {
                return;
            }

            // Same as PlaySong, but with repeat off.
            this.LatestSong = _name;
            MediaPlayer.Play(_name, false);
        }

        #endregion play songs
    }
}
