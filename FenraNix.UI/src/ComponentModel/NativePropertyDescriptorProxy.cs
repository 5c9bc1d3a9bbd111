/*
 * Adapts an IPropertyDescriptor to System.ComponentModel.PropertyDescriptor by forwarding get, set
 * and change subscription to the wrapped member. The name and attributes are captured once when
 * the proxy is built, while the display name is looked up on every read.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace FenraNix.UI.ComponentModel
{
    internal class NativePropertyDescriptorProxy : PropertyDescriptor
    {
        private readonly IPropertyDescriptor m_member;

        public override string DisplayName => UIMemberDisplayDescriptorProvider.GetDescriptor(m_member).DisplayName;
        /// <summary>
        /// Read-only exactly when the member has no setter; SetValue then does nothing instead of
        /// throwing.
        /// </summary>
        public override bool IsReadOnly => m_member.Setter == null;

        public override Type ComponentType => m_member.ComponentType;
        public override Type PropertyType => m_member.Type;

        public override bool SupportsChangeEvents => m_member is INotifyPropertyDescriptor;

        public NativePropertyDescriptorProxy(IPropertyDescriptor member)
            : base(member.Name, member.Attributes.ToArray())
        {
            m_member = member;
        }

        public override object GetValue(object component) => m_member.Getter(component);
        public override void SetValue(object component, object value)
        {
            m_member.Setter?.Invoke(component, value);
        }

        public override bool CanResetValue(object component) => false;
        public override void ResetValue(object component)
        {
        }

        /// <summary>
        /// Forwards subscription only to members that implement INotifyPropertyDescriptor; for
        /// other members, or when the member's hook is missing, handlers are dropped without error.
        /// </summary>
        public override void AddValueChanged(object component, EventHandler handler)
        {
            if (m_member is INotifyPropertyDescriptor notifyProperty)
                notifyProperty.AddValueChanged(component, handler);
        }
        public override void RemoveValueChanged(object component, EventHandler handler)
        {
            if (m_member is INotifyPropertyDescriptor notifyProperty)
                notifyProperty.RemoveValueChanged(component, handler);
        }

        public override bool ShouldSerializeValue(object component) => false;

        /// <summary>
        /// Two proxies are equal when they wrap equal members, and GetHashCode uses the member's
        /// hash to stay consistent with this.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is NativePropertyDescriptorProxy proxy && Equals(m_member, proxy.m_member);
        }

        public override int GetHashCode() => m_member.GetHashCode();
    }
}
