/*
 * Records one control, the kind of data access it takes part in and the variant value it applies
 * to. Only the control can change later, and only from inside the assembly.
 */
using System;

namespace FenraNix.UI.Design.Views
{
    public class UIViewDataAccessItem
    {
        // Properties

        public UIViewDataAccessItemType Type { get; }
        public object Control { get; internal set; }
        public object VariantValue { get; }

        // Ctor

        public UIViewDataAccessItem(object control, UIViewDataAccessItemType type, object variantValue)
        {
            Type = type;
            Control = control;
            VariantValue = variantValue;
        }
    }
}
