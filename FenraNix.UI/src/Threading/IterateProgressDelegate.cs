namespace FenraNix.UI.Threading;

/// <summary>Reports progress in steps.</summary>
public delegate void IterateProgressDelegate(object userState, int totalSteps, int currentStep);
