/*
 * Carries the model resolver together with the property currently being resolved.
 */
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design
{
    public class ControlSettingsResolverContext
    {
        public UIModelResolver ModelResolver { get; }
        /// <summary>
        /// Property starts null and is set only from inside this assembly, so reading Descriptor
        /// before then throws NullReferenceException.
        /// </summary>
        public UIModelPropertyDescriptor Descriptor => this.Property.Descriptor;
        public UIProperty Property { get; internal set; } = null;

        public ControlSettingsResolverContext(UIModelResolver modelResolver)
        {
            this.ModelResolver = modelResolver;
        }
    }
}
