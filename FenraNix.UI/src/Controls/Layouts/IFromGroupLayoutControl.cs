/*
 * Visual control that pairs an ILabelControl Label, untyped Content and an ITextControl
 * Description.
 */
using FenraNix.UI.Controls.Common;

namespace FenraNix.UI.Controls.Layouts
{
    public interface IFromGroupLayoutControl : IVisualControl
    {
        ILabelControl Label { get; set; }
        object Content { get; set; }
        ITextControl Description { get; set; }
    }
}
