/*
 * Backstage item that adds a Click event.
 */
using System;

namespace FenraNix.UI.Controls.Ribbons
{
    public interface IBackstageViewButtonItem : IBackstageViewItem
    {
        event EventHandler Click;
    }
}
