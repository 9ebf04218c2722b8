// Stand-in for the Unity engine's audio: AudioListener, AudioClip and AudioSource. Nothing is heard:
// they keep the values they are given, and a source plays its clip for the clip's length.
namespace UnityEngine
{
    public class AudioListener : Behaviour { }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        float m_StartedAt = -1f, m_PausedAt;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        /// <summary>The play position in seconds.</summary>
        public float time
        {
            get { return m_StartedAt < 0f ? m_PausedAt : Time.time - m_StartedAt; }
            set { if (m_StartedAt < 0f) m_PausedAt = value; else m_StartedAt = Time.time - value; }
        }
        public bool isPlaying { get { return m_StartedAt >= 0f && (loop || Time.time - m_StartedAt < (clip != null ? clip.length : 0f)); } }
        public void Play() { m_StartedAt = Time.time - m_PausedAt; m_PausedAt = 0f; }
        public void Stop() { m_StartedAt = -1f; m_PausedAt = 0f; }
        public void Pause() { if (m_StartedAt >= 0f) m_PausedAt = Time.time - m_StartedAt; m_StartedAt = -1f; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
