/*
 * Supplies UI member display names by wrapping each descriptor from the default provider in a
 * proxy that can substitute a translated name. The proxy asks the outer provider only for members
 * that carry DisplayNameAttribute. The provider builds a resource name from the member's component
 * type and passes it to Translate. It returns null for a Polish default UI culture or when
 * Translate reports no translation. Null answers fall back to the attribute's text and then to the
 * wrapped descriptor's name.
 */
namespace Allaren
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Resources;
    using System.Text;

    using FenraNix.UI.ComponentModel;

    using Allaren.Helpers;

    public class AllarenDisplayDescriptorProvider : IUIMemberDisplayDescriptorProvider
    {
        private readonly Assembly _assembly;
        private readonly HashSet<string> _resourceNames;

        private readonly Dictionary<Type, ResourceManager> _resources = new Dictionary<Type, ResourceManager>();
        private readonly HashSet<Type> _resourcesNotFound = new HashSet<Type>();


        private IUIMemberDisplayDescriptorProvider Provider { get; }

        public AllarenDisplayDescriptorProvider(Assembly displayResource)
        {
            Provider = UIMemberDisplayDescriptorProvider.Default;
            _assembly = displayResource;
            _resourceNames = displayResource?.GetManifestResourceNames().OrderBy(x => x).ToHashSet();
        }

        public IUIMemberDisplayDescriptor GetDescriptor(IMemberDescriptor member)
        {
            return new ProxyMember(this, Provider.GetDescriptor(member));
        }

        public string GetDisplayName(Type componentType, string memberName)
        {
            // Only the default culture for new threads is checked, not the calling thread's
            // current UI culture.
            if (CultureInfo.DefaultThreadCurrentUICulture?.Name is "pl-PL" or "pl")
                return null;

            var name = memberName.Translate(GetResourceName(componentType), out var isTX);
            if (!isTX)
                return null;

            return name;
        }

        private class ProxyMember : IUIMemberDisplayDescriptor
        {
            private readonly AllarenDisplayDescriptorProvider _provider;
            private readonly IUIMemberDisplayDescriptor _descriptor;
            private string _displayName;

            public IMemberDescriptor Member => _descriptor.Member;
            public string DisplayName
            {
                get
                {
                    // The name is cached only once it is non-null. If every fallback yields null,
                    // it is recomputed on each read.
                    if (_displayName == null)
                    {
                        if (Member.Attributes.Any(x => x is DisplayNameAttribute))
                        {
                            // Without a component type, the member's own Type is used for the
                            // resource lookup.
                            _displayName = (Member.ComponentType == null ? _provider.GetDisplayName(Member.Type, Member.Name) : _provider.GetDisplayName(Member.ComponentType, Member.Name));
                            _displayName ??= Member.Attributes.OfType<DisplayNameAttribute>().FirstOrDefault()?.DisplayName;
                        }

                        _displayName ??= _descriptor.DisplayName;
                    }
                    return _displayName;
                }
            }
            public string Description => _descriptor.Description;
            public Type ResourceType => _descriptor.ResourceType;

            public ProxyMember(AllarenDisplayDescriptorProvider provider, IUIMemberDisplayDescriptor descriptor)
            {
                _provider = provider;
                _descriptor = descriptor;
            }
            public object GetImage() => _descriptor.GetImage();
        }

        /// <summary>
        /// Walks outward from the type: a nested type prefixes its declaring type's name, and the
        /// first non-nested type prefixes its namespace and ends the walk. For example, Outer+Inner
        /// in namespace A.B gives Allaren-A.B.Outer.Inner. A type with no namespace and no
        /// declaring type gives Allaren- followed by its own name.
        /// </summary>
        private static string GetResourceName(Type type)
        {
            string @namespace = "Allaren";

            string resourceName = type.Name;
            while (!string.IsNullOrEmpty(type.Namespace) || type.DeclaringType != null)
            {
                resourceName = (type.IsNested && type.DeclaringType != null ? type.DeclaringType.Name : type.Namespace) + "." + resourceName;

                var declaringType = type.DeclaringType != null;
                type = type.DeclaringType;

                if (!declaringType)
                    break;
            }

            var invalids = new HashSet<char>(Path.GetInvalidFileNameChars());
            // Replace changes every occurrence of the character and keeps the length the same, so
            // the index stays valid while scanning.
            for (var i = 0; i < resourceName.Length; i++)
            {
                if (invalids.Contains(resourceName[i]))
                    resourceName = resourceName.Replace(resourceName[i], '_');
            }

            return @namespace + "-" + resourceName;
        }

        /// <summary>
        /// Returns the MD5 of the UTF-8 bytes as 32 uppercase hex characters, two per byte.
        /// </summary>
        public static string GetMd5(string value)
        {
            var data = Encoding.UTF8.GetBytes(value);

            using var md5 = System.Security.Cryptography.MD5.Create();
            var hash = md5.ComputeHash(data);

            var sb = new StringBuilder();
            for (var i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("X2"));
            }

            return sb.ToString();
        }
    }
}
