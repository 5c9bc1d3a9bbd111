using System.IO;

namespace Allaren.UI.ViewProcedure;

/// <summary>Plays a sound of a view procedure (the platform exports the implementation).</summary>
public interface IAudioPlayerService
{
    void Play(Stream stream);
}
