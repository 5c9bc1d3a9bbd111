namespace FenraNix.UI;

/// <summary>
/// Describes a reason for some element being unavailable.
/// </summary>
public interface IUICommandUnavailableReason
{
    /// <summary>The reason that the command cannot be executed.</summary>
    string Reason { get; }

    /// <summary>The known possible solution, or null if unknown.</summary>
    string Solution { get; }
}
