// Stands in for Xamarin.Forms.Platform.Android.StreamImagesourceHandler (Xamarin.Forms.Platform.Android.dll): the
// bytes of a stream image.
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;

namespace Xamarin.Forms.Platform.Android;

public sealed class StreamImagesourceHandler : IImageSourceHandler
{
    public Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default)
        => ImageLoaderSourceHandler.ReadAsync((imagesource as StreamImageSource)?.Stream, cancelationToken);
}
