// Stands in for Android.Webkit.MimeTypeMap (Mono.Android): the MIME type of a file name's extension (null when unknown).
using System.Collections.Generic;

namespace Android.Webkit;

public sealed class MimeTypeMap : Java.Lang.Object
{
    /// <summary>
    /// Only these thirteen extensions are known, so any other gives null, where Android's map knows
    /// many more.
    /// </summary>
    private static readonly Dictionary<string, string> s_types = new()
    {
        ["pdf"] = "application/pdf", ["html"] = "text/html", ["htm"] = "text/html", ["txt"] = "text/plain",
        ["png"] = "image/png", ["jpg"] = "image/jpeg", ["jpeg"] = "image/jpeg", ["gif"] = "image/gif", ["bmp"] = "image/bmp",
        ["doc"] = "application/msword", ["xls"] = "application/vnd.ms-excel", ["zip"] = "application/zip", ["csv"] = "text/csv",
    };

    public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

    public string GetMimeTypeFromExtension(string extension) => extension != null && s_types.TryGetValue(extension, out var type) ? type : null;
}
