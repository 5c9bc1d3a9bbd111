/*
 * Describes an icon font by its name and path. An optional prefix is put in front of each icon
 * name when the font's characters are registered. It also holds the font's assembly and an
 * internal cached font object.
 */
using JetBrains.Annotations;
using ELMEVEX.Utils;

namespace ELMEVEX.Drawing
{
    public class FontIconSet
    {
        public string FontName { get; }
        public string FontPath { get; }
        public string IconNamePrefix { get; }

        internal object FontCacheInternal { set; get; }

        public System.Reflection.Assembly FontAssembly { get; set; }

        public FontIconSet([NotNull] string fontName, [NotNull] string fontPath)
            : this(fontName, fontPath, null)
        {
        }

        public FontIconSet([NotNull] string fontName, [NotNull] string fontPath, [CanBeNull] string iconNamePrefix)
        {
            Guard.ArgumentNotNull(fontName, nameof(fontName));
            Guard.ArgumentNotNull(fontPath, nameof(fontPath));

            FontName = fontName;
            FontPath = fontPath;
            // A null or empty prefix leaves icon names unchanged when IconManager registers the
            // font's characters.
            IconNamePrefix = iconNamePrefix;
        }
    }
}
