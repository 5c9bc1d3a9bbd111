/*
 * Builds a property descriptor step by step, or starting from an existing one, and produces a
 * DelegatePropertyDescriptor through Create.
 */
using System;
using FenraNix.Utils;

namespace FenraNix.UI.ComponentModel
{
    public class PropertyDescriptorBuilder : MemberDescriptorBuilder, IPropertyDescriptor
    {
        /// <summary>
        /// May stay null while editing, but Create rejects a builder that has no getter.
        /// </summary>
        public Func<object, object> Getter { get; set; } = null;
        public Action<object, object> Setter { get; set; }

        public Action<object, EventHandler> AddValueChangedDelegate { get; set; }
        public Action<object, EventHandler> RemoveValueChangedDelegate { get; set; }

        public PropertyDescriptorBuilder(Type componentType, Type type, string name)
            : base(componentType, type, name)
        {
        }
        public PropertyDescriptorBuilder(IPropertyDescriptor descriptor)
            : base(descriptor)
        {
            {
                Getter = descriptor.Getter;
                Setter = descriptor.Setter;
                // Keeps the source's change subscription by wrapping its AddValueChanged and
                // RemoveValueChanged in delegates; a source without INotifyPropertyDescriptor
                // leaves both hooks null.
                var notifyProperty = descriptor as INotifyPropertyDescriptor;
                if (notifyProperty != null)
                {
                    AddValueChangedDelegate = (c, v) => notifyProperty.AddValueChanged(c, v);
                    RemoveValueChangedDelegate = (c, v) => notifyProperty.RemoveValueChanged(c, v);
                }
            }
        }

        public IPropertyDescriptor Create()
        {
            if (Getter == null)
                throw new InvalidOperationException("Can not create property descriptor without getter.");

            // Hands over the current getter, setter, attributes and change hooks; reassigning the
            // delegates on this builder later does not affect the created descriptor.
            return new DelegatePropertyDescriptor(ComponentType, Type, Name, Getter, Setter, Attributes)
            {
                AddValueChangedDelegate = AddValueChangedDelegate,
                RemoveValueChangedDelegate = RemoveValueChangedDelegate
            };
        }

        public override string ToString() => TypeUtils.GetFriendlyTypeName(Type) + " " + Name + " { get; " + (Setter != null ? "set; " : "") + "}";
    }
}
