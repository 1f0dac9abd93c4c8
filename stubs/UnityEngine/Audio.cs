// Stand-in for Unity's audio: clips, sources and the listener; nothing is heard, only timed (the engine is not available here).
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        // Length from a RIFF/WAVE file's header: data bytes / bytes per second.
        internal static AudioClip FromWav(string name, byte[] data)
        {
            int channels = 1, rate = 1, bits = 8, bytes = 0;
            for (int i = 12; i + 8 <= data.Length; )
            {
                string id = System.Text.Encoding.ASCII.GetString(data, i, 4);
                int size = BitConverter.ToInt32(data, i + 4);
                if (id == "fmt ")
                {
                    channels = BitConverter.ToInt16(data, i + 10);
                    rate = BitConverter.ToInt32(data, i + 12);
                    bits = BitConverter.ToInt16(data, i + 22);
                }
                else if (id == "data") { bytes = size; break; }
                i += 8 + size + (size & 1);  // chunks are padded to an even size
            }
            return new AudioClip { name = name, length = (float)bytes / (rate * channels * bits / 8) };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }
        float left;

        public void Play()
        {
            if (clip == null) return;
            isPlaying = true;
            left = clip.length;
        }

        public void Stop() => isPlaying = false;

        protected internal override void EngineAwake()
        {
            if (playOnAwake && clip != null) Play();
        }

        /// <summary>
        /// Only timing is modelled: volume is kept but changes nothing, unlike Unity; as in Unity,
        /// a looping source plays until Stop, and a one-shot source stops once its clip's length
        /// has passed.
        /// </summary>
        protected internal override void EngineTick()
        {
            if (!isPlaying || loop) return;
            left -= Time.deltaTime;
            if (left <= 0) isPlaying = false;
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }
}
