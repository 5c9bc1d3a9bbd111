using System;
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// Read or write access of an element: granted while Member's value equals Value.
    /// </summary>
    public class UIElementAccess
    {
        /// <summary>
        /// Access that is never granted.
        /// </summary>
        public static UIElementAccess Never { get; } = new UIElementAccess(new DelegatePropertyDescriptor(null, typeof(bool), "$Never", x => false), true);

        public IPropertyDescriptor Member { get; }
        public object Value { get; }

        public UIElementAccess(IPropertyDescriptor member)
            : this(member, true)
        {
        }
        public UIElementAccess(IPropertyDescriptor member, object value)
        {
            Member = member ?? throw new ArgumentNullException(nameof(member));
            Value = value;
        }

        public bool IsNever => ReferenceEquals(this, Never);

        public bool IsGranted(object component) => Equals(Member.Getter(component), Value);

        public override string ToString() => Member.Name + " == " + (Value ?? "null");
    }
}
