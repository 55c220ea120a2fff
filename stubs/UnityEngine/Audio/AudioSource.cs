// Stand-in for the engine's AudioSource component (UnityEngine.AudioSource): which clip plays and for how long; no sound is made.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool m_Playing;
        private float m_Time;
        private float m_OneShotLeft;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }

        // True while the clip or a one-shot plays.
        public bool isPlaying { get { return m_Playing || m_OneShotLeft > 0f; } }

        public void Play()
        {
            if (!CanPlay()) return;
            m_Time = 0f;
            m_Playing = clip != null;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Time = 0f;
            m_OneShotLeft = 0f;
        }

        public void Pause()
        {
            m_Playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !CanPlay()) return;
            if (clip.length > m_OneShotLeft) m_OneShotLeft = clip.length;
        }

        // As the engine does: a temporary object with a source that plays the clip, destroyed when it ends.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            PlayClipAtPoint(clip, position, 1f);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            var gameObject = new GameObject("One shot audio");
            gameObject.transform.position = position;
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Destroy(gameObject, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
        }

        private void OnDisable()
        {
            Stop();
        }

        private bool CanPlay()
        {
            if (isActiveAndEnabled) return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        // Sound runs in real time, faster or slower by the pitch.
        private void Update()
        {
            float dt = Time.unscaledDeltaTime * Mathf.Abs(pitch);
            if (m_OneShotLeft > 0f) m_OneShotLeft -= dt;
            if (!m_Playing) return;
            if (clip == null)
            {
                m_Playing = false;
                return;
            }
            m_Time += dt;
            if (m_Time < clip.length) return;
            if (loop && clip.length > 0f)
            {
                m_Time %= clip.length;
            }
            else
            {
                m_Playing = false;
                m_Time = 0f;
            }
        }
    }
}
