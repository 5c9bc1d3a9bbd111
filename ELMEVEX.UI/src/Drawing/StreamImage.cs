/*
 * An image source whose data is read from a stream that the stored callback produces on demand.
 */
using System;
using System.IO;

namespace ELMEVEX.Drawing
{
    public class StreamImage : UIImageSource
    {
        public Func<Stream> StreamProvider { get; }

        public StreamImage(Func<Stream> streamProvider)
        {
            StreamProvider = streamProvider;
        }
    }
}
