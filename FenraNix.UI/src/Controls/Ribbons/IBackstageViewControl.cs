/*
 * Backstage view whose items share the IBackstageViewItemBase type and are made by factories for
 * tabs, buttons and separators, with a Tag and a Disposed event.
 */
using System;
using System.Collections.Generic;

namespace FenraNix.UI.Controls.Ribbons
{
    public interface IBackstageViewControl
    {
        event EventHandler Disposed;

        IList<IBackstageViewItemBase> Items { get; }

        object Tag { get; set; }

        IBackstageViewTabItem CreateTabItem();
        IBackstageViewButtonItem CreateButtonItem();
        IBackstageViewItemSeparator CreateSeparator();
    }
}
