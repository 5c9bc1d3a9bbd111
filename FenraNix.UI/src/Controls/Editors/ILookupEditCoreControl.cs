/*
 * Lookup input contract with Text, ReadOnly and IsLoading plus TextChanged, ClearRequested and
 * SearchRequested events; it derives only from IControl and has no Value.
 */
using System;

namespace FenraNix.UI.Controls.Editors
{
    public interface ILookupEditCoreControl : IControl
    {
        event EventHandler TextChanged;
        event EventHandler ClearRequested;
        event EventHandler SearchRequested;

        string Text { get; set; }
        bool ReadOnly { get; set; }
        bool IsLoading { get; set; }
    }
}
