using System;

namespace Vendo.Services
{
    /// <summary>
    /// Home-screen shortcuts of the app: raises <see cref="ShortcutExecuted"/> with the shortcut's data when one is opened.
    /// </summary>
    public interface IShortcutService
    {
        event EventHandler<string> ShortcutExecuted;

        void InvokeShortcutReceived(string data);
    }
}
