using System;

namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// Marks a property of a view model whose value is saved with the view's layout settings (under <see cref="StateKey"/>,
    /// by default the property's name) and restored with them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class VendoPersistStateAttribute : Attribute
    {
        public VendoPersistStateAttribute(string stateKey = null)
        {
            StateKey = stateKey;
        }

        public string StateKey { get; }
    }
}
