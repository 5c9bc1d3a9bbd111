using System;
using System.IO;

namespace FenraNix.UI;

/// <summary>
/// An image given by its source (a stream, an address, SVG text) rather than by an icon name.
/// </summary>
public abstract class UIImageSource
{
    /// <summary>An image read from the stream the provider opens (each time it is shown).</summary>
    public static UIImageSource FromStream(Func<Stream> streamProvider) => new UIStreamImage(streamProvider ?? throw new ArgumentNullException(nameof(streamProvider)));
}
