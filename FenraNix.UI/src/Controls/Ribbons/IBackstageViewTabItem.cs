/*
 * Backstage tab with an untyped Controls list and a ContentLoaded event.
 */
using System;
using System.Collections.Generic;

namespace FenraNix.UI.Controls.Ribbons
{
    public interface IBackstageViewTabItem : IBackstageViewItem
    {
        event EventHandler ContentLoaded;

        IList<object> Controls { get; }
    }
}
