// Stand-in for the Unity engine's UnityEngine.Audio: a mixer and its snapshots. No sound is
// played; TransitionTo makes the snapshot its mixer's current one and prints it.
using System;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        /// <summary>
        /// The snapshot last transitioned to (the stand-in's own member).
        /// </summary>
        public AudioMixerSnapshot snapshot;
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer;

        public void TransitionTo(float timeToReach)
        {
            audioMixer.snapshot = this;
            Console.WriteLine($"audio: snapshot {name} ({timeToReach} s)");
        }
    }
}
