/*
 * Names one built section and the view object shown in it. The name must be non-empty and the view
 * non-null, and only code inside the assembly may replace the view or set the attach accessor.
 */
using System;
using FenraNix.UI.Controls;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.ViewModels;
using FenraNix.Utils;

namespace FenraNix.UI.Design.Views
{
    public class UIViewSection
    {
        // Properties

        public string Name { get; }
        public object View { get; internal set; }

        // Helper

        internal ControlSectionAccessor AttachAccessor { get; set; }

        // Ctor

        public UIViewSection(string name, object view)
        {
            Name = name.NullIfEmpty() ?? throw new ArgumentException("Value cannot be null or empty.", nameof(name));
            View = view ?? throw new ArgumentNullException(nameof(view));
        }
    }
}
