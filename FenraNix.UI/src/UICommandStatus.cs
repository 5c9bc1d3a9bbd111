/*
 * Supplies command status objects that combine availability and visibility with an optional prompt
 * message, or with an unavailability reason and help text. Each of the four plain combinations is
 * a shared instance returned by the Create methods. Prompt and reason statuses are new objects on
 * every call, and their text is first checked with Guard. Each private status class answers the
 * same five properties, fixed except for the texts passed in, and older names forward to the
 * current members.
 */
using FenraNix.Utils;

namespace FenraNix.UI;

public static class UICommandStatus
{
    /// <summary>
    /// Shared, stateless instances: Create and CreateAbsolute return these rather than new objects.
    /// </summary>
    public static readonly IUICommandStatus Available = new CommandAvailableStatus();
    public static readonly IUICommandStatus AvailableHidden = new CommandAvailableHiddenStatus();
    public static readonly IUICommandStatus Unavailable = new CommandUnavailableStatus();
    public static readonly IUICommandStatus UnavailableHidden = new CommandUnavailableHiddenStatus();

    // The older names
    public static IUICommandStatus AvailableStatus => Available;
    public static IUICommandStatus UnavailableStatus => Unavailable;
    public static IUICommandStatus AvailableHiddenStatus => AvailableHidden;
    public static IUICommandStatus UnavailableHiddenStatus => UnavailableHidden;
    /// <summary>
    /// Each forwarding member returns exactly what its newer counterpart returns.
    /// </summary>
    public static IUICommandStatus CreateStatus(bool available) => Create(available);
    public static IUICommandStatus CreateAbsoluteStatus(bool availableAndVisible) => CreateAbsolute(availableAndVisible);

    /// <summary>
    /// Returns only visible statuses; the two-flag overload is needed to hide a command.
    /// </summary>
    public static IUICommandStatus Create(bool available)
    {
        return available ? Available : Unavailable;
    }
    /// <summary>
    /// Example: (true, false) gives AvailableHidden, and (false, true) gives Unavailable.
    /// </summary>
    public static IUICommandStatus Create(bool available, bool visible)
    {
        return available
            ? visible ? Available : AvailableHidden
            : visible ? Unavailable : UnavailableHidden;
    }
    /// <summary>
    /// One flag drives both properties, so false means unavailable and hidden, and the two mixed
    /// states are never returned.
    /// </summary>
    public static IUICommandStatus CreateAbsolute(bool availableAndVisible)
    {
        return availableAndVisible ? Available : UnavailableHidden;
    }

    /// <summary>
    /// A prompt status is available and visible, and the message is checked by
    /// Guard.ArgumentNotNullOrEmpty first.
    /// </summary>
    public static IUICommandStatus CreatePrompt(string executePromptMessage)
    {
        Guard.ArgumentNotNullOrEmpty(executePromptMessage, nameof(executePromptMessage));
        return new CommandPromptStatus(executePromptMessage);
    }

    public static IUICommandStatus CreateUnavailable(string reason)
    {
        Guard.ArgumentNotNullOrEmpty(reason, nameof(reason));
        return new CommandUnavailableStatusWithReason(reason);
    }
    /// <summary>
    /// The solution may be null and becomes UnavailableHelp, while the reason is checked by Guard.
    /// </summary>
    public static IUICommandStatus CreateUnavailable(string reason, string? solution)
    {
        Guard.ArgumentNotNullOrEmpty(reason, nameof(reason));
        return new CommandUnavailableStatusWithReason(reason, solution);
    }
    /// <summary>
    /// Like CreateUnavailable, but the resulting status is also not visible.
    /// </summary>
    public static IUICommandStatus CreateUnavailableHidden(string reason)
    {
        Guard.ArgumentNotNullOrEmpty(reason, nameof(reason));
        return new CommandUnavailableHiddenStatusWithReason(reason);
    }
    public static IUICommandStatus CreateUnavailableHidden(string reason, string? solution)
    {
        Guard.ArgumentNotNullOrEmpty(reason, nameof(reason));
        return new CommandUnavailableHiddenStatusWithReason(reason, solution);
    }

    /// <summary>
    /// A null status counts as visible and available, so commands without a status pass this check.
    /// </summary>
    internal static bool IsVisibleAndAvailable(this IUICommandStatus? status)
    {
        return status is null || (status.Available && status.Visible);
    }

    #region State

    private class CommandAvailableStatus : IUICommandStatus
    {
        public bool Available => true;
        public bool Visible => true;
        public string? ExecutePromptMessage => null;
        public string? UnavailableReason => null;
        public string? UnavailableHelp => null;
    }
    private class CommandAvailableHiddenStatus : IUICommandStatus
    {
        public bool Available => true;
        public bool Visible => false;
        public string? ExecutePromptMessage => null;
        public string? UnavailableReason => null;
        public string? UnavailableHelp => null;
    }
    /// <summary>
    /// The only available status that carries text; ExecutePromptMessage is non-null here.
    /// </summary>
    private class CommandPromptStatus : IUICommandStatus
    {
        public bool Available => true;
        public bool Visible => true;
        public string ExecutePromptMessage { get; }
        public string? UnavailableReason => null;
        public string? UnavailableHelp => null;

        public CommandPromptStatus(string executePromptMessage)
        {
            ExecutePromptMessage = executePromptMessage;
        }
    }
    private class CommandUnavailableStatus : IUICommandStatus
    {
        public bool Available => false;
        public bool Visible => true;
        public string? ExecutePromptMessage => null;
        public string? UnavailableReason => null;
        public string? UnavailableHelp => null;
    }
    private class CommandUnavailableHiddenStatus : IUICommandStatus
    {
        public bool Available => false;
        public bool Visible => false;
        public string? ExecutePromptMessage => null;
        public string? UnavailableReason => null;
        public string? UnavailableHelp => null;
    }
    /// <summary>
    /// Visible but unavailable, and carries the reason with optional help text.
    /// </summary>
    private class CommandUnavailableStatusWithReason : IUICommandStatus
    {
        public bool Available => false;
        public bool Visible => true;
        public string? ExecutePromptMessage => null;
        public string UnavailableReason { get; }
        public string? UnavailableHelp { get; }

        public CommandUnavailableStatusWithReason(string reason, string? solution = null)
        {
            UnavailableReason = reason;
            UnavailableHelp = solution;
        }
    }
    private class CommandUnavailableHiddenStatusWithReason : IUICommandStatus
    {
        public bool Available => false;
        public bool Visible => false;
        public string? ExecutePromptMessage => null;
        public string UnavailableReason { get; }
        public string? UnavailableHelp { get; }

        public CommandUnavailableHiddenStatusWithReason(string reason, string? solution = null)
        {
            UnavailableReason = reason;
            UnavailableHelp = solution;
        }
    }

    #endregion
}
