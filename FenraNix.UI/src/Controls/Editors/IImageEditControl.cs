/*
 * Editor contract adding an int RequiredSize; unlike its siblings it keeps the untyped object
 * Value.
 */
namespace FenraNix.UI.Controls.Editors
{
    public interface IImageEditControl : IEditControl, IControl, IControlWithReadOnly
    {
        int RequiredSize { get; set; }
    }
}
