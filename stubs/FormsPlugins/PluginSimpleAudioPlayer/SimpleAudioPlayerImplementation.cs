// Stand-in for Plugin.SimpleAudioPlayer (not served by any package registry). This machine has no sound device:
// the player loads the sound, reads its length from a WAV header, and "plays" for that long (IsPlaying).
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.SimpleAudioPlayer
{
    public class SimpleAudioPlayerImplementation : ISimpleAudioPlayer
    {
        private byte[] _data;
        private double _volume = 0.5;
        private int _playCount;

        public double Volume
        {
            get => _volume;
            set => _volume = Math.Max(0, Math.Min(1, value));
        }

        public bool IsPlaying { get; private set; }

        public TimeSpan Duration { get; private set; }

        /// <summary>Raised when a sound starts (the host reports it, having no sound device).</summary>
        public static event Action<SimpleAudioPlayerImplementation> Played;

        /// <summary>The sound loaded last (null before any).</summary>
        public byte[] LoadedData => _data;

        public bool Load(Stream audioStream)
        {
            if (audioStream == null)
                throw new ArgumentNullException(nameof(audioStream));

            using (var buffer = new MemoryStream())
            {
                audioStream.CopyTo(buffer);
                _data = buffer.ToArray();
            }
            IsPlaying = false;
            Duration = ReadWavDuration(_data);
            return _data.Length > 0;
        }

        public void Play()
        {
            if (_data == null || _data.Length == 0)
                return;

            var play = Interlocked.Increment(ref _playCount);
            IsPlaying = true;
            Played?.Invoke(this);
            Task.Delay(Duration).ContinueWith(_ =>
            {
                if (play == _playCount)
                    IsPlaying = false;
            });
        }

        private static TimeSpan ReadWavDuration(byte[] data)
        {
            // RIFF....WAVE, then chunks: "fmt " gives the byte rate, "data" the length.
            if (data.Length < 12 || ReadTag(data, 0) != "RIFF" || ReadTag(data, 8) != "WAVE")
                return TimeSpan.Zero;

            var byteRate = 0;
            var pos = 12;
            while (pos + 8 <= data.Length)
            {
                var tag = ReadTag(data, pos);
                var size = BitConverter.ToInt32(data, pos + 4);
                if (tag == "fmt " && pos + 20 <= data.Length)
                    byteRate = BitConverter.ToInt32(data, pos + 16);
                else if (tag == "data" && byteRate > 0)
                    return TimeSpan.FromSeconds((double)Math.Min(size, data.Length - pos - 8) / byteRate);
                if (size < 0)
                    break;
                pos += 8 + size + (size & 1);
            }
            return TimeSpan.Zero;
        }

        private static string ReadTag(byte[] data, int offset) => System.Text.Encoding.ASCII.GetString(data, offset, 4);
    }
}
