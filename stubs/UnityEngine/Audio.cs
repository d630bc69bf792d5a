// Stand-in for the Unity engine: audio sources, clips and the mixer. Nothing is heard; what plays, and for how
// long, is kept as Unity documents it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string p_Name, int p_LengthSamples, int p_Channels, int p_Frequency, bool p_Stream)
        {
            return new AudioClip { name = p_Name, length = (float)p_LengthSamples / p_Frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        private float volumeField = 1f;
        [NonSerialized] private bool looping;
        [NonSerialized] private float playEnd = float.NegativeInfinity;
        [NonSerialized] private float oneShotEnd = float.NegativeInfinity;

        /// <summary>Clamped to 0..1, as in Unity.</summary>
        public float volume { get { return volumeField; } set { volumeField = Mathf.Clamp01(value); } }

        /// <summary>True while a clip started by Play or PlayOneShot is within its length, or Play loops.</summary>
        public bool isPlaying
        {
            get { return isActiveAndEnabled && (looping || Time.realtimeSinceStartup < Math.Max(playEnd, oneShotEnd)); }
        }

        /// <summary>The clip that PlayOneShot played last (for the host).</summary>
        public AudioClip lastOneShot { get; private set; }

        public void Play()
        {
            if (clip == null)
                return;
            looping = loop;
            playEnd = Time.realtimeSinceStartup + clip.length;
        }

        public void PlayOneShot(AudioClip p_Clip)
        {
            if (p_Clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }
            lastOneShot = p_Clip;
            oneShotEnd = Math.Max(oneShotEnd, Time.realtimeSinceStartup + p_Clip.length);
        }

        public void Stop()
        {
            looping = false;
            playEnd = float.NegativeInfinity;
            oneShotEnd = float.NegativeInfinity;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        /// <summary>Host: exposes a parameter, as the mixer asset does.</summary>
        public void ExposeParameter(string p_Name, float p_Value) { exposed[p_Name] = p_Value; }

        public bool GetFloat(string p_Name, out float p_Value) { return exposed.TryGetValue(p_Name, out p_Value); }

        public bool SetFloat(string p_Name, float p_Value)
        {
            if (!exposed.ContainsKey(p_Name))
                return false;
            exposed[p_Name] = p_Value;
            return true;
        }
    }
}
