/*
 * Editor contract that uses an IItemLookup, names value and display members as strings, and
 * carries an IDisplayProvider.
 */
using FenraNix.UI.Components;

namespace FenraNix.UI.Controls.Editors
{
    public interface ILookupEditControl : IEditControl, IControl, IControlWithReadOnly
    {
        IItemLookup ItemLookup { get; set; }
        string ValueMember { get; set; }
        string DisplayMember { get; set; }
        IDisplayProvider DisplayProvider { get; set; }
    }
}
