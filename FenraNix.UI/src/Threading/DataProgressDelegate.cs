namespace FenraNix.UI.Threading;

/// <summary>Reports progress in bytes.</summary>
public delegate void DataProgressDelegate(long totalBytes, long processedBytes);
