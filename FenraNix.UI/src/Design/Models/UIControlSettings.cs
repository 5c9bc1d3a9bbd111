using System;
using System.Collections.Generic;
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// Settings of the control that shows a property; resolved from the property's data type attribute (ControlSettingsResolver).
    /// </summary>
    public abstract class UIControlSettings
    {
        // Common settings

        public IPropertyDescriptor ControlInstanceMember { get; set; }
        public IList<UIControlCustomSetting> CustomSettings { get; } = new List<UIControlCustomSetting>();
        public IList<UIControlBinding> CustomBindings { get; } = new List<UIControlBinding>();
        public IList<UIControlCommandBinding> CustomCommandsBindings { get; } = new List<UIControlCommandBinding>();
        public IList<UIElementExtension> Extensions { get; } = new List<UIElementExtension>();
        public UIControlLayoutState LayoutState { get; set; }

        // Kind of control

        /// <summary>
        /// The control edits the value.
        /// </summary>
        protected internal virtual bool IsEdit() => false;
        /// <summary>
        /// The control shows one value as a whole.
        /// </summary>
        protected internal virtual bool IsAtomic() => false;
        /// <summary>
        /// The control fills the view (lists, trees, workspaces).
        /// </summary>
        protected internal virtual bool IsFullViewControl() => false;
        /// <summary>
        /// A single control of this kind needs no layout around it.
        /// </summary>
        protected internal virtual bool CanUseWithoutLayout() => false;
        /// <summary>
        /// The control gets a label by default: editors do.
        /// </summary>
        protected internal virtual bool HasLabel() => IsEdit();
        /// <summary>
        /// Formats the value as text for a read-only view; null formats with ToString.
        /// </summary>
        protected internal virtual Func<object, object, string> CreateCustomFormatter() => null;

        // Object

        public override string ToString() => GetType().Name;
    }
}
