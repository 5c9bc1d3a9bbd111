/*
 * Selection editor contract fed by an untyped DataSource, with DisplayMember and ValueMember as
 * member-name strings, an IDisplayProvider and an AllowNull switch.
 */
using FenraNix.UI.Components;

namespace FenraNix.UI.Controls.Editors
{
    public interface IComboBoxEditControl : IEditControl, IControl, IControlWithReadOnly
    {
        object DataSource { get; set; }
        string DisplayMember { get; set; }
        string ValueMember { get; set; }
        IDisplayProvider DisplayProvider { get; set; }
        bool AllowNull { get; set; }
    }
}
