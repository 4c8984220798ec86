// Plain stand-in of the Unity engine (not the engine): a sound player that logs what it plays.
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Plays its clip silently: Play and Stop are logged ("AudioSource: play CLIP volume V",
    /// "AudioSource: stop CLIP"), and isPlaying holds from Play until Stop or, unless looping,
    /// until the clip's length has passed in game time.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        bool playing;
        float playStart;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public float pan { get; set; }

        public bool loop { get; set; }

        public bool playOnAwake { get; set; } = true;

        public int priority { get; set; } = 128;

        public float dopplerLevel { get; set; } = 1f;

        public AudioRolloffMode rolloffMode { get; set; }

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.time - playStart < clip.length); }
        }

        public void Play()
        {
            playing = true;
            playStart = Time.time;
            Debug.Log("AudioSource: play " + ClipName + " volume " + volume.ToString(CultureInfo.InvariantCulture));
        }

        public void Stop()
        {
            playing = false;
            Debug.Log("AudioSource: stop " + ClipName);
        }

        string ClipName
        {
            get { return clip == null ? "(none)" : clip.name; }
        }
    }
}
