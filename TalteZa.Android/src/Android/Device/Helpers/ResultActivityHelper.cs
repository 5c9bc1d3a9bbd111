/*
 * Starts an activity for a result and returns a task that completes when the matching result event
 * arrives. Only one such request may be pending at a time. It is held in a shared static
 * completion source.
 */
using System;
using Android.Content;
using TalteZa.Android.Activities;
using System.Threading;
using System.Threading.Tasks;

namespace TalteZa.Android.Device.Helpers
{
    public class ResultActivityHelper
    {
        protected static int _requestId;
        protected static TaskCompletionSource<ActivityResultEventArgs> _completionSource;

        public static Task<ActivityResultEventArgs> StartActivityForResult<TContext>(TContext context, Intent intent)
            where TContext : Context, IResultActivity
        {
            int requestId = GetRequestId();

            var tcs = new TaskCompletionSource<ActivityResultEventArgs>(requestId);

            // A second call while one is pending throws. The slot is freed when the matching
            // result arrives.
            if (Interlocked.CompareExchange(ref _completionSource, tcs, null) != null)
            {
                throw new InvalidOperationException("Only one operation can be active at a time");
            }

            context.StartActivityForResult(intent, requestId);

            EventHandler<ActivityResultEventArgs> handler = null;
            handler = (s, e) =>
            {
                // Results for other request ids are ignored and keep the handler attached.
                if (e.RequestId == requestId)
                {
                    TaskCompletionSource<ActivityResultEventArgs> tcs2 = null;
                    try
                    {
                        // The slot is freed before completion, so a continuation can start the
                        // next request. The handler is removed in every case.
                        tcs2 = Interlocked.Exchange(ref _completionSource, null);
                        tcs2.SetResult(e);
                    }
                    catch (Exception ex)
                    {
                        tcs2?.TrySetException(ex);
                    }
                    finally
                    {
                        context.ActivityResult -= handler;
                    }
                }
            };

            context.ActivityResult += handler;

            return tcs.Task;
        }

        protected static int GetRequestId()
        {
            // Returns the current id and then increments it, wrapping from int.MaxValue back to 0.
            var id = _requestId;
            if (_requestId == int.MaxValue)
                _requestId = 0;
            else
                _requestId++;

            return id;
        }
    }
}
