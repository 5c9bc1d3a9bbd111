/*
 * Stores a view extension type and creates an instance of it on request.
 */
using System;
using FenraNix.UI.Design;

namespace FenraNix.UI.Annotations
{
    public class UIExtensionAttribute : UIAttribute
    {
        public Type ViewExtensionType { get; }

        public UIExtensionAttribute(Type viewExtensionType) => ViewExtensionType = viewExtensionType;

        /// <summary>
        /// Creates a new instance per call. The "as" cast yields null instead of throwing when the
        /// type is not an IUIViewExtension.
        /// </summary>
        public virtual IUIViewExtension GetViewExtension() => ViewExtensionType != null ? Activator.CreateInstance(ViewExtensionType) as IUIViewExtension : null;
    }
}
