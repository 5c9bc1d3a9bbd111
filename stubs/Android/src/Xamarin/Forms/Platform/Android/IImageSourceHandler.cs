// Stands in for Xamarin.Forms.Platform.Android.IImageSourceHandler (Xamarin.Forms.Platform.Android.dll): loads an image
// source's bytes as a bitmap.
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;

namespace Xamarin.Forms.Platform.Android;

public interface IImageSourceHandler
{
    Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default);
}
