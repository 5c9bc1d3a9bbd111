/*
 * Describes one data binding between a source member and a target member on a control. It also
 * carries a related control and member, the binding direction, null substitutes, an optional
 * formatter, a data-source-adapter flag and an optional binding to keep in step with. The full
 * constructor takes every part explicitly. The short one makes the control its own related control
 * and the target member its related member. Fluent With and As methods adjust the binding after
 * construction and return the same instance for chaining.
 */
using System;
using System.Globalization;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Controls;
using FenraNix.UI.Design.ViewModels;

namespace FenraNix.UI.Design.Views
{
    public class UIViewDataBinding
    {
        // Properties

        public object Control { get; }
        public object RelatedControl { get; private set; }
        public IPropertyDescriptor RelatedMember { get; private set; }
        public bool OneWayBinding { get; private set; }
        public bool UseDataSourceAdapter { get; set; }
        public UIViewDataBinding SynchWith { get; set; }

        public IPropertyDescriptor SourceMember { get; }
        public object SourceNullValue { get; set; }

        public IPropertyDescriptor TargetMember { get; }
        public object TargetNullValue { get; set; }

        public Func<object, object, string> CustomFormatter { get; set; }

        // Cache

        internal EventHandler OnSourceMemberValueChangedCache { get; set; }
        internal EventHandler OnTargetMemberValueChangedCache { get; set; }

        // Ctor

        public UIViewDataBinding(object relatedControl, object control, IPropertyDescriptor sourceMember, IPropertyDescriptor targetMember, IPropertyDescriptor relatedMember, bool oneWayBinding)
        {
            SourceMember = sourceMember ?? throw new ArgumentNullException(nameof(sourceMember));
            TargetMember = targetMember ?? throw new ArgumentNullException(nameof(targetMember));
            RelatedControl = relatedControl;
            Control = control;
            RelatedMember = relatedMember;
            OneWayBinding = oneWayBinding;
        }
        /// <summary>
        /// Unlike the full constructor, this one also requires a non-null control and leaves
        /// OneWayBinding false.
        /// </summary>
        public UIViewDataBinding(object control, IPropertyDescriptor sourceMember, IPropertyDescriptor targetMember)
        {
            SourceMember = sourceMember ?? throw new ArgumentNullException(nameof(sourceMember));
            TargetMember = targetMember ?? throw new ArgumentNullException(nameof(targetMember));
            Control = control ?? throw new ArgumentNullException(nameof(control));

            RelatedControl = control;
            RelatedMember = targetMember;
        }

        public UIViewDataBinding WithRelatedControl(object rootControl)
        {
            RelatedControl = rootControl;
            return this;
        }
        public UIViewDataBinding WithRelatedMember(IPropertyDescriptor relatedProperty)
        {
            RelatedMember = relatedProperty;
            return this;
        }
        public UIViewDataBinding AsOneWayBinding()
        {
            OneWayBinding = true;
            return this;
        }
        public UIViewDataBinding WithTextFormat(string format)
        {
            // Only string targets get a formatter. A null or empty format, or a non-string target,
            // leaves any existing CustomFormatter unchanged.
            if (TargetMember.Type != typeof(string) || string.IsNullOrEmpty(format))
                return this;

            CustomFormatter = (component, value) =>
            {
                // Formattable values use the format with the current culture, e.g. 3.5 with "0.00"
                // gives "3.50" under en-US. Other values fall back to ToString, and null stays
                // null.
                return value is IFormattable f ? f.ToString(format, CultureInfo.CurrentCulture) : value?.ToString();
            };
            return this;
        }
        public UIViewDataBinding WithDataSourceAdapter()
        {
            UseDataSourceAdapter = true;
            return this;
        }

        public override string ToString()
        {
            // The arrow is two-way only when the source has a setter and the binding is not
            // one-way, e.g. "Binding: Person.Name <--> TextBox.Text".
            return "Binding: " + (SourceMember.ComponentType != null ? SourceMember.ComponentType.Name + "." : "") + SourceMember.Name + (SourceMember.Setter != null && !OneWayBinding ? " <--> " : " -> ") +
                   (TargetMember.ComponentType != null ? TargetMember.ComponentType.Name + "." : "") + TargetMember.Name;
        }
    }
}
