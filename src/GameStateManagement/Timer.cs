/*
 * A count-up timer in seconds that completes once the counted time reaches CountTo. Callers
 * advance it with either Update overload; the two differ only in where the elapsed time comes
 * from. Restart re-arms the timer after completion, and FinishedThisFrame marks the single update
 * on which it completed.
 */
using Microsoft.Xna.Framework;

namespace GameStateManagement
{
    public class Timer
    {
        float m_counted; //in secondi
        float m_countTo;
        bool m_paused;
        bool m_finished;
        public bool FinishedThisFrame;

        public Timer(float countTo, bool startPaused)
        {
            m_paused = startPaused;
            // Starting paused also marks the timer finished, so Update returns true at once and
            // the Paused setter is ignored until Restart(false) is called.
            m_finished = startPaused;
            m_counted = 0f;
            m_countTo = countTo;
            FinishedThisFrame = false;
        }

        public bool Update(GameTime gameTime)
        {
            // After completion every call returns true and clears FinishedThisFrame, so that flag
            // stays true only until the next Update.
            if (m_finished)
            {
                FinishedThisFrame = false;
                return true;
            }

            if (!m_paused)
            {
                m_counted += gameTime.ElapsedGameTime;
            }

            // A paused timer still completes here if the count has already reached the target, for
            // example after SetCounted(1).
            if (m_counted >= m_countTo)
            {
                m_paused = true;
                m_finished = true;
                FinishedThisFrame = true;
                // The count resets on completion, so Percentage reads 0 afterwards rather than 1.
                m_counted = 0f;

                return true;
            }

            return false;
        }

        public bool Update(float delta)
        {
            if (m_finished)
            {
                FinishedThisFrame = false;
                return true;
            }

            if (!m_paused)
            {
                m_counted += delta;
            }

            if (m_counted >= m_countTo)
            {
                m_paused = true;
                m_finished = true;
                FinishedThisFrame = true;
                m_counted = 0f;

                return true;
            }

            return false;
        }

        public void Restart(bool startPaused = false)
        {
            m_paused = startPaused;
            m_finished = startPaused;
            m_counted = 0f;
            FinishedThisFrame = false;
        }

        /// <summary>
        /// Sets progress as a fraction of CountTo: 0.5 on a 4 second timer sets the count to 2
        /// seconds.
        /// </summary>
        public void SetCounted(float percentage)
        {
            m_counted = m_countTo * percentage;
        }

        public float Percentage
        {
            get
            {
                return (m_counted / m_countTo);
            }
        }

        public float InversePercentage 
        {
            get
            {
                return 1 - Percentage;
            }
        }

        public float FadeInOut
        {
            get
            {
                // A bump that is 0 at both ends and 1 halfway. At 0.25 it gives 4 * 0.75 * 0.25 =
                // 0.75.
                return 4f * ((1 - Percentage) * (Percentage));
            }
        }

        public bool Paused
        {
            get
            {
                return m_paused;
            }
            set
            {
                if (!m_finished)
                {
                    m_paused = value;
                }
            }
        }

        public float Counted
        {
            get
            {
                return m_counted;
            }
            set
            {
                m_counted = value;
            }
        }

        public float CountTo
        {
            get
            {
                return m_countTo;
            }
            set
            {
                m_countTo = value;
            }
        }

        public bool Finished
        {
            get
            {
                return m_finished;
            }
        }
    }
}
