/*
 * Describes a control bound to one property descriptor, with its control settings, keyboard-enter
 * behaviour, menu, icon, label, description and placeholder. It also keeps a bag of named metadata
 * values that is created on first use. Visitors reach it through Accept, and ToString builds a
 * short kind name from the runtime type of the settings object.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components;
using FenraNix.UI.Controls;
using FenraNix.UI.Design.Models;
using FenraNix.UI.Design.Views;
using FenraNix.Utils;

namespace FenraNix.UI.Design.ViewModels
{
    public class UIDataControlModel : UIViewModel
    {
        // Properties

        public IPropertyDescriptor Property { get; set; }
        /// <summary>Older name of <see cref="Property"/>.</summary>
        public IPropertyDescriptor DataMember { get => Property; set => Property = value; }

        public UIControlSettings ControlSettings { get; set; }
        public UIKeyboardEnterBehavior KeyboardEnterBehavior { get; set; }

        public UIMenuModel Menu { get; set; }
        public UIElementIcon Icon { get; set; }

        public UIElementLabel Label { get; set; }
        public UIElementDescription Description { get; set; }
        public UIElementDisplay Placeholder { get; set; }

        // Helpers

        private Dictionary<string, object> _metadata;

        /// <summary>
        /// Returns null both for a name that was never stored and when no dictionary exists yet, so
        /// callers cannot tell a missing entry from a stored null.
        /// </summary>
        public object GetMetadata(string name)
        {
            return _metadata != null && _metadata.TryGetValue(name, out var value) ? value : null;
        }
        public void SetMetadata(string name, object value)
        {
            // Storing null before any metadata exists allocates nothing. Once the dictionary
            // exists, null is stored as an entry and does not remove the name.
            if (_metadata == null)
            {
                if (value == null)
                    return;

                _metadata = new Dictionary<string, object>();
            }

            _metadata[name] = value;
        }

        // Accept

        protected internal override object Accept(IUIViewModelVisitor visitor)
        {
            return visitor.VisitDataControlModel(this);
        }

        // Object

        public override string ToString()
        {
            // Every "UI" and "ControlSettings" is cut from the settings type name before
            // ToIdentifier. For example, a type named UITextBoxControlSettings passes "TextBox",
            // and the property name, or "null", is added in brackets.
            return ControlSettings.GetType().Name.Replace("UI", "").Replace("ControlSettings", "").ToIdentifier() + ": [" + (Property != null ? Property.Name : "null") + "]";
        }
    }
}
