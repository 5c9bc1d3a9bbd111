/*
 * Opens a file in whichever app the device registers for its type. Open builds a view intent from
 * the file's extension-derived MIME type and a file URI, and Save first writes base64 data to a
 * fresh temporary folder so it can be opened by path.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Webkit;
using Allaren.Framework.Attributes;
using TalteZa.Device;

namespace TalteZa.Android.Device
{
    /// <summary>
    /// Opens a file (an attachment, an image, a print the server made) in the app the device has for its type.
    /// </summary>
    [VendoDependencyExport(typeof(IMediaService))]
    public class MediaService : IMediaService
    {
        public Task Open(string filePath)
        {
            // The extension is lowercased and its dot removed, as the MIME map expects. Example:
            // "Report.PDF" gives "pdf". An unknown extension gives a null type.
            var type = MimeTypeMap.Singleton.GetMimeTypeFromExtension(Path.GetExtension(filePath).TrimStart('.').ToLowerInvariant());
            var intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(global::Android.Net.Uri.Parse(new Uri(filePath).AbsoluteUri), type);
            // NewTask is needed because the activity is started from the app context, not from an
            // activity.
            intent.AddFlags(ActivityFlags.NewTask);

            StrictMode.SetVmPolicy(new StrictMode.VmPolicy.Builder().Build()); // a file:// address for another app, as CommunicationService's attachments
            try
            {
                VendoXamAndroidApp.Context.StartActivity(intent);
            }
            catch (ActivityNotFoundException ex)
            {
                // Rewraps the failure with a message that names the file, keeping the original
                // exception as the inner exception.
                throw new Exception($"Nie znaleziono aplikacji do otwarcia pliku {Path.GetFileName(filePath)}.", ex);
            }
            return Task.CompletedTask;
        }

        public Task Open(string base64, string name) => Open(Save(base64, name));

        public string Save(string base64, string name)
        {
            // Each call gets a new folder named by a GUID, so files with the same name never
            // overwrite each other.
            var folder = Path.Combine(Path.GetTempPath(), "media", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // GetFileName keeps only the last segment of the name, so the file is written inside
            // the new folder.
            var path = Path.Combine(folder, Path.GetFileName(name));
            File.WriteAllBytes(path, Convert.FromBase64String(base64));
            return path;
        }
    }
}
