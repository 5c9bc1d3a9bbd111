/*
 * Relays shortcuts: calling InvokeShortcutReceived raises ShortcutExecuted with the same string to
 * every subscriber.
 */
using System;
using Vendo.Services;

namespace TalteZa.XamAndroid.Device
{
    public class ShortcutService : IShortcutService
    {
        public void InvokeShortcutReceived(string data)
        {
            ShortcutExecuted?.Invoke(this, data);
        }

        public event EventHandler<string> ShortcutExecuted;
    }
}
