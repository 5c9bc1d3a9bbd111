/*
 * Control with an untyped Value and a get-only ObjectBrowserItem list.
 */
using System.Collections.Generic;

namespace FenraNix.UI.Controls.Views
{
    public interface IObjectBrowserControl : IControl
    {
        object Value { get; set; }

        IList<ObjectBrowserItem> Items { get; }
    }
}
