/*
 * Editor contract whose Value is narrowed to UIColor through a new property that hides the object
 * Value.
 */
namespace FenraNix.UI.Controls.Editors
{
    public interface IColorEditControl : IEditControl, IControl, IControlWithReadOnly
    {
        new UIColor Value { get; set; }
    }
}
