/*
 * Holds a media file's path and content stream, converting the stream to bytes, a memory copy or
 * Base64; Name and Extension are null without a Path.
 */
using System.IO;

namespace TalteZa.Device
{
    public class MediaInfo
    {
        private string _base64;
        
        public string Path { get; set; }
        public Stream Source { get; set; }
        public string Name => string.IsNullOrEmpty(Path) ? null : System.IO.Path.GetFileName(Path);
        public string Extension => string.IsNullOrEmpty(Path) ? null : System.IO.Path.GetExtension(Path);

        /// <summary>
        /// Computed from Source on first read and cached; null without a Source, and an empty
        /// result is recomputed each read.
        /// </summary>
        public string Base64
        {
            get
            {
                if (string.IsNullOrEmpty(_base64))
                {
                    if (Source == null)
                        return null;

                    _base64 = ToBase64(Source);
                }

                return _base64;
            }
        }

        public byte[] ToByteArray() => ToByteArray(Source);
        public MemoryStream ToMemoryStream() => ToMemoryStream(Source);

        public static string ToBase64(Stream stream) => ToBase64(ToByteArray(stream));
        public static string ToBase64(byte[] array) => System.Convert.ToBase64String(array);

        public static MemoryStream ToMemoryStream(Stream stream)
        {
            var ms = new MemoryStream();
            // Rewinding copies the whole stream regardless of earlier reads; this needs a seekable
            // stream and leaves the source at its end.
            stream.Position = 0;
            stream.CopyTo(ms);
            ms.Position = 0;
            return ms;
        }

        public static byte[] ToByteArray(Stream stream)
        {
            using (var ms = ToMemoryStream(stream))
            {
                return ms.ToArray();
            }
        }
    }
}
