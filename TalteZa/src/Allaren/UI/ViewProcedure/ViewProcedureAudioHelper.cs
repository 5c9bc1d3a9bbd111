/*
 * Plays a short embedded sound for a data status. The status picks a resource name, that
 * resource's stream goes to the registered audio service, and the stream is disposed afterwards.
 */
using System;
using System.IO;
using System.Reflection;
using Allaren.API.DTO;
using Allaren.Framework;

namespace Allaren.UI.ViewProcedure;

internal static class ViewProcedureAudioHelper
{
    private const string _okSound = "ok.mp3";
    private const string _warningSound = "warning.mp3";

    public static void Play(StanDanychTyp type)
    {
        var service = AllarenDependencyManager.Get<IAudioPlayerService>();
        // With no audio service registered, it returns before opening any stream.
        if (service == null) return;

        var stream = GetStream(type);
        if (stream == null) return;

        try
        {
            service.Play(stream);
        }
        finally
        {
            // The finally block releases the stream even if playback throws.
            stream.Dispose();
        }
    }

    private static Stream GetStream(StanDanychTyp type)
    {
        string name;
        switch (type)
        {
            case StanDanychTyp.Zwykly: name = _okSound; break;
            case StanDanychTyp.Sukces: name = _okSound; break;
            case StanDanychTyp.Informacja: name = _okSound; break;
            case StanDanychTyp.Ostrzezenie: name = _warningSound; break;
            case StanDanychTyp.Blad: name = _warningSound; break;
            // An unlisted status throws here, outside the try below, so the exception reaches
            // Play's caller.
            default: throw new NotSupportedException();
        }

        try
        {
            return ResourceHelper.GetStream(typeof(ViewProcedureAudioHelper).GetTypeInfo().Assembly, $"Allaren.Resources.Sounds.{name}");
        }
        catch
        {
            // ignored
        }

        // Any failure to open the resource ends here, and Play skips playback.
        return null;
    }
}
