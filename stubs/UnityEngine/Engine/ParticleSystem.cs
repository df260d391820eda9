// Stand-in for UnityEngine.ParticleSystem (Unity engine): play state on the Time clock, no particles are drawn.
namespace UnityEngine
{
    /// <summary>
    /// Alive from Play for main.duration seconds (always while looping). Plays when enabled if playOnAwake,
    /// as Unity does; it is a Behaviour here so that the engine loop tells it when its object turns on and off.
    /// </summary>
    public sealed class ParticleSystem : Behaviour
    {
        public bool playOnAwake = true;
        public float startSize = 1f;
        private float m_Duration = 5f;
        private bool m_Loop = true;
        [System.NonSerialized] private bool m_Playing;
        [System.NonSerialized] private bool m_Paused;
        [System.NonSerialized] private float m_StartTime;
        [System.NonSerialized] private float m_PausedAt;

        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public bool loop
            {
                get { return m_System.m_Loop; }
                set { m_System.m_Loop = value; }
            }

            public float duration
            {
                get { return m_System.m_Duration; }
                set { m_System.m_Duration = value; }
            }
        }

        public MainModule main { get { return new MainModule(this); } }

        /// <summary>Seconds since Play (or the position Simulate left it at).</summary>
        public float time
        {
            get
            {
                if (m_Paused)
                {
                    return m_PausedAt;
                }
                return m_Playing ? Time.time - m_StartTime : 0f;
            }
        }

        public bool isPlaying { get { return m_Playing && !m_Paused && (m_Loop || time < m_Duration); } }

        public bool IsAlive(bool withChildren = true)
        {
            if ((m_Playing || m_Paused) && (m_Loop || time < m_Duration))
            {
                return true;
            }
            if (withChildren)
            {
                foreach (ParticleSystem child in Children())
                {
                    if (child.IsAlive(false))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public void Play(bool withChildren = true)
        {
            if (m_Paused)
            {
                m_StartTime = Time.time - m_PausedAt;
            }
            else if (!isPlaying)
            {
                m_StartTime = Time.time;
            }
            m_Playing = true;
            m_Paused = false;
            if (withChildren)
            {
                foreach (ParticleSystem child in Children())
                {
                    child.Play(false);
                }
            }
        }

        public void Stop(bool withChildren = true)
        {
            // Here stopping ends the system at once, so IsAlive turns false; Unity's Stop by
            // default only stops emitting, and IsAlive stays true until the live particles die.
            m_Playing = false;
            m_Paused = false;
            if (withChildren)
            {
                foreach (ParticleSystem child in Children())
                {
                    child.Stop(false);
                }
            }
        }

        /// <summary>Moves the system t seconds on (from zero if restart) and leaves it paused, as Unity does.</summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
            float from = restart ? 0f : time;
            m_PausedAt = from + t;
            m_Paused = true;
            m_Playing = false;
            if (withChildren)
            {
                foreach (ParticleSystem child in Children())
                {
                    child.Simulate(t, false, restart);
                }
            }
        }

        private ParticleSystem[] Children()
        {
            ParticleSystem[] all = GetComponentsInChildren<ParticleSystem>(true);
            int n = 0;
            foreach (ParticleSystem ps in all)
            {
                if (ps != this)
                {
                    all[n++] = ps;
                }
            }
            System.Array.Resize(ref all, n);
            return all;
        }

        private void OnEnable()
        {
            if (playOnAwake)
            {
                Play(false);
            }
        }

        private void OnDisable()
        {
            Stop(false);
        }
    }
}
