/*
 * Gathers everything resolved for one view model: caption and icon, read and write access with the
 * members that drive read-only state, state container, focus and instance, the window layout and
 * type, and the lists of view elements, menu elements, controllers, feature controllers, custom
 * settings and experimental flags. The collections are created with the model and are get-only, so
 * callers fill them rather than replace them. Style and Class come from UIPrimitive.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// The model of a view, resolved from the attributes of a view model and its controllers (UIModelResolver).
    /// </summary>
    public class UIModel : UIPrimitive
    {
        // Display

        public UIElementIcon Icon { get; set; }
        /// <summary>
        /// ToString reads this value and prints "Model: null" when it is unset.
        /// </summary>
        public UIElementDisplay Caption { get; set; }

        // Logic

        public UIElementAccess ReadAccess { get; set; }
        public UIElementAccess WriteAccess { get; set; }
        public IPropertyDescriptor ReadOnlyMember { get; set; }
        public IPropertyDescriptor StateContainerMember { get; set; }
        public bool PropagateStateContainer { get; set; }
        public IPropertyDescriptor FocusedMember { get; set; }
        public IPropertyDescriptor InstanceMember { get; set; }
        public string StartupActiveMemberName { get; set; }

        // Window

        public UIModelLayout Layout { get; } = new UIModelLayout();
        /// <summary>
        /// Window type declared by UIWindowAttribute; null when none is declared.
        /// </summary>
        public UIWindowType? WindowType { get; set; }

        // Elements

        public IList<UIElementBase> ViewElements { get; } = new List<UIElementBase>();
        public IList<UIElementCommandBase> MenuElements { get; } = new List<UIElementCommandBase>();
        public IList<UIModelController> Controllers { get; } = new List<UIModelController>();
        public List<Type> DefaultFeatureControllerTypes { get; } = new List<Type>();
        public IList<IPropertyDescriptor> FeatureControllerMembers { get; } = new List<IPropertyDescriptor>();
        public IList<UIControlCustomSetting> CustomViewSettings { get; } = new List<UIControlCustomSetting>();
        /// <summary>
        /// Backed by a HashSet, so adding the same flag twice keeps one entry.
        /// </summary>
        public ICollection<string> ExperimentalFlags { get; } = new HashSet<string>();

        // Object

        public override string ToString() => "Model: " + (Caption != null ? Caption.ToString() : "null");
    }
}
