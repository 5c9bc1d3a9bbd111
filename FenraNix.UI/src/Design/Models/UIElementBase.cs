/*
 * Base of view elements that belong to a model and may wrap a property descriptor. It holds shared
 * access, label, layout, icon and command settings. A name is derived from the descriptor unless
 * one is set, and a full name is built from the chain of parent groups.
 */
using System.Collections.Generic;
using FenraNix.UI.Design.Descriptors;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// An element of a model's view: a property or a group of elements.
    /// </summary>
    public abstract class UIElementBase : UIPrimitive
    {
        private string _name;

        // Properties

        public UIModel ParentModel { get; }
        public UIModelPropertyDescriptor Descriptor { get; }
        /// <summary>
        /// Falls back to the descriptor's name until a name is set; setting null restores that
        /// fallback. The result is null when neither exists.
        /// </summary>
        public string Name { get => _name ?? Descriptor?.Name; set => _name = value; }
        /// <summary>
        /// If ParentGroup.FullName is "Contact/Address" and Name is "City", the result is
        /// "Contact/Address/City"; without a group it is just Name.
        /// </summary>
        public string FullName => ParentGroup != null ? ParentGroup.FullName + "/" + Name : Name;
        public UIPropertyGroup ParentGroup { get; internal set; }
        public string SectionName { get; set; }

        public abstract bool HasControl { get; }

        public UIElementAccess ReadAccess { get; set; }
        public UIElementAccess WriteAccess { get; set; }
        public UIElementLabel Label { get; set; }
        public UIElementLayout Layout { get; set; }
        public UIElementIcon Icon { get; set; }
        public IList<UIElementCommandBase> Commands { get; } = new List<UIElementCommandBase>();

        // Ctor

        protected UIElementBase(UIModel parentModel, UIModelPropertyDescriptor descriptor)
        {
            ParentModel = parentModel;
            Descriptor = descriptor;
        }

        // Object

        public override string ToString() => GetType().Name + ": " + FullName;
    }
}
