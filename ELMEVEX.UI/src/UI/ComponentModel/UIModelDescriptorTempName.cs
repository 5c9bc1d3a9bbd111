/*
 * Immutable descriptor that pairs a component with its member list; the constructor refuses a null
 * component, a null list or any null item, and keeps the list it was given.
 */
namespace ELMEVEX.UI.ComponentModel
{
    using System.Collections.Generic;
    using FenraNix.UI.ComponentModel;
    using ELMEVEX.Utils;

    public class UIModelDescriptorTempName : IUIModelDescriptor
    {
        public UIModelDescriptorTempName(IMemberDescriptor component, IList<IDataMemberDescriptor> members)
        {
            Guard.ArgumentNotNull(component, nameof(component));
            Guard.ArgumentNotNullWithNotNullItems(members, nameof(members));

            Component = component;
            Members = members;
        }

        public IMemberDescriptor Component { get; }

        public IList<IDataMemberDescriptor> Members { get; }
    }
}
