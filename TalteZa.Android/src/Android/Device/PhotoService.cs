using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Allaren.Framework.Attributes;
using TalteZa.Android.Activities;
using TalteZa.Device;

namespace TalteZa.Android.Device
{
    /// <summary>
    /// Pictures and files for attachments (MediaManager): the device's picker (a picture or any file) or its camera,
    /// started for a result; the chosen file comes back as a MediaInfo, a cancelled choice as a cancelled task.
    /// </summary>
    [VendoDependencyExport(typeof(IPhotoService))]
    public class PhotoService : ResultService<MediaInfo>, IPhotoService
    {
        public Task<MediaInfo> SelectPicture() => Pick(new Intent(Intent.ActionGetContent).SetType("image/*"), null);

        public Task<MediaInfo> SelectFile() => Pick(new Intent(Intent.ActionGetContent).SetType("*/*"), null);

        public Task<MediaInfo> CapturePicture()
        {
            // the camera writes the photo to the file named in its output extra (a file:// URI, as CommunicationService shares files)
            StrictMode.SetVmPolicy(new StrictMode.VmPolicy.Builder().Build());
            var output = global::Android.Net.Uri.Parse(new Uri(System.IO.Path.Combine(System.IO.Path.GetTempPath(), $"IMG_{DateTime.Now:yyyyMMdd_HHmmss}.jpg")).AbsoluteUri);
            var intent = new Intent(MediaStore.ActionImageCapture);
            intent.PutExtra(MediaStore.ExtraOutput, output);
            return Pick(intent, output);
        }

        private Task<MediaInfo> Pick(Intent intent, global::Android.Net.Uri output)
        {
            m_activityResult = OnActivityResult;
            return StartActivityInner(x => intent, output);
        }

        private void OnActivityResult(TaskCompletionSource<MediaInfo> tcs, ActivityResultEventArgs e, object output)
        {
            m_activityResult = null;
            var uri = output as global::Android.Net.Uri ?? e.Data?.Data;
            if (e.ResultCode != Result.Ok || uri == null)
            {
                tcs.TrySetCanceled();
                return;
            }

            var context = (Context)ResultContext;
            tcs.TrySetResult(new MediaInfo { Path = uri.LastPathSegment, Source = context.ContentResolver.OpenInputStream(uri) });
        }
    }
}
