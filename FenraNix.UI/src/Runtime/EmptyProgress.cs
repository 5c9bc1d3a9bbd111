/*
 * A progress sink that ignores every Report and DataReport call. It can be passed wherever an
 * IUIProgress is required but nothing should be reported.
 */
using FenraNix.UI.Components;

namespace FenraNix.UI.Runtime
{
    internal sealed class EmptyProgress : IUIProgress
    {
        public static readonly IUIProgress Instance = new EmptyProgress();

        /// <summary>
        /// The private constructor makes Instance the only object of this type. Having no state, it
        /// can be shared across callers.
        /// </summary>
        private EmptyProgress() { }

        public void Report(double value) { }
        public void Report(double percent, object state) { }
        public void Report(int step, int count) { }
        public void Report(int step, int count, object state) { }
        public void DataReport(long processedBytes, long totalBytes) { }
        public void DataReport(long processedBytes, long totalBytes, object state) { }
        public void DataReport(int step, int count, long processedBytes, long totalBytes) { }
        public void DataReport(int step, int count, long processedBytes, long totalBytes, object state) { }
    }
}
