// Stand-in for Unity's audio (a device: no sound comes out). Clips are read from WAV headers and
// sources play them in simulated time, so playback position and timeSamples advance as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// PlayOneShot here only adds the clip to OneShots and ignores volumeScale, whereas Unity plays
    /// the clip over the source; a one-shot never affects isPlaying, time or timeSamples.
    /// </summary>
    public class AudioClip : Object
    {
        public int frequency { get; private set; }
        public int samples { get; private set; }
        public float length => samples / (float)frequency;

        internal static AudioClip FromWav(byte[] wav)
        {
            int channels = BitConverter.ToInt16(wav, 22);
            int rate = BitConverter.ToInt32(wav, 24);
            int bits = BitConverter.ToInt16(wav, 34);
            int pos = 12, dataSize = 0;
            while (pos + 8 <= wav.Length)
            {
                string id = System.Text.Encoding.ASCII.GetString(wav, pos, 4);
                int size = BitConverter.ToInt32(wav, pos + 4);
                if (id == "data") { dataSize = size; break; }
                pos += 8 + size;
            }
            return new AudioClip { frequency = rate, samples = dataSize / (channels * bits / 8) };
        }
    }

    public class AudioSource : Behaviour
    {
        static readonly List<AudioSource> sources = new List<AudioSource>();

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public int priority = 128;
        public bool playOnAwake = true;
        public readonly List<AudioClip> OneShots = new List<AudioClip>();

        float position;
        bool playing, paused;

        public AudioSource() { sources.Add(this); }

        public bool isPlaying => playing && !paused && clip != null;
        public float time => position;
        public int timeSamples => clip == null ? 0 : (int)(position * clip.frequency);

        public void Play()
        {
            position = 0;
            playing = clip != null;
            paused = false;
        }

        public void Stop()
        {
            position = 0;
            playing = paused = false;
        }

        public void Pause() => paused = playing;
        public void UnPause() => paused = false;
        public void PlayOneShot(AudioClip oneShot, float volumeScale) => OneShots.Add(oneShot);

        internal static void AdvanceAll()
        {
            sources.RemoveAll(s => s.destroyed);
            foreach (var s in sources.Where(s => s.isPlaying))
            {
                s.position += Time.unscaledDeltaTime * s.pitch;
                if (s.position < s.clip.length) continue;
                if (s.loop) s.position %= s.clip.length;
                else s.Stop();
            }
        }
    }
}
