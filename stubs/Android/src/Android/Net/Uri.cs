// Stands in for Android.Net.Uri (Mono.Android): a parsed URI string.
namespace Android.Net;

public class Uri : Java.Lang.Object, Android.OS.IParcelable
{
    private readonly string _text;

    private Uri(string text)
    {
        _text = text;
    }

    public string Scheme => _text.IndexOf(':') is var i and > 0 ? _text.Substring(0, i) : null;

    // The path of a hierarchical URI (file:///a/b.jpg -> /a/b.jpg) and its last segment.
    public string Path => System.Uri.TryCreate(_text, System.UriKind.Absolute, out var uri) ? System.Uri.UnescapeDataString(uri.AbsolutePath) : null;

    public string LastPathSegment => Path?.TrimEnd('/').Split('/')[^1];

    public static Uri Parse(string uriString) => new Uri(uriString);

    public static Uri WithAppendedPath(Uri baseUri, string pathSegment) => new Uri(baseUri._text.TrimEnd('/') + "/" + pathSegment);

    public static string Encode(string s) => System.Uri.EscapeDataString(s ?? "");

    public override string ToString() => _text;
}
