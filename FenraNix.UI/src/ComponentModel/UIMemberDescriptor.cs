/*
 * Provides display name, description, resource type and image for reflected members through a
 * replaceable static provider. Each lookup overload turns its input into an IMemberDescriptor and
 * passes it to Default. By default that is a StandardProvider, which builds a new
 * UIMemberDescriptor per call. UIMemberDescriptor resolves each value once on first read. It tries
 * string properties on a resource type first, then DisplayNameAttribute or DescriptionAttribute,
 * and finally a name derived from the member name.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Threading.Tasks;
using System.Threading.Tasks;
using FenraNix.Collections;
using FenraNix.UI.Annotations;
using FenraNix.Utils;

namespace FenraNix.UI.ComponentModel
{
    public static class UIMemberDisplayDescriptorProvider
    {
        #region Fields

        private static IUIMemberDisplayDescriptorProvider s_default;

        #endregion

        #region Properties

        /// <summary>
        /// The getter creates the standard provider only when nothing has been assigned. The setter
        /// rejects null through Guard, so Default never returns null.
        /// </summary>
        public static IUIMemberDisplayDescriptorProvider Default
        {
            get => s_default ?? (s_default = new StandardProvider());
            set
            {
                Guard.ArgumentNotNull(value, nameof(value));

                s_default = value;
            }
        }

        #endregion

        #region Methods

        public static IUIMemberDisplayDescriptor GetDescriptor(IMemberDescriptor member) => Default.GetDescriptor(member);
        public static IUIMemberDisplayDescriptor GetDescriptor(Type type) => Default.GetDescriptor(ReflectionMemberDescriptor.Create(type));
        public static IUIMemberDisplayDescriptor GetDescriptor(TypeInfo typeInfo) => Default.GetDescriptor(ReflectionMemberDescriptor.Create(typeInfo));
        public static IUIMemberDisplayDescriptor GetDescriptor(MemberInfo memberInfo) => Default.GetDescriptor(ReflectionMemberDescriptor.Create(memberInfo));

        public static IUIMemberDisplayDescriptor GetDescriptorForEnumValue(object enumValue) => Default.GetDescriptor(ReflectionMemberDescriptor.CreateEnumField(enumValue));
        /// <summary>
        /// Unlike GetDescriptorForEnumValue, this returns null when TryCreateEnumField yields no
        /// member for the value.
        /// </summary>
        public static IUIMemberDisplayDescriptor TryGetDescriptorForEnumValue(object enumValue)
        {
            var mb = ReflectionMemberDescriptor.TryCreateEnumField(enumValue);
            return mb != null ? Default.GetDescriptor(mb) : null;
        }

        internal static IUIMemberDisplayDescriptor GetStaticDescriptor(IMemberDescriptor member) => new StaticDisplayDescriptor(member);
        internal static IUIMemberDisplayDescriptor GetCustomDescriptor(IMemberDescriptor member, string displayName, string description = null) => new CustomDescriptor(member, displayName, description);

        #endregion
        #region Classes

        /// <summary>
        /// Uses no attributes or resources. Its display name is the member name passed through
        /// ToDisplayName, and the description, resource type and image are null.
        /// </summary>
        private class StaticDisplayDescriptor : IUIMemberDisplayDescriptor
        {
            public IMemberDescriptor Member { get; }

            public string DisplayName => Member.Name.ToDisplayName();
            public string Description => null;
            public Type ResourceType => null;

            public StaticDisplayDescriptor(IMemberDescriptor member)
            {
                Member = member;
            }

            public object GetImage() => null;
        }

        /// <summary>
        /// Each value is computed on first read and then served from its field, even when the
        /// lookup produced null.
        /// </summary>
        private class UIMemberDescriptor : IUIMemberDisplayDescriptor
        {
            #region Fields

            /// <summary>
            /// These are distinct powers of two, so setting one bit in _flag never marks another
            /// value as computed.
            /// </summary>
            private const int FlagCalculatedResourceType = 1;
            private const int FlagCalculatedDisplayName = 2;
            private const int FlagCalculatedDescription = 4;

            private int _flag;
            private string _displayName;
            private Type _resourceType;
            private string _description;

            #endregion
            #region Properties

            public IMemberDescriptor Member { get; }

            private string Name => Member.Name;

            public Type ResourceType
            {
                get
                {
                    // The member's own UIDisplayAttribute wins. Otherwise the component type's
                    // UIDisplayAttribute, searched with inherit set to true, supplies the resource
                    // type.
                    if ((_flag & FlagCalculatedResourceType) == 0)
                    {
                        _resourceType = Member.GetAttribute<UIDisplayAttribute>()?.ResourceType
                                        ?? Member.ComponentType?.GetCustomAttribute<UIDisplayAttribute>(true)?.ResourceType;
                        _flag |= FlagCalculatedResourceType;
                    }

                    return _resourceType;
                }
            }
            public string DisplayName
            {
                get
                {
                    if ((_flag & FlagCalculatedDisplayName) == 0)
                    {
                        var resourceType = ResourceType;
                        if (resourceType != null)
                        {
                            var da = Member.GetAttribute<UIDisplayAttribute>();
                            // The resource key is the attribute's ResourceName, or the member name
                            // if that is null or empty.
                            _displayName = GetResourceValue(resourceType, DataHelper.FirstNotNullOrEmpty(da?.ResourceName, Name), true);
                        }

                        if (_displayName == null)
                        {
                            var da = Member.GetAttribute<DisplayNameAttribute>();
                            if (da != null)
                                _displayName = da.DisplayName;
                            else
                            {
                                // For an enum field, the description is preferred over the derived
                                // name. Reading Description here also fills its cache.
                                if (Member.ComponentType?.IsEnum ?? false)
                                    _displayName = Description ?? GetDisplayNameFromName();
                                else
                                    _displayName = GetDisplayNameFromName();
                            }
                        }

                        _flag |= FlagCalculatedDisplayName;
                    }

                    return _displayName;
                }
            }
            public string Description
            {
                get
                {
                    if ((_flag & FlagCalculatedDescription) == 0)
                    {
                        var resourceType = ResourceType;
                        // The key is the member name plus _Description, so Name becomes
                        // Name_Description. ResourceName is not used for this key.
                        if (resourceType != null)
                            _description = GetResourceValue(resourceType, Name + "_Description", true);

                        if (_description == null)
                        {
                            var da = Member.GetAttribute<DescriptionAttribute>();
                            if (da != null)
                                _description = da.Description;
                        }

                        _flag |= FlagCalculatedDescription;
                    }

                    return _description;
                }
            }

            #endregion
            #region Constructors

            private UIMemberDescriptor(IMemberDescriptor member)
            {
                Guard.ArgumentNotNull(member, nameof(member));

                Member = member;
            }

            #endregion
            #region Methods

            /// <summary>
            /// Not cached: each call looks up UIIconAttribute again and passes it the member name,
            /// returning null if the attribute is absent.
            /// </summary>
            public object GetImage() => Member.GetAttribute<UIIconAttribute>()?.GetIcon(Name);
            /// <summary>
            /// Searches only the properties declared on the resource type and reads the match with
            /// a null target. A non-string property, or no match, yields null.
            /// </summary>
            private string GetResourceValue(Type resourceType, string propertyName, bool withTypeName)
            {
                if (resourceType == null)
                    return null;

                PropertyInfo member = null;
                // For a member Name on type Customer, Customer_Name is tried before Name.
                if (withTypeName && Member.ComponentType != null)
                    member = resourceType.GetTypeInfo().GetDeclaredProperty($"{Member.ComponentType.Name}_{propertyName}");
                if (member == null)
                    member = resourceType.GetTypeInfo().GetDeclaredProperty(propertyName);

                if (member != null && member.PropertyType == typeof(string))
                    return member.GetValue(null) as string;

                return null;
            }
            private string GetDisplayNameFromName()
            {
                var name = Name;
                // Strips the Async suffix only from methods whose Type is a Task, so LoadAsync
                // becomes Load. The length check leaves a method named just Async intact.
                if (name.Length > 5 && Member is IMethodDescriptor && typeof(Task).IsAssignableFrom(Member.Type) && name.EndsWith("Async", StringComparison.Ordinal))
                    name = name.Substring(0, name.Length - "Async".Length);

                return name.ToDisplayName();
            }
            public override string ToString()
            {
                return DisplayName;
            }

            public static UIMemberDescriptor Create(IMemberDescriptor member)
            {
                return new UIMemberDescriptor(member);
            }

            #endregion
        }
        private class CustomDescriptor : IUIMemberDisplayDescriptor
        {
            public IMemberDescriptor Member { get; }

            public string DisplayName { get; }
            public string Description { get; }
            public Type ResourceType => null;

            public CustomDescriptor(IMemberDescriptor member, string displayName, string description)
            {
                Member = member;
                DisplayName = displayName;
                Description = description;
            }

            public object GetImage() => null;
        }
        /// <summary>
        /// Each call returns a fresh descriptor, so its cached values last only as long as the
        /// caller keeps that descriptor.
        /// </summary>
        private class StandardProvider : IUIMemberDisplayDescriptorProvider
        {
            IUIMemberDisplayDescriptor IUIMemberDisplayDescriptorProvider.GetDescriptor(IMemberDescriptor member) => UIMemberDescriptor.Create(member);
        }

        #endregion
    }
}
