// Stands in for Xamarin.Forms' Android ticker (Xamarin.Forms.Platform.Android.dll): animation frames every 16 ms on the
// host's UI thread.
using System;
using System.Threading;
using Android.Hosting;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android;

internal sealed class AndroidTicker : Ticker
{
    private Timer _timer;

    protected override void EnableTimer()
    {
        _timer ??= new Timer(_ => Host.Post(() => SendSignals()), null, TimeSpan.Zero, TimeSpan.FromMilliseconds(16));
    }

    protected override void DisableTimer()
    {
        _timer?.Dispose();
        _timer = null;
    }
}
