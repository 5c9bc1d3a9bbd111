/*
 * Command result asking to show a window for a required model, with optional window options.
 */
using System;

namespace FenraNix.UI;

public class UINavigation : IUICommandResult
{
    public object Model { get; }
    public UIWindowOptions? Options { get; }
    internal bool ContinueWithoutClosing { get; }
    /// <summary>
    /// Maps the window's result to an optional follow-up command result.
    /// </summary>
    internal Func<UIWindowResult, IUICommandResult?>? OnClosed { get; set; }

    public UINavigation(object model, UIWindowOptions? options, bool continueWithoutClosing = false)
    {
        Model = model ?? throw new ArgumentNullException(nameof(model));
        Options = options;
        ContinueWithoutClosing = continueWithoutClosing;
    }
    /// <summary>
    /// Copies the model, options and ContinueWithoutClosing from an existing navigation and
    /// attaches a close callback, leaving the source object unchanged.
    /// </summary>
    internal UINavigation(UINavigation navigation, Func<UIWindowResult, IUICommandResult?> onClosed)
    {
        Model = navigation.Model;
        Options = navigation.Options;
        ContinueWithoutClosing = navigation.ContinueWithoutClosing;
        OnClosed = onClosed;
    }
}
