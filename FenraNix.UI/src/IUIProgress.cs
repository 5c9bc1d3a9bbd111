namespace FenraNix.UI;

/// <summary>
/// Progress reporting handed to background actions.
/// </summary>
public interface IUIProgress
{
    /// <summary>Reports the progress as a fraction, 0 to 1.</summary>
    void Report(double percent);
    void Report(double percent, object state);
    void Report(int step, int count);
    void Report(int step, int count, object state);
    void DataReport(long processedBytes, long totalBytes);
    void DataReport(long processedBytes, long totalBytes, object state);
    void DataReport(int step, int count, long processedBytes, long totalBytes);
    void DataReport(int step, int count, long processedBytes, long totalBytes, object state);
}
