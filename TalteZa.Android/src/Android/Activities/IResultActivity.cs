/*
 * Activity that starts another activity for a result and reports that result through an event.
 */
using Android.App;
using Android.Content;
using System;

namespace TalteZa.Android.Activities
{
    public interface IResultActivity
    {
        event EventHandler<ActivityResultEventArgs> ActivityResult;

        void StartActivityForResult(Intent intent, int requestCode);
    }
}
