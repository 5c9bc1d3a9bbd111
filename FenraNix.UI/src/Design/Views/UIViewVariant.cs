/*
 * Groups the controls whose read and write availability depends on one variant member, in two
 * separate lists that start empty. The member is stored without a null check.
 */
using FenraNix.UI.ComponentModel;
using System.Collections;
using System.Collections.Generic;

namespace FenraNix.UI.Design.Views
{
    public class UIViewVariant
    {
        // Properties

        public IPropertyDescriptor VariantMember { get; }
        public IList<UIViewControl> CanReadControls { get; } = new List<UIViewControl>();
        public IList<UIViewControl> CanWriteControls { get; } = new List<UIViewControl>();

        // Ctor

        public UIViewVariant(IPropertyDescriptor variantMember)
        {
            VariantMember = variantMember;
        }
    }
}
