/*
 * A named icon with a skinning flag and its own collection of sized instances. The collection
 * starts empty and is filled by the caller or by IconManager. Color pairs the icon with a style
 * color.
 */
using JetBrains.Annotations;
using ELMEVEX.UI;
using ELMEVEX.Utils;

namespace ELMEVEX.Drawing
{
    public class IconItem
    {
        public string Name { get; }

        public bool SupportSkinning { get; }

        public IconInstanceCollection Instances { get; }

        public IconItem([NotNull] string name, bool supportSkinning)
        {
            // The name must be non-empty, and IconManager stores it under its lowercased form.
            Guard.ArgumentNotNullOrEmpty(name, nameof(name));
            Name = name;
            SupportSkinning = supportSkinning;
            Instances = new IconInstanceCollection();
        }

        public IconWithColor Color(StyleColor color)
        {
            return new IconWithColor(this, color);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
