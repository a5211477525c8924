// Stand-in for Unity's UnityEngine.AudioSource and AudioClip. No sound is made: Play and Stop write
// what would sound to the log (Debug.Log).
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        public bool loop;
        bool m_Played;

        void OnEnable()
        {
            if (playOnAwake) Play();
        }

        public void Play()
        {
            if (clip == null) return;
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.Log("Can not play a disabled audio source");
                return;
            }
            m_Played = true;
            Debug.Log("sound: " + clip.name + (loop ? " (loop)" : "") + " on " + name);
        }

        public void Stop()
        {
            if (m_Played && clip != null) Debug.Log("sound stops: " + clip.name + " on " + name);
            m_Played = false;
        }
    }
}
