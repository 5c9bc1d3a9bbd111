/*
 * Progress args for byte counts. The percentage is processed * 100 / total in integer math, so 512
 * of 2048 gives 25. A zero total or a non-positive processed count gives 0.
 */
using System.ComponentModel;

namespace FenraNix.UI.Threading;

public class DataProgressChangedEventArgs : ProgressChangedEventArgs
{
    public long TotalBytes { get; set; }
    public long ProcessedBytes { get; set; }

    public DataProgressChangedEventArgs(long totalBytes, long processedBytes) : base(processedBytes > 0 && totalBytes != 0 ? (int)(processedBytes * 100 / totalBytes) : 0, null)
    {
        TotalBytes = totalBytes;
        ProcessedBytes = processedBytes;
    }
}
