// Stands in for Xamarin.Forms' Android platform services (Xamarin.Forms.Platform.Android.dll): main-thread work goes to
// the host's UI thread (Android.Hosting.Host.MainThread), timers run on it, named font sizes are Android's, web streams
// come over HTTP, the application's isolated storage is under the user's home, and Device.OpenUri hands a VIEW intent
// to the host.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Hosting;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android;

internal sealed class AndroidPlatformServices : IPlatformServices
{
    private static readonly HttpClient s_http = new();

    public bool IsInvokeRequired => Host.MainThread != null && !Host.MainThread.IsCurrent;

    public OSAppTheme RequestedTheme => OSAppTheme.Light;

    public string RuntimePlatform => Device.Android;

    public void BeginInvokeOnMainThread(Action action) => Host.Post(action);

    public Ticker CreateTicker() => new AndroidTicker();

    public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

    public string GetHash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

    public string GetMD5Hash(string input) => GetHash(input);

    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
    {
        NamedSize.Micro => 10,
        NamedSize.Small => 14,
        NamedSize.Medium => 17,
        NamedSize.Large => 22,
        NamedSize.Body => 16,
        NamedSize.Caption => 12,
        NamedSize.Header => 96,
        NamedSize.Subtitle => 16,
        NamedSize.Title => 24,
        _ => 14,
    };

    public Color GetNamedColor(string name) => Color.Default;

    public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
    {
        using var response = await s_http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
        if (!response.IsSuccessStatusCode)
            return null;
        var stream = new MemoryStream();
        await response.Content.CopyToAsync(stream, cancellationToken).ConfigureAwait(false);
        stream.Position = 0;
        return stream;
    }

    public IIsolatedStorageFile GetUserStoreForApplication() => new AndroidIsolatedStorageFile();

    public void OpenUriAction(Uri uri)
    {
        var intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(uri.ToString()));
        intent.AddFlags(ActivityFlags.NewTask);
        global::Android.App.Application.Context.StartActivity(intent);
    }

    // A view has no native control here to measure: it asks for a line of text's size within the constraints.
    public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        => new SizeRequest(new Size(Math.Min(widthConstraint, 100), Math.Min(heightConstraint, 40)));

    public void StartTimer(TimeSpan interval, Func<bool> callback)
    {
        Timer timer = null;
        timer = new Timer(_ => Host.Post(() =>
        {
            if (callback())
                timer.Change(interval, Timeout.InfiniteTimeSpan);
            else
                timer.Dispose();
        }));
        timer.Change(interval, Timeout.InfiniteTimeSpan);
    }

    public void QuitApplication() => (Forms.Context as global::Android.App.Activity)?.Finish();
}
