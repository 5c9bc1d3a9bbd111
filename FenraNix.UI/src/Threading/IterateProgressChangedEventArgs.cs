/*
 * Progress args for an iteration. The percentage is currentStep * 100 / totalSteps in integer
 * math, so 3 of 8 gives 37. It is 0 when the step is not positive or the total is zero.
 */
using System.ComponentModel;

namespace FenraNix.UI.Threading;

public class IterateProgressChangedEventArgs : ProgressChangedEventArgs
{
    public int CurrentStep { get; }
    public int TotalSteps { get; }

    public IterateProgressChangedEventArgs(object? userState, int totalSteps, int currentStep) : base(currentStep > 0 && totalSteps != 0 ? currentStep * 100 / totalSteps : 0, userState)
    {
        TotalSteps = totalSteps;
        CurrentStep = currentStep;
    }
}
