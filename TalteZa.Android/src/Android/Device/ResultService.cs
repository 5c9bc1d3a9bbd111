/*
 * Starts a request whose answer comes back later as an event on an activity, and turns that answer
 * into a task. The caller says how to start, subscribe and unsubscribe. A one-shot handler waits
 * for the event that carries the same request id, detaches itself and passes the args to onResult,
 * which completes the task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TalteZa.Android.Activities;

namespace TalteZa.Android.Device
{
    /// <summary>
    /// Starts something that answers later through an activity (an activity for a result, a permission request) and
    /// completes a task with the answer that carries the same request id.
    /// </summary>
    public static class ResultService
    {
        public static Task<TResult> StartActivityBase<TActivity, TArgs, TResult>(TActivity context,
            Action<TActivity, int> start,
            Action<TActivity, EventHandler<TArgs>> subscribe,
            Action<TActivity, EventHandler<TArgs>> unsubscribe,
            Action<TaskCompletionSource<TResult>, TArgs, object> onResult,
            Func<int> getRequestId,
            Func<TaskCompletionSource<TResult>> getCompletionSource,
            object additionalData)
            where TArgs : ResultEventArgs
        {
            int requestId = getRequestId();

            // The request id becomes the task's AsyncState.
            var tcs = new TaskCompletionSource<TResult>(requestId);

            var current = getCompletionSource();
            if (Interlocked.CompareExchange(ref current, tcs, null) != null)
            {
                throw new InvalidOperationException("Only one operation can be active at a time");
            }

            EventHandler<TArgs> handler = null;
            handler = (s, e) =>
            {
                // Answers to other requests come through the same event, so only the matching id
                // goes on.
                if (e.RequestId != requestId)
                    return;

                // Detaching before onResult means a later event with the same id never reaches
                // this handler.
                unsubscribe(context, handler);
                try
                {
                    onResult(tcs, e, additionalData);
                }
                catch (Exception ex)
                {
                    // An exception from onResult fails the task instead of escaping into the code
                    // that raised the event.
                    tcs.TrySetException(ex);
                }
            };

            // Subscribing before start means an answer raised during start is not missed.
            subscribe(context, handler);
            start(context, requestId);

            return tcs.Task;
        }
    }
}
