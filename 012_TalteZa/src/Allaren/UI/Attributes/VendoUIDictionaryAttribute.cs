using System;
using Allaren.Data;

namespace Allaren.UI.Attributes
{
    /// <summary>
    /// A lookup editor over one of the app's dictionaries (<see cref="VendoDictionaryType"/>), single or multiple
    /// (AllarenUIDictionary is the same attribute).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class VendoUIDictionaryAttribute : UIVendoDictionaryAttribute
    {
        public VendoUIDictionaryAttribute(VendoDictionaryType vendoType, bool canClear = false) : base(vendoType, canClear)
        {
        }
    }
}
