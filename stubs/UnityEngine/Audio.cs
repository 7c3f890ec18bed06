// Stand-in for UnityEngine.AudioSource, AudioClip, AudioListener (Unity 4 engine): state only, nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
        public int samples, channels = 1, frequency = 44100;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute;
        public bool playOnAwake = true;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        bool m_playing;

        public bool isPlaying { get { return m_playing; } }
        public void Play() { m_playing = clip != null; }
        /// <summary>
        /// The delay argument is ignored here, so the clip starts at once; Unity waits that delay
        /// before playing.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void Stop() { m_playing = false; }
        public void Pause() { m_playing = false; }
        /// <summary>
        /// Does nothing in this stub and leaves isPlaying unchanged, whereas Unity plays the clip
        /// over the source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null) return;
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource s = go.AddComponent<AudioSource>();
            s.clip = clip;
            s.volume = volume;
            s.Play();
            Object.Destroy(go, clip.length);
        }

        internal override void OnEngineActivate() { if (playOnAwake && clip != null) m_playing = true; }
        internal override void OnEngineDeactivate() { m_playing = false; }
        internal override void ResetForClone() { m_playing = false; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
