// Stands in for Xamarin.Forms.Platform.Android.FileImageSourceHandler (Xamarin.Forms.Platform.Android.dll): a file
// image's bytes; null when there is no such file.
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;

namespace Xamarin.Forms.Platform.Android;

public sealed class FileImageSourceHandler : IImageSourceHandler
{
    public async Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default)
    {
        var file = (imagesource as FileImageSource)?.File;
        if (string.IsNullOrEmpty(file) || !File.Exists(file))
            return null;
        return new Bitmap(await File.ReadAllBytesAsync(file, cancelationToken).ConfigureAwait(false));
    }
}
