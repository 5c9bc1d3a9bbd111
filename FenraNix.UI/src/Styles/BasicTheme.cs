/*
 * Defines the theme named "Bootstrap", which has a fixed palette of named colors and no base
 * theme. Semantic names such as Primary or Danger are translated to palette names before the
 * inherited lookup.
 */
using System;

namespace FenraNix.UI.Styles
{
    public class BasicTheme : UITheme
    {
        public BasicTheme() : base("Bootstrap")
        {
            RegisterKnownColor("White", UIColor.FromRgb(0xFFFFFF));
            RegisterKnownColor("Light", UIColor.FromRgb(0xF8F9FA));
            RegisterKnownColor("Gray", UIColor.FromRgb(0x6C757D));
            RegisterKnownColor("Dark", UIColor.FromRgb(0x343A40));
            RegisterKnownColor("Black", UIColor.FromRgb(0x000000));

            RegisterKnownColor("Blue", UIColor.FromRgb(0x007BFF));
            RegisterKnownColor("Indigo", UIColor.FromRgb(0x6610F2));
            RegisterKnownColor("Purple", UIColor.FromRgb(0x6F42C1));
            RegisterKnownColor("Pink", UIColor.FromRgb(0xE83E8C));
            RegisterKnownColor("Red", UIColor.FromRgb(0xDC3545));
            RegisterKnownColor("Orange", UIColor.FromRgb(0xFD7E14));
            RegisterKnownColor("Yellow", UIColor.FromRgb(0xFFC107));
            RegisterKnownColor("Green", UIColor.FromRgb(0x28A745));
            RegisterKnownColor("Teal", UIColor.FromRgb(0x20C997));
            RegisterKnownColor("Cyan", UIColor.FromRgb(0x17A2B8));
        }

        /// <summary>
        /// Aliases match ignoring case, so "danger" and "DANGER" both become "Red". Any other name
        /// passes through unchanged, and since this theme has no base, a name missing from the
        /// palette, such as "Magenta", yields UIColor.Default.
        /// </summary>
        public override UIColor ResolveColor(string name)
        {
            if (string.Equals(name, "Primary", StringComparison.OrdinalIgnoreCase))
                name = "Blue";
            else if (string.Equals(name, "Secondary", StringComparison.OrdinalIgnoreCase))
                name = "Gray";
            else if (string.Equals(name, "Success", StringComparison.OrdinalIgnoreCase))
                name = "Green";
            else if (string.Equals(name, "Danger", StringComparison.OrdinalIgnoreCase))
                name = "Red";
            else if (string.Equals(name, "Warning", StringComparison.OrdinalIgnoreCase))
                name = "Yellow";
            else if (string.Equals(name, "Info", StringComparison.OrdinalIgnoreCase))
                name = "Cyan";

            // The alias is swapped in before the lookup, so an entry registered under an alias
            // name itself, such as "Primary", is never returned for that name.
            return base.ResolveColor(name);
        }
    }
}
