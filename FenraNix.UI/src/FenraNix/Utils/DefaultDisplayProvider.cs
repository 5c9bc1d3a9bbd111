/*
 * Supplies display text for objects: null gives null, enum values use their display descriptor's
 * name, and anything else uses ToString, while short names and descriptions are always null.
 */
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components;

namespace FenraNix.Utils
{
    internal class DefaultDisplayProvider : IDisplayProvider
    {
        public string GetName(object obj)
        {
            if (obj == null)
                return null;
            if (obj.GetType().IsEnum)
                return UIMemberDisplayDescriptorProvider.GetDescriptorForEnumValue(obj).DisplayName;
            return obj.ToString();
        }
        public string GetShortName(object obj)
        {
            return null;
        }
        public string GetDescription(object obj)
        {
            return null;
        }
    }
}
