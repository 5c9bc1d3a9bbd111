/*
 * Wraps task scheduling for the app. Every Run overload calls Prepare and then hands the delegate,
 * and any token, to the matching Task.Run. RunAsAsyncVoid starts work that callers do not await
 * and sends any failure to the UI exception display. TryGetObjectResultAsync reads the result of a
 * task whose result type is not known at compile time.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allaren.Framework;
using Allaren.Framework.Extensions;
using Allaren.UI;

namespace Allaren.Framework
{
    public static class VendoTaskManager
    {
        /// <summary>
        /// awaitAction runs only if backgroundAction completes without throwing. cleanupAction runs
        /// in both cases. Because the method is async void, the caller cannot await it or catch its
        /// exceptions, so errors surface only through ShowExceptionAsync.
        /// </summary>
        public static async void RunAsAsyncVoid(Func<Task> backgroundAction, Action awaitAction = null, Action cleanupAction = null)
        {
            try
            {
                await backgroundAction.Invoke();
                awaitAction?.Invoke();
            }
            catch (Exception ex)
            {
                VendoUIManager.ShowExceptionAsync(null, ex);
            }
            finally
            {
                cleanupAction?.Invoke();
            }
        }


        public static Task Run(Action action)
        {
            Prepare();
            return Task.Run(action);
        }
        public static Task Run(Func<Task> action)
        {
            Prepare();
            return Task.Run(action);
        }
        public static Task<T> Run<T>(Func<T> action)
        {
            Prepare();
            return Task.Run(action);
        }
        public static Task<T> Run<T>(Func<Task<T>> action)
        {
            Prepare();
            return Task.Run(action);
        }
        public static Task Run(Action action, CancellationToken token)
        {
            Prepare();
            return Task.Run(action, token);
        }
        public static Task Run(Func<Task> action, CancellationToken token)
        {
            Prepare();
            return Task.Run(action, token);
        }
        public static Task<T> Run<T>(Func<T> action, CancellationToken token)
        {
            Prepare();
            return Task.Run(action, token);
        }
        public static Task<T> Run<T>(Func<Task<T>> action, CancellationToken token)
        {
            Prepare();
            return Task.Run(action, token);
        }


        public static async Task<object> TryGetObjectResultAsync(this Task task)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));

            // Only an actual Task<object> takes this path. A Task<string> is not a Task<object>,
            // because class generics are not covariant, so it goes through reflection below.
            if (task is Task<object> objTask)
                return await objTask.ConfigureAwait(false);

            // A non-generic Task has no Result, so null is returned.
            if (!task.GetType().IsGenericType)
                return null;

            // The await comes first so that reading Result by reflection does not block. For
            // example, a Task<int> that yields 5 returns a boxed 5.
            await task.ConfigureAwait(false);
            return task.GetType().GetProperty(nameof(Task<object>.Result)).GetValue(task);
        }

        private static void Prepare()
        {
        }
    }
}
