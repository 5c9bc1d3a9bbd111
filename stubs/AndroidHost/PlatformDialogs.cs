// Plays Android's part (the platform's dialogs): Xamarin.Forms sends DisplayAlert, DisplayActionSheet and
// DisplayPromptAsync to the platform as messages; the Android platform shows them as dialogs above the page and answers
// with the button the user chose. Here they are kept in order and shown as text; back cancels the top one.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AndroidHost;

internal sealed class PlatformDialogs
{
    private readonly List<object> _open = new();
    // What the user typed into a prompt so far.
    private readonly Dictionary<PromptArguments, string> _typed = new();

    public void Subscribe()
    {
        // The sending page is not checked, so every page's alert opens here; the Android platform
        // shows only those sent by pages of its own activity.
        MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (_, args) => Open(args));
        MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (_, args) => Open(args));
        MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (_, args) => Open(args));
    }

    public bool IsOpen
    {
        get { lock (_open) return _open.Count > 0; }
    }

    // Writes the top dialog and its buttons; returns false when no dialog is open.
    public bool Show(Screen screen)
    {
        object dialog;
        lock (_open)
            dialog = _open.LastOrDefault();
        switch (dialog)
        {
            case AlertArguments alert:
                Caption(screen, alert.Title, alert.Message);
                var alertButtons = new List<ScreenItem>();
                if (alert.Accept != null)
                    alertButtons.Add(new ScreenItem("button", alert.Accept) { Tap = () => Close(alert, () => alert.SetResult(true)) });
                if (alert.Cancel != null)
                    alertButtons.Add(new ScreenItem("button", alert.Cancel) { Tap = () => Close(alert, () => alert.SetResult(false)) });
                screen.AddRow(1, "buttons", alertButtons);
                return true;
            case ActionSheetArguments sheet:
                Caption(screen, sheet.Title, null);
                foreach (var button in sheet.Buttons ?? Enumerable.Empty<string>())
                    screen.Add(1, new ScreenItem("choice", button) { Tap = () => Close(sheet, () => sheet.SetResult(button)) });
                if (sheet.Destruction != null)
                    screen.Add(1, new ScreenItem("choice", sheet.Destruction) { Tap = () => Close(sheet, () => sheet.SetResult(sheet.Destruction)) });
                if (sheet.Cancel != null)
                    screen.Add(1, new ScreenItem("button", sheet.Cancel) { Tap = () => Close(sheet, () => sheet.SetResult(sheet.Cancel)) });
                return true;
            case PromptArguments prompt:
                Caption(screen, prompt.Title, prompt.Message);
                var typed = _typed.TryGetValue(prompt, out var value) ? value : prompt.InitialValue;
                // The text is taken whole: the prompt's MaxLength and Keyboard are not applied,
                // whereas the Android platform limits the field's length and sets its keyboard.
                screen.Add(1, new ScreenItem("field", $"\"{prompt.Placeholder}\" {typed}")
                {
                    Type = text => _typed[prompt] = text,
                });
                screen.AddRow(1, "buttons", new[]
                {
                    new ScreenItem("button", prompt.Accept) { Tap = () => Close(prompt, () => prompt.SetResult(typed)) },
                    new ScreenItem("button", prompt.Cancel) { Tap = () => Close(prompt, () => prompt.SetResult(null)) },
                });
                return true;
            default:
                return false;
        }
    }

    // The back key on a dialog: it closes as cancelled.
    public bool Cancel()
    {
        object dialog;
        lock (_open)
            dialog = _open.LastOrDefault();
        switch (dialog)
        {
            case AlertArguments alert:
                Close(alert, () => alert.SetResult(false));
                return true;
            case ActionSheetArguments sheet:
                Close(sheet, () => sheet.SetResult(sheet.Cancel));
                return true;
            case PromptArguments prompt:
                Close(prompt, () => prompt.SetResult(null));
                return true;
            default:
                return false;
        }
    }

    private void Open(object dialog)
    {
        lock (_open)
            _open.Add(dialog);
    }

    private void Close(object dialog, Action answer)
    {
        lock (_open)
            _open.Remove(dialog);
        if (dialog is PromptArguments prompt)
            _typed.Remove(prompt);
        answer();
    }

    private static void Caption(Screen screen, string title, string message)
    {
        screen.Line(0, $"-- dialog: {title} --");
        if (!string.IsNullOrEmpty(message))
            screen.Line(1, message);
    }
}
