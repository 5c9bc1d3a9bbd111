/*
 * Represents a view-model property together with the control settings, description, keyboard Enter
 * behavior and scroll wrapping used to show it; its type comes from the descriptor.
 */
using System;
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Controls;
using FenraNix.UI.Design.Descriptors;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// A property of the view model shown by a control.
    /// </summary>
    public class UIProperty : UIElementBase
    {
        // Properties

        public Type Type => Descriptor.PropertyType;
        public UIControlSettings Control { get; set; }
        /// <summary>
        /// A property without control settings reports no control, and UIPropertyGroup uses this to
        /// decide whether a group holds any control.
        /// </summary>
        public override bool HasControl => Control != null;
        public bool HasLabel => Label != null;
        public UIElementDescription Description { get; set; }
        public UIKeyboardEnterBehavior KeyboardEnterBehavior { get; set; }
        public bool WrapInScroll { get; set; }

        // Ctor

        public UIProperty(UIModel parentModel, UIModelPropertyDescriptor descriptor)
            : base(parentModel, descriptor ?? throw new ArgumentNullException(nameof(descriptor)))
        {
        }
    }
}
