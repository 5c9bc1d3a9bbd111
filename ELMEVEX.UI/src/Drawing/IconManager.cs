/*
 * A registry of named icons, keyed case-insensitively by lowercasing the names. It can be filled
 * by hand, from an icon font's enum of characters, from the static image properties of a resource
 * class, or from the embedded PNG resources of an assembly. Resource names carry the size and
 * skinning flag as a suffix, which GetNameSizeAndSkinning parses. Each resource becomes a lazily
 * loaded IconInstance of the icon named by its prefix. Lookups go through the indexer and then
 * IconInstanceCollection.Find, and Dispose releases the cached image of every instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using ELMEVEX.Utils;

namespace ELMEVEX.Drawing
{
    public class IconManager : IDisposable, IImageProvider
    {
        [NotNull]
        private readonly Dictionary<string, IconItem> m_icons = new Dictionary<string, IconItem>();

        [NotNull]
        public ICollection<IconItem> Items => m_icons.Values;

        [CanBeNull]
        public IconItem this[[NotNull] string name]
        {
            get
            {
                Guard.ArgumentNotNullOrEmpty(name, nameof(name));
                return m_icons.TryGetValueDefault(name.ToLower());
            }
        }

        ~IconManager()
        {
            Dispose(false);
        }

        [CanBeNull]
        public IconInstance GetInstance([NotNull] string name, IconSize size)
        {
            // Exact-size lookup; returns null when the name is unknown or no instance of that size
            // exists.
            return this[name]?.Instances.Find(size, IconSizeSerachMode.ExactSize);
        }

        [CanBeNull]
        public IconInstance GetInstance([NotNull] string name, IconSize size, IconSizeSerachMode searchMode)
        {
            return this[name]?.Instances.Find(size, searchMode);
        }

        public void Add([NotNull] FontIconSet font, [NotNull] Type fontCharactersEnumType)
        {
            // Each enum member becomes an icon named by the set's prefix plus the member name. It
            // is drawn with the character whose code is the member's value. The unboxing cast
            // requires the enum's underlying type to be int.
            foreach (string char_name in Enum.GetNames(fontCharactersEnumType))
                Add(font, (!string.IsNullOrEmpty(font.IconNamePrefix))
                              ? font.IconNamePrefix + char_name
                              : char_name,
                    (char) (int) Enum.Parse(fontCharactersEnumType, char_name));
        }

        [CanBeNull]
        public IconItem Add([NotNull] FontIconSet font, [NotNull] string name, char character)
        {
            // A name already present in any casing throws, so registering the same font twice
            // fails on its first character.
            var icon = this[name.ToLower()];
            if (icon != null)
                throw new Exception($"Icon with name {name} already exists.");
            icon = new FontIconItem(font, name, character);
            m_icons.Add(name.ToLower(), icon);
            return icon;
        }

        [CanBeNull]
        public IconItem Add([NotNull] string name, bool supportSkinning)
        {
            var icon = this[name.ToLower()];
            if (icon != null)
                throw new Exception($"Icon with name {name} already exists.");
            icon = new IconItem(name, supportSkinning);
            m_icons.Add(name.ToLower(), icon);
            return icon;
        }

        public bool Remove(string name)
        {
            return m_icons.Remove(name.ToLower());
        }

        public void AddFromResource([NotNull] Type resourceType)
        {
            // Only public static getters declared by the type itself are considered; instance,
            // non-public and inherited properties are skipped.
            var properties = resourceType.GetTypeInfo().DeclaredProperties
                                         .Where(x => x.GetMethod?.IsStatic == true && x.GetMethod?.IsPublic == true);
            foreach (var property in properties)
            {
                // When no platform type check is installed, no property counts as an image and
                // nothing is added.
                if (UIPlatformUtils.IsImageType?.Invoke(property.PropertyType) != true)
                    continue;

                var nameSizeAndSkinning = GetNameSizeAndSkinning(property.Name);
                if (nameSizeAndSkinning == null)
                    continue;

                // The first property seen for a name creates the icon and fixes its skinning flag.
                // Later sizes reuse that icon, and a repeated size makes Instances.Add throw.
                var icon = this[nameSizeAndSkinning.Item1] ?? Add(nameSizeAndSkinning.Item1, nameSizeAndSkinning.Item3);
                // The property is read only when the image is first needed, not during
                // registration.
                Func<object> imageProvider = () => property.GetValue(null, null);
                icon.Instances.Add(new IconInstance(icon, nameSizeAndSkinning.Item2, imageProvider));
            }
        }

        public void AddFromEmbeddedResources([NotNull] Assembly assembly)
        {
            AddFromEmbeddedResourcesCore(assembly, null);
        }

        public void AddFromEmbeddedResources([NotNull] Assembly assembly, [NotNull] string resourcesNamespace)
        {
            Guard.ArgumentNotNullOrEmpty(resourcesNamespace, nameof(resourcesNamespace));
            AddFromEmbeddedResourcesCore(assembly, resourcesNamespace);
        }

        public void AddFromEmbeddedResourcesCore([NotNull] Assembly assembly, [CanBeNull] string resourcesNamespace)
        {
            Guard.ArgumentNotNull(assembly, nameof(assembly));

            var resources = assembly.GetManifestResourceNames() as IEnumerable<string>;

            if (resourcesNamespace != null)
            {
                if (!resourcesNamespace.EndsWith("."))
                    resourcesNamespace += ".";
                int resourcesNamespaceParts = StringUtils.Count(resourcesNamespace, '.');
                // Only resources directly inside the namespace pass. For "App.Icons" the prefix
                // becomes "App.Icons." with 2 dots, so "App.Icons.save_16x16.png" (3 dots) is kept
                // and "App.Icons.Sub.save_16x16.png" (4 dots) is not.
                resources = resources.Where(x => x.StartsWith(resourcesNamespace) && StringUtils.Count(x, '.') == resourcesNamespaceParts + 1);
            }

            foreach (string resource in resources)
            {
                if (resource.Length < 9 || !resource.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
                    continue;

                // Searches backwards from the last character before ".png" for the preceding dot,
                // and Max keeps the index from going negative. For "App.Icons.save_16x16.png" it
                // finds the dot before "save", and the substring below yields "save_16x16".
                int dotPos = Math.Max(0, resource.LastIndexOf('.', resource.Length - 5));

                var nameSizeAndskinning = GetNameSizeAndSkinning(resource.Substring(dotPos + 1, resource.Length - dotPos - 5));
                if (nameSizeAndskinning == null)
                    continue;

                var icon = this[nameSizeAndskinning.Item1] ?? Add(nameSizeAndskinning.Item1, nameSizeAndskinning.Item3);
                Func<object> imageProvider = () => UIPlatformUtils.GetImageFromEmbeddedResource(assembly, resource);
                icon.Instances.Add(new IconInstance(icon, nameSizeAndskinning.Item2, imageProvider));
            }
        }

        [CanBeNull]
        private static Tuple<string, int, bool> GetNameSizeAndSkinning([NotNull] string fullName)
        {
            string fullNameNonAlloc = fullName;
            // The suffix after the last underscore must be NxN with equal positive numbers,
            // optionally preceded by 's' for skinned. "folder_s16x16" gives ("folder", 16, true),
            // while "save_24x32" or "save_16" gives null.
            int sizePartStartsAt = fullNameNonAlloc.LastIndexOf('_');

            bool isSkinned = false;

            // At least three characters must follow the underscore, the minimum for a form such as
            // 1x1.
            if (sizePartStartsAt != -1 && sizePartStartsAt + 3 < fullNameNonAlloc.Length)
            {
                int actualSizePartStartsAt = sizePartStartsAt + 1;
                if (fullNameNonAlloc[actualSizePartStartsAt] == 's')
                {
                    isSkinned = true;
                    actualSizePartStartsAt++;
                }
                string[] sizePartParts
                    = fullNameNonAlloc.Substring(actualSizePartStartsAt)
                                      .Split(new []{ 'x' }, StringSplitOptions.RemoveEmptyEntries);
                int assumedSize;
                // Split drops empty entries, so a suffix such as "16xx16" still parses as size 16.
                if (sizePartParts.Length == 2
                    && sizePartParts[0] == sizePartParts[1]
                    && int.TryParse(sizePartParts[0], out assumedSize)
                    && assumedSize > 0)
                {
                    return Tuple.Create(fullNameNonAlloc.Substring(0, sizePartStartsAt), assumedSize, isSkinned);
                }
            }

            return null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the explicit Dispose releases instances; the finalizer passes false and releases
        /// nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var icon in m_icons.Values)
                {
                    foreach (var instance in icon.Instances)
                    {
                        instance.InternalDispose();
                    }
                }
            }
        }

        object IImageProvider.GetImage(object value)
        {
            // Resolves a non-empty name to its IconItem rather than to an image object; other
            // values and unknown names give null.
            if (value is string stringValue && stringValue.Length > 0)
                return this[stringValue];
            return null;
        }
    }
}
