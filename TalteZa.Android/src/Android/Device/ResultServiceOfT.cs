/*
 * Base for services that start an activity for a result. Each start takes a request id from a
 * counter that belongs to the closed type, such as ResultService<MediaInfo>, and goes through
 * ResultService.StartActivityBase on the app's current activity. The m_activityResult callback,
 * which the subclass sets before starting, turns the returned result into a T.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using TalteZa.Android.Activities;

namespace TalteZa.Android.Device
{
    /// <summary>
    /// A device service that starts an activity of another app for a result (e-mail, ...) and answers with a T when
    /// the activity returns (m_activityResult).
    /// </summary>
    public abstract class ResultService<T>
    {
        private static int s_requestId;

        /// <summary>
        /// This is read when the result arrives, not when the activity starts; if it is null then,
        /// onResult does nothing and the task stays pending.
        /// </summary>
        protected Action<TaskCompletionSource<T>, ActivityResultEventArgs, object> m_activityResult;

        protected IResultActivity ResultContext
        {
            get { return (IResultActivity)VendoXamAndroidApp.Context; }
        }

        protected Task<T> StartActivityInner(Func<IResultActivity, Intent> createIntent, object additionalData)
        {
            return ResultService.StartActivityBase<IResultActivity, ActivityResultEventArgs, T>(ResultContext,
                (ra, id) => ra.StartActivityForResult(createIntent(ra), id),
                (ra, eh) => ra.ActivityResult += eh,
                (ra, eh) => ra.ActivityResult -= eh,
                (tcs, e, data) => m_activityResult?.Invoke(tcs, e, data),
                GetRequestId,
                () => null,
                additionalData);
        }

        /// <summary>
        /// Returns the counter and then advances it; after int.MaxValue is handed out, the next id
        /// is 0.
        /// </summary>
        private static int GetRequestId()
        {
            var id = s_requestId;
            if (s_requestId == int.MaxValue)
                s_requestId = 0;
            else
                s_requestId++;

            return id;
        }
    }
}
