// Stands in for Xamarin.Forms.Platform.Android.ImageLoaderSourceHandler (Xamarin.Forms.Platform.Android.dll): the bytes
// of an image at a URI (downloaded and cached by Xamarin.Forms' UriImageSource).
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;

namespace Xamarin.Forms.Platform.Android;

public sealed class ImageLoaderSourceHandler : IImageSourceHandler
{
    public Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default)
        => ReadAsync(imagesource is UriImageSource uri ? uri.GetStreamAsync : null, cancelationToken);

    internal static async Task<Bitmap> ReadAsync(Func<CancellationToken, Task<Stream>> getStream, CancellationToken cancellationToken)
    {
        if (getStream == null)
            return null;
        using var stream = await getStream(cancellationToken).ConfigureAwait(false);
        if (stream == null)
            return null;
        // The library's handler decodes the stream with BitmapFactory, whereas this stub copies
        // the stream's bytes and passes them to the Bitmap constructor.
        using var buffer = new MemoryStream();
        await stream.CopyToAsync(buffer, cancellationToken).ConfigureAwait(false);
        return new Bitmap(buffer.ToArray());
    }
}
