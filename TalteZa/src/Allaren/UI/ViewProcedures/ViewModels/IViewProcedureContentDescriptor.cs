/*
 * Adds to custom type description and read-only support a settable owner view model and active
 * member name, a WidokDTO definition and a close callback.
 */
using FenraNix.UI.Components;
using Vendo.API.DTO.Interfejsy;

namespace Allaren.UI.ViewProcedures.ViewModels
{
    public interface IViewProcedureContentDescriptor : ICustomTypeDescriptorProvider, IModelWithReadOnly
    {
        ViewProcedureContentVM Owner { get; set; }
        string ActiveMemberProperty { get; set; }

        bool DisabledCloseQuestion { get; }

        WidokDTO ViewRawDefinition { get; }

        void OnViewClosed();
    }
}
