// Stand-in for Unity's AudioSource and AudioClip (Unity engine): play state on the unscaled clock, no sound.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private float m_Length;

        private AudioClip()
        {
        }

        public float length { get { return m_Length; } }

        /// <summary>A silent clip of lengthSamples samples at frequency Hz (how the stand-ins make their clips).</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return clip;
        }
    }

    /// <summary>Plays for clip.length seconds of unscaled time (forever while looping); one-shots are counted.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        [System.NonSerialized] private bool m_Playing;
        [System.NonSerialized] private float m_StartTime;

        /// <summary>How many PlayOneShot calls this source has had, and the clip of the last one.</summary>
        [System.NonSerialized] public int oneShotCount;
        [System.NonSerialized] public AudioClip lastOneShot;

        public bool isPlaying
        {
            get { return m_Playing && clip != null && (loop || Time.unscaledTime - m_StartTime < clip.length); }
        }

        public float time
        {
            get
            {
                if (!isPlaying)
                {
                    return 0f;
                }
                float t = Time.unscaledTime - m_StartTime;
                return loop && clip.length > 0f ? t % clip.length : t;
            }
            set { m_StartTime = Time.unscaledTime - value; }
        }

        public void Play()
        {
            m_Playing = clip != null;
            m_StartTime = Time.unscaledTime;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                return;
            }
            oneShotCount++;
            lastOneShot = clip;
        }

        private void OnEnable()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        private void OnDisable()
        {
            Stop();
        }
    }
}
