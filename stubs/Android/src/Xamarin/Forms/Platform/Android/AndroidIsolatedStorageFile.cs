// Stands in for Xamarin.Forms' Android isolated storage (Xamarin.Forms.Platform.Android.dll): the application's files,
// in a folder under the user's home (SpecialFolder.Personal, where Android apps keep their files).
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android;

internal sealed class AndroidIsolatedStorageFile : IIsolatedStorageFile
{
    private static readonly string s_root = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".isolated-storage");

    private static string Full(string path) => System.IO.Path.Combine(s_root, path);

    public Task CreateDirectoryAsync(string path)
    {
        Directory.CreateDirectory(Full(path));
        return Task.CompletedTask;
    }

    public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

    public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

    public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Full(path))));

    public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

    public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
    {
        // Missing parent folders are made here, while the platform's isolated storage stream
        // throws for a folder that does not exist.
        Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Full(path)));
        return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }
}
