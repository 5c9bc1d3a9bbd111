namespace FenraNix.UI;

/// <summary>
/// Whether a command can be executed and shown, with the prompt before it runs or the reason it can not.
/// </summary>
public interface IUICommandStatus
{
    bool Available { get; }
    bool Visible { get; }

    /// <summary>A question to confirm before the command runs, or null.</summary>
    string? ExecutePromptMessage { get; }

    /// <summary>Why the command is unavailable, or null.</summary>
    string? UnavailableReason { get; }

    /// <summary>How to make the command available, or null.</summary>
    string? UnavailableHelp { get; }
}
