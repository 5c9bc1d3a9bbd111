using System;
using System.Reflection;
using ELMEVEX.ComponentModel;
using ELMEVEX.Utils;

namespace ELMEVEX.UI
{
    /// <summary>
    /// Returns verbs etc. for members.
    /// </summary>
    public class UIMemberDisplayDescriptorProvider
    {
        private static IUIMemberDisplayDescriptorProvider _default;

        /// <summary>
        /// Gets and sets the default descriptor provider.
        /// </summary>
        /// <exception cref="ArgumentNullException">when set to <c>null</c>.</exception>
        public static IUIMemberDisplayDescriptorProvider Default
        {
            get
            {
                return _default;
            }
            set
            {
                Guard.ArgumentNotNull(value, nameof(value));
                _default = value;
            }
        }

        /// <summary>
        /// Gets verbs etc. for a member, using the provider.
        /// </summary>
        public static IUIMemberDisplayDescriptor GetDescriptor(IMemberDescriptor member)
        {
            return Default.GetDescriptor(member);
        }

        /// <summary>
        /// Gets verbs etc. for a type.
        /// </summary>
        public static IUIMemberDisplayDescriptor GetDescriptor(Type type)
        {
            return Default.GetDescriptor(ReflectionMemberDescriptor.Create(type.GetTypeInfo()));
        }

        /// <summary>
        /// Gets verbs etc. for a type.
        /// </summary>
        public static IUIMemberDisplayDescriptor GetDescriptor(TypeInfo typeInfo)
        {
            return Default.GetDescriptor(ReflectionMemberDescriptor.Create(typeInfo));
        }

        /// <summary>
        /// Gets verbs etc. for a member, using the provider.
        /// </summary>
        public static IUIMemberDisplayDescriptor GetDescriptor(MemberInfo memberInfo)
        {
            return Default.GetDescriptor(ReflectionMemberDescriptor.Create(memberInfo));
        }

        /// <summary>
        /// Gets verbs etc. for an enum value.
        /// </summary>
        public static IUIMemberDisplayDescriptor GetDescriptorForEnumValue(object enumValue)
        {
            return Default.GetDescriptor(ReflectionMemberDescriptor.CreateFromEnumValue(enumValue));
        }
    }
}
