using FenraNix.UI.ComponentModel;
using FenraNix.UI.Design.Views;

namespace FenraNix.UI.Design
{
    /// <summary>
    /// A control template (UIEditorAttribute) that builds its control itself, registering it with the view builder.
    /// </summary>
    public interface IUITemplateResolver
    {
        UIViewControl CreateControl(UIViewBuilder builder, IPropertyDescriptor property);
    }
}
