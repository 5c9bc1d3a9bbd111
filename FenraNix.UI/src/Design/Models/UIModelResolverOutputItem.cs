/*
 * Describes one resolver message with its severity, text and the member it concerns. The
 * constructors fix type, message and member; WithAttribute and WithContextMember set the remaining
 * fields and return the same instance, so calls chain, e.g. new UIModelResolverOutputItem(type,
 * message, member).WithAttribute(t, "Name").WithContextMember(m). ToString joins all set parts
 * into one line.
 */
using System;
using System.Text;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components;
using FenraNix.UI.Design.Descriptors;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// An error or warning found while a model is resolved from its attributes.
    /// </summary>
    public class UIModelResolverOutputItem
    {
        public DataStateType Type { get; }
        public string Message { get; }
        public string MemberName { get; }
        public IMemberDescriptor Member { get; }
        public IMemberDescriptor ContextMember { get; private set; }
        public Type AttributeType { get; private set; }
        public string AttributePropertyName { get; private set; }

        public UIModelResolverOutputItem(DataStateType type, string message, string memberName)
        {
            Type = type;
            Message = message;
            MemberName = memberName;
        }
        /// <summary>
        /// The name is taken from the member, so a null member leaves both Member and MemberName
        /// null.
        /// </summary>
        public UIModelResolverOutputItem(DataStateType type, string message, IMemberDescriptor member)
            : this(type, message, member?.Name)
        {
            Member = member;
        }

        public UIModelResolverOutputItem WithAttribute(Type attributeType, string attributePropertyName)
        {
            AttributeType = attributeType;
            AttributePropertyName = attributePropertyName;
            return this;
        }
        public UIModelResolverOutputItem WithContextMember(UIModelMemberDescriptor member)
        {
            // Keeps only the underlying member descriptor; a null argument clears ContextMember.
            ContextMember = member?.MemberDescriptor;
            return this;
        }
        public UIModelResolverOutputItem WithContextMember(IMemberDescriptor member)
        {
            ContextMember = member;
            return this;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(Type).Append(": ").Append(Message);
            // Prefixes the name with its component type when Member is known, e.g. "<Type>:
            // <Message> Member: Person.Age."; an item built from a name alone shows just the name.
            if (!string.IsNullOrEmpty(MemberName))
                sb.Append(" Member: ").Append(Member?.ComponentType != null ? Member.ComponentType.Name + "." : "").Append(MemberName).Append('.');
            if (ContextMember != null)
                sb.Append(" Context: ").Append(ContextMember.Name).Append('.');
            // Appends ".Property" after the attribute name only when a property name was given.
            if (AttributeType != null)
                sb.Append(" Attribute: ").Append(AttributeType.Name).Append(string.IsNullOrEmpty(AttributePropertyName) ? "" : "." + AttributePropertyName).Append('.');
            return sb.ToString();
        }
    }
}
