namespace FenraNix.UI.Threading;

/// <summary>Reports progress in steps and in bytes of the current step.</summary>
public delegate void IterateDataProgressDelegate(object userState, int totalSteps, int currentStep, long currentStepTotalBytes, long currentStepProcessedBytes);
