/*
 * IDockElement extension hidden from editor member lists, adding load and close state, a Loaded
 * event, and close and floating permissions.
 */
using System;
using System.ComponentModel;

namespace FenraNix.UI.Controls.Panels
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDockElementLegacy : IDockElement
    {
        event EventHandler Loaded;

        bool IsLoaded { get; }
        bool IsClosed { get; }

        bool AllowClose { get; set; }
        bool AllowFloating { get; set; }
    }
}
