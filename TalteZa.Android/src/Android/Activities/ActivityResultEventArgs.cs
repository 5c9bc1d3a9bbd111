/*
 * Carries an activity's result code and returned intent, plus the inherited request id.
 */
using Android.App;
using Android.Content;

namespace TalteZa.Android.Activities
{
    public class ActivityResultEventArgs : ResultEventArgs
    {
        public Result ResultCode { get; set; }

        public Intent Data { get; set; }
    }
}
