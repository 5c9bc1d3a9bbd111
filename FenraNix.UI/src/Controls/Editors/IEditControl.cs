/*
 * Base editor contract with an untyped object Value and a ValueChanged event; typed editors hide
 * Value with new.
 */
using System;

namespace FenraNix.UI.Controls.Editors
{
    public interface IEditControl : IControl, IControlWithReadOnly
    {
        event EventHandler ValueChanged;

        object Value { get; set; }
    }
}
