using System;

namespace FenraNix.UI;

/// <summary>
/// A message to show to the user.
/// </summary>
public class UIMessage : IUICommandResult
{
    public UIMessageType Type { get; }
    public string Message { get; }
    public string? Title { get; }

    /// <summary>Shown only by the message handler of the given context (a window); not by the default handler.</summary>
    public bool DisplayOnlyOnSpecifiedContext { get; set; }

    public UIMessage(UIMessageType type, string message)
    {
        Type = type;
        Message = message;
    }
    public UIMessage(UIMessageType type, string message, string? title) : this(type, message)
    {
        Title = title;
    }

    public static UIMessage CreateFromException(Exception exception)
    {
        if (exception == null)
            throw new ArgumentNullException(nameof(exception));

        return new UIMessage(UIMessageType.Error, exception.Message);
    }

    public override string ToString() => $"{Type}: {Message}";
}
