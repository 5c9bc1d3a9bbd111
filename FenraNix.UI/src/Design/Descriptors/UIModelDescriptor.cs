using System.Collections.Generic;
using System.Linq;
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Design.Descriptors
{
    /// <summary>
    /// Describes a view model (or a controller) with its properties wrapped for the model resolver.
    /// </summary>
    public class UIModelDescriptor : UIControllerDescriptor
    {
        private IList<UIModelPropertyDescriptor> _properties;

        public override IList<UIModelPropertyDescriptor> Properties => _properties ??= Model.Properties
            .Select(x => new UIModelPropertyDescriptor(this, x, UIMemberDisplayDescriptorProvider.GetDescriptor(x)))
            .ToList()
            .AsReadOnly();

        public UIModelDescriptor(ITypeDescriptor model)
            : base(model)
        {
        }
    }
}
