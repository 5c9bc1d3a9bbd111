using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Allaren.Utils
{
    /// <summary>
    /// GZip compression of streams and of strings (a compressed string is the Base64 text of the GZip bytes of its UTF-8 form).
    /// </summary>
    public static class GZipHelper
    {
        /// <summary>A stream that compresses what is written to it into <paramref name="stream"/> (left open).</summary>
        public static Stream CreateCompressStream(Stream stream)
        {
            return new GZipStream(stream, CompressionMode.Compress, true);
        }

        /// <summary>A stream that reads <paramref name="stream"/> decompressed (left open).</summary>
        public static Stream CreateDecompresstream(Stream stream)
        {
            return new GZipStream(stream, CompressionMode.Decompress, true);
        }

        public static string CompressString(string text)
        {
            if (text == null)
                return null;

            using (var output = new MemoryStream())
            {
                using (var gzip = CreateCompressStream(output))
                {
                    var bytes = Encoding.UTF8.GetBytes(text);
                    gzip.Write(bytes, 0, bytes.Length);
                }
                return Convert.ToBase64String(output.ToArray());
            }
        }

        public static string DecompressString(string compressed)
        {
            if (compressed == null)
                return null;

            using (var input = new MemoryStream(Convert.FromBase64String(compressed)))
            using (var gzip = CreateDecompresstream(input))
            using (var reader = new StreamReader(gzip, Encoding.UTF8))
                return reader.ReadToEnd();
        }
    }
}
