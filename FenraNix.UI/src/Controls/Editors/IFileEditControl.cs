/*
 * File editor contract with a UIFileSource Value, a Filter string and an int MaximumFileLength.
 */
namespace FenraNix.UI.Controls.Editors
{
    public interface IFileEditControl : IEditControl, IControl, IControlWithReadOnly
    {
        new UIFileSource Value { get; set; }
        string Filter { get; set; }
        int MaximumFileLength { get; set; }
    }
}
