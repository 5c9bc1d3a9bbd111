/*
 * Progress args for an iteration with byte progress inside the current item. The percentage is
 * (currentStep / totalSteps + processed / total / totalSteps) * 100, truncated. For example, step
 * 2 of 4 with 300 of 600 bytes gives (0.5 + 0.125) * 100, which is 62. Zero totalSteps gives 0,
 * and a zero byte total counts only the completed steps.
 */
using System.ComponentModel;

namespace FenraNix.UI.Threading;

public class IterateDataProgressChangedEventArgs : ProgressChangedEventArgs
{
    public int CurrentStep { get; }
    public int TotalSteps { get; }
    public long CurrentStepTotalBytes { get; set; }
    public long CurrentStepProcessedBytes { get; set; }

    public IterateDataProgressChangedEventArgs(object? userState, int totalSteps, int currentStep, long currentStepTotalBytes, long currentStepProcessedBytes)
        : base(totalSteps == 0 ? 0 : (int)(((double)currentStep / totalSteps + (currentStepTotalBytes == 0 ? 0 : (double)currentStepProcessedBytes / currentStepTotalBytes / totalSteps)) * 100), userState)
    {
        TotalSteps = totalSteps;
        CurrentStep = currentStep;
        CurrentStepTotalBytes = currentStepTotalBytes;
        CurrentStepProcessedBytes = currentStepProcessedBytes;
    }
}
