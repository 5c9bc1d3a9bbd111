// Stand-in for Plugin.SimpleAudioPlayer (not served by any package registry): the player the app calls.
using System;
using System.IO;

namespace Plugin.SimpleAudioPlayer
{
    public interface ISimpleAudioPlayer
    {
        /// <summary>Volume from 0 (silent) to 1 (full).</summary>
        double Volume { get; set; }

        bool IsPlaying { get; }

        /// <summary>Length of the loaded sound (known for WAV data), else zero.</summary>
        TimeSpan Duration { get; }

        bool Load(Stream audioStream);

        void Play();
    }
}
