// Stands in for Android.Content.ContentResolver (Mono.Android): opens the content a URI names; here a file:// URI,
// the form in which the host's pickers (stubs/AndroidHost `pick`) hand back a file.
using System.IO;

namespace Android.Content;

public class ContentResolver : Java.Lang.Object
{
    public Stream OpenInputStream(Android.Net.Uri uri)
        => uri?.Scheme == "file" ? File.OpenRead(uri.Path) : throw new FileNotFoundException("No content provider for " + uri);
}
