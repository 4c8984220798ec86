/*
 * Carries frame timing in the shape of the older framework's GameTime but returns seconds as
 * floats: elapsed game time comes from the stored span, while total and real-time values are read
 * live from UnityEngine.Time.
 */
namespace Microsoft.Xna.Framework
{
    using System;
    using UnityEngine;

    public class GameTime
    {
        private TimeSpan elapsedGameTime;
        private TimeSpan elapsedRealTime;
        private bool isRunningSlowly;
        private TimeSpan totalGameTime;
        private TimeSpan totalRealTime;

        public GameTime()
        {
        }

        public GameTime(TimeSpan totalRealTime, TimeSpan elapsedRealTime, TimeSpan totalGameTime, TimeSpan elapsedGameTime)
            : this(totalRealTime, elapsedRealTime, totalGameTime, elapsedGameTime, false)
        {
        }

        /// <summary>
        /// Only elapsedGameTime and isRunningSlowly are read back by the getters.
        /// </summary>
        public GameTime(TimeSpan totalRealTime, TimeSpan elapsedRealTime, TimeSpan totalGameTime, TimeSpan elapsedGameTime, bool isRunningSlowly)
        {
            this.totalRealTime = totalRealTime;
            this.elapsedRealTime = elapsedRealTime;
            this.totalGameTime = totalGameTime;
            this.elapsedGameTime = elapsedGameTime;
            this.isRunningSlowly = isRunningSlowly;
        }

        public float ElapsedGameTime
        {
            get {
                // Converts to seconds, for example a 16 ms span gives 0.016.
                return (float)this.elapsedGameTime.TotalMilliseconds / 1000f;
            }
            
        }

        public float ElapsedRealTime
        {
            get
            {
                // Seconds since startup from Unity's realtimeSinceStartup, not the time since the
                // previous frame.
                return UnityEngine.Time.realtimeSinceStartup;
            }
        }

        public bool IsRunningSlowly
        {
            get
            {
                return this.isRunningSlowly;
            }
            internal set
            {
                this.isRunningSlowly = value;
            }
        }

        public float TotalGameTime
        {
            get {
                return UnityEngine.Time.time;
            }
        }

        public float TotalRealTime
        {
            get
            {
                // Unity's real time in seconds since start, unaffected by the time scale.
                return UnityEngine.Time.realtimeSinceStartup;
            }
        }
    }

}
