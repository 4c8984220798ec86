/*
 * An XNA-style music player that forwards to the game's audio manager. Play and Stop call
 * EvilAudioManager.Self, while Pause, Resume, MoveNext and MovePrevious only write a log line at
 * error level. Volume, mute, shuffle, position and State are plain static storage that nothing in
 * this class reads. Song wraps a Unity AudioClip, and VisualizationData holds two read-only float
 * collections.
 */
using System;

using UnityEngine;


namespace Microsoft.Xna.Framework.Media
{
    public static class MediaPlayer
    {

        public static event System.EventHandler<System.EventArgs> ActiveSongChanged;

        public static event System.EventHandler<System.EventArgs> MediaStateChanged;

        public static bool GameHasControl;

        public static bool IsMuted { get; set; }

        public static bool IsShuffled { get; set; }

        public static bool IsVisualizationEnabled { get; set; }
        //
        // Summary:
        //     Gets the MediaPlayer play position within the currently playing Song.
        //
        // Returns:
        //     The current media play position
        public static TimeSpan PlayPosition;

        //
        // Summary:
        //     Gets the volume on the MediaPlayer as a value from 0.0f to 1.0f. The default
        //     is to 0.7f.
        public static float Volume = 0.7F;

        public static MediaState State;


        /// <summary>
        /// Takes a song name and a loop flag rather than a Song, and passes both straight to the
        /// audio manager.
        /// </summary>
        internal static void Play(string _song, bool _loop)
        {
            EvilAudioManager.Self.PlayMusic(_song, _loop);
        }

        public static void GetVisualizationData(VisualizationData visualizationData)
        {
        }

        public static void MoveNext()
        {
            EvilLogger.log("MOVE NEXT", LogMode.error);
        }

        public static void MovePrevious()
        {
            EvilLogger.log("MOVE PREVIOUS", LogMode.error);
        }

        public static void Pause()
        {
            EvilLogger.log("MUSIC PAUSED", LogMode.error);
        }

        public static void Resume()
        {
            EvilLogger.log("MUSIC RESUMED", LogMode.error);
        }

        /// <summary>
        /// Stops playback through the audio manager first, then logs at the default level.
        /// </summary>
        public static void Stop()
        {
            EvilAudioManager.Self.StopMusic();
            EvilLogger.log("MUSIC STOP");
        }

    }


    public class Song : IDisposable
    {
        /// <summary>
        /// The Unity clip this song refers to.
        /// </summary>
        public AudioClip Clip { get; set; }

        public void Dispose()
        {
        }
    }

    public class VisualizationData
    {
        public System.Collections.ObjectModel.ReadOnlyCollection<float> Frequencies;

        public System.Collections.ObjectModel.ReadOnlyCollection<float> Samples;


    }
}
