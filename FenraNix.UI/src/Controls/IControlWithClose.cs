/*
 * Closable control contract: a Close call plus close-button and closed events.
 */
using System;

namespace FenraNix.UI.Controls
{
    public interface IControlWithClose : IControl
    {
        event EventHandler CloseButtonClicked;

        event EventHandler Closed;

        void Close();
    }
}
