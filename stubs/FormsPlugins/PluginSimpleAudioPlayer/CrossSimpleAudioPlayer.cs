// Stand-in for Plugin.SimpleAudioPlayer (not served by any package registry): the entry point the app calls.
using System;

namespace Plugin.SimpleAudioPlayer
{
    public static class CrossSimpleAudioPlayer
    {
        private static readonly Lazy<ISimpleAudioPlayer> Default = new Lazy<ISimpleAudioPlayer>(() => new SimpleAudioPlayerImplementation());

        public static ISimpleAudioPlayer Current => Default.Value;
    }
}
