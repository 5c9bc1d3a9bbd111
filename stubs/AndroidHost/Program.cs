// Plays Android's part: the program that starts the app the way Android does. It reads the app's AndroidManifest.xml
// (beside the host, or the path given as the first argument), creates the launcher activity on the app's UI thread, runs
// its lifecycle and the activities it starts, and lets a user work with the app's screens through text commands.
using System;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Hosting;

namespace AndroidHost;

internal static class Program
{
    private static int Main(string[] args)
    {
        var path = args.FirstOrDefault() ?? Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
        if (!File.Exists(path))
        {
            Console.Error.WriteLine($"No AndroidManifest.xml at {path}");
            return 2;
        }
        var manifest = AppManifest.Load(path);
        var launcher = manifest.LauncherActivity == null ? null : AppManifest.FindType(manifest.LauncherActivity);
        if (launcher == null)
        {
            Console.Error.WriteLine($"The manifest names no launcher activity that the app's assemblies hold ({manifest.LauncherActivity ?? "none"}).");
            return 2;
        }

        if (manifest.PackageName != null)
            Host.PackageName = manifest.PackageName;
        Host.Output = Console.Out;
        Plugin.SimpleAudioPlayer.SimpleAudioPlayerImplementation.Played += p => Host.WriteLine($"[host] sound {p.Duration.TotalSeconds:0.##} s ({p.LoadedData.Length} bytes) at volume {p.Volume:0.##}");
        Host.MainThread = UiThread.Start();

        var session = new Session(manifest);
        Host.WriteLine($"[host] {manifest.PackageName}: starting {launcher.FullName}");
        session.Run(() => new Intent(Android.App.Application.Context, launcher));
        return 0;
    }
}
