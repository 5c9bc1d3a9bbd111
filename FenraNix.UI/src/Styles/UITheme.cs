/*
 * Base class for a named theme with case-insensitive color and font tables. A name missing from a
 * theme is looked up in its base theme, and so on up the chain, ending in the default value.
 */
using System;
using System.Collections.Generic;
using FenraNix.Utils;

namespace FenraNix.UI.Styles
{
    public abstract class UITheme
    {
        private readonly Dictionary<string, UIColor> m_knownColors = new Dictionary<string, UIColor>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, UIFont> m_knownFonts = new Dictionary<string, UIFont>(StringComparer.OrdinalIgnoreCase);

        public string Name { get; }
        public UITheme Base { get; }

        protected UITheme(string name) : this(name, null)
        {
        }
        protected UITheme(string name, UITheme baseTheme)
        {
            Guard.ArgumentNotNullOrWhiteSpace(name, nameof(name));

            Name = name;
            Base = baseTheme;
        }

        /// <summary>
        /// Only constant colors are accepted. Names that differ only in case share one entry, and a
        /// later registration replaces the earlier one.
        /// </summary>
        public void RegisterKnownColor(string name, UIColor color)

        {
            Guard.ArgumentNotNull(name, nameof(name));
            if (!color.IsConstant)
                throw new ArgumentException("Constant color expected.", nameof(color));

            m_knownColors[name] = color;
        }
        public void RegisterKnownFont(string name, UIFont font)
        {
            Guard.ArgumentNotNull(name, nameof(name));

            if (!font.IsDefault)
                m_knownFonts[name] = font;
        }

        /// <summary>
        /// A theme's own entry hides its base's: a derived theme registering "blue" overrides the
        /// base's "Blue", while other names still come from the base.
        /// </summary>
        public virtual UIColor ResolveColor(string name)
        {
            if (m_knownColors.TryGetValue(name, out var value))
                return value;

            return Base != null ? Base.ResolveColor(name) : UIColor.Default;
        }
        public virtual UIFont ResolveFont(string name)
        {
            if (m_knownFonts.TryGetValue(name, out var value))
                return value;

            return Base != null ? Base.ResolveFont(name) : UIFont.Default;
        }

        /// <summary>
        /// Starts with the theme itself as resolver; the base implementation forwards that same
        /// resolver to Base, so ancestors are applied with the outermost theme's lookups.
        /// </summary>
        public void Apply() => Apply(this);
        protected virtual void Apply(UITheme resolver)
        {
            Base?.Apply(resolver);
        }
    }
}
