using System.Reflection;
using System.Threading.Tasks;

namespace ELMEVEX.Utils
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Waits for the task and gives its result as object (null for a task without result).
        /// </summary>
        public static async Task<object> TryGetObjectResultAsync(this Task task)
        {
            if (task == null)
                return null;
            await task.ConfigureAwait(false);
            return TryGetObjectResultUnsafe(task);
        }

        /// <summary>
        /// The result of a completed Task&lt;T&gt; as object; null for a task without result.
        /// Reading it from a running task blocks until it ends.
        /// </summary>
        public static object TryGetObjectResultUnsafe(this Task task)
        {
            if (task == null)
                return null;
            var type = task.GetType();
            while (type != null && !(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>)))
                type = type.BaseType;
            if (type == null)
            {
                task.GetAwaiter().GetResult();
                return null;
            }
            var result = type.GetProperty("Result", BindingFlags.Public | BindingFlags.Instance).GetValue(task);
            // Tasks of async methods without result are Task<VoidTaskResult> inside the runtime.
            return result != null && result.GetType().FullName == "System.Threading.Tasks.VoidTaskResult" ? null : result;
        }
    }
}
