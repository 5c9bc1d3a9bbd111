/*
 * Describes a file by name plus a deferred provider of its content, read only when
 * GetContentStreamAsync or GetContentAsBase64Async is called. Source holds either a function
 * yielding a Stream or one yielding Base64 text, and the two read methods convert between these as
 * needed. The public constructor reads a file on disk, while the factories wrap delegates
 * returning strings, bytes or Base64 and mark the source as not local.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace FenraNix.UI
{
    public partial class UIFileSource
    {
        public string FileName { get; }
        public bool IsLocal { get; }

        /// <summary>
        /// The read methods switch on which of the two provider kinds is stored here.
        /// </summary>
        private object Source { get; }

        public UIFileSource(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentException("Value cannot be null or empty.", nameof(fileName));

            FileName = fileName;
            IsLocal = true;
            // The file is opened anew on each read, so every caller gets its own stream.
            Source = new Func<Task<Stream>>(() => Task.FromResult((Stream)File.OpenRead(FileName)));
        }
        /// <summary>
        /// Takes object so one constructor can store either provider kind; it rejects a null
        /// provider.
        /// </summary>
        private UIFileSource(string fileName, object source)
        {
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentException("Value cannot be null or empty.", nameof(fileName));
            FileName = fileName;
            IsLocal = false;
            Source = source ?? throw new ArgumentNullException(nameof(source));
        }
        public UIFileSource(string fileName, Func<Task<Stream>> source) : this(fileName, (object)source) { }
        internal UIFileSource(string fileName, Action<Stream> source) : this(fileName, ToFunc(source)) { }

        public static UIFileSource CreateFromString(string fileName, Func<string> source) => CreateFromString(fileName, null, source);
        public static UIFileSource CreateFromString(string fileName, Encoding encoding, Func<string> source)
        {
            if (source is null)
                throw new ArgumentNullException(nameof(source));

            // source runs only when content is read, and again on each read.
            return new UIFileSource(fileName, () => Task.FromResult((Stream)GenerateStreamFromString(source(), encoding)));
        }
        public static UIFileSource CreateFromString(string fileName, Func<Task<string>> source) => CreateFromString(fileName, null, source);
        public static UIFileSource CreateFromString(string fileName, Encoding encoding, Func<Task<string>> source)
        {
            if (source is null)
                throw new ArgumentNullException(nameof(source));

            return new UIFileSource(fileName, async () => GenerateStreamFromString(await source().ConfigureAwait(false), encoding));
        }

        public static UIFileSource CreateFromBytes(string fileName, Func<byte[]> source)
        {
            if (source is null)
                throw new ArgumentNullException(nameof(source));

            return new UIFileSource(fileName, () => Task.FromResult((Stream)new MemoryStream(source())));
        }
        public static UIFileSource CreateFromBytes(string fileName, Func<Task<byte[]>> source)
        {
            if (source is null)
                throw new ArgumentNullException(nameof(source));

            return new UIFileSource(fileName, async () => new MemoryStream(await source().ConfigureAwait(false)));
        }

        public static UIFileSource CreateFromBase64(string fileName, Func<string> source)
        {
            if (source is null)
                throw new ArgumentNullException(nameof(source));

            return new UIFileSource(fileName, new Func<Task<string>>(() => Task.FromResult(source())));
        }
        public static UIFileSource CreateFromBase64(string fileName, Func<Task<string>> source)
        {
            // A null source is rejected by the private constructor with ArgumentNullException.
            return new UIFileSource(fileName, source);
        }

        public async Task<Stream> GetContentStreamAsync()
        {
            switch (Source)
            {
                case Func<Task<Stream>> streamProvider:
                    return await streamProvider().ConfigureAwait(false);
                case Func<Task<string>> base64Provider:
                    // Base64 is decoded only at read time, so malformed text surfaces here as the
                    // FormatException from Convert.FromBase64String.
                    return new MemoryStream(Convert.FromBase64String(await base64Provider().ConfigureAwait(false)));
                default:
                    throw new NotSupportedException();
            }
        }
        public async Task<string> GetContentAsBase64Async()
        {
            switch (Source)
            {
                case Func<Task<Stream>> streamProvider:
                    {
                        // The provider's stream is disposed after copying; only bytes from its
                        // current position onward are encoded.
                        using var ms = new MemoryStream();
                        using var stream = await streamProvider().ConfigureAwait(false);
                        await stream.CopyToAsync(ms).ConfigureAwait(false);
                        return Convert.ToBase64String(ms.ToArray());
                    }
                case Func<Task<string>> base64Provider:
                    // Returned as given, without checking that it is valid Base64.
                    return await base64Provider().ConfigureAwait(false);
                default:
                    throw new NotSupportedException();
            }
        }

        public override string ToString() => FileName;

        private static Func<Task<Stream>> ToFunc(Action<Stream> action)
        {
            if (action is null)
                throw new ArgumentNullException(nameof(action));

            return () =>
            {
                var ms = new MemoryStream();
                action(ms);
                // After writing, the first stream sits at its end; copying its bytes into a new
                // stream yields one positioned at zero, which works even if the action closed the
                // original.
                ms = new MemoryStream(ms.ToArray());

                return Task.FromResult((Stream)ms);
            };
        }
        private static MemoryStream GenerateStreamFromString(string text, Encoding encoding = null)
        {
            var stream = new MemoryStream();
            // Without an encoding, Encoding.UTF8 is used, so the writer emits a byte order mark
            // before the text.
            var writer = new StreamWriter(stream, encoding ?? Encoding.UTF8);
            writer.Write(text);
            // The writer is flushed rather than disposed because disposing would close the
            // MemoryStream; rewinding lets the caller read from the first byte.
            writer.Flush();
            stream.Position = 0;
            return stream;
        }
    }
}
