using System;

namespace FenraNix.UI;

/// <summary>An image given as SVG text.</summary>
public class UISvgImage : UIImageSource
{
    public string Content { get; }

    public UISvgImage(string content)
    {
        Content = content ?? throw new ArgumentNullException(nameof(content));
    }
}
