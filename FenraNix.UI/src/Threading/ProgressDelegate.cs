namespace FenraNix.UI.Threading;

/// <summary>Reports progress as a fraction, 0 to 1.</summary>
public delegate void ProgressDelegate(double percent);
