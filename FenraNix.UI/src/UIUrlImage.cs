using System;

namespace FenraNix.UI;

/// <summary>An image at an address.</summary>
public class UIUrlImage : UIImageSource
{
    public string Url { get; }

    public UIUrlImage(string url)
    {
        Url = url ?? throw new ArgumentNullException(nameof(url));
    }
}
