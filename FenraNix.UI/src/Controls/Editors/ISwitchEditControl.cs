/*
 * Editor contract whose Value is a non-nullable bool, so it has no null state, unlike the bool? of
 * ICheckEditControl.
 */
namespace FenraNix.UI.Controls.Editors
{
    public interface ISwitchEditControl : IEditControl, IControl, IControlWithReadOnly
    {
        new bool Value { get; set; }
        string Text { get; set; }
    }
}
