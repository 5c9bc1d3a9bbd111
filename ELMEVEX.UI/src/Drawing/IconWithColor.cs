/*
 * Pairs an icon with a style color; the icon may be an IconItem or any other icon object. Equality
 * and hashing use both the icon and the color, so two pairs built from the same icon and color
 * compare equal.
 */
using System;
using JetBrains.Annotations;
using ELMEVEX.UI;
using ELMEVEX.Utils;

namespace ELMEVEX.Drawing
{
    public class IconWithColor
    {
        public IconItem Item { get; }

        [NotNull]
        public object Icon { get; }

        public StyleColor Color { get; }

        public IconWithColor([NotNull] IconItem item, StyleColor color)
        {
            Guard.ArgumentNotNull(item, nameof(item));

            Item = item;
            Icon = item;
            Color = color;
        }

        public IconWithColor([NotNull] object icon, StyleColor color)
        {
            Guard.ArgumentNotNull(icon, nameof(icon));

            // Item stays null when the object is not an IconItem, while Icon always holds the
            // object itself.
            Item = icon as IconItem;
            Icon = icon;
            Color = color;
        }

        protected bool Equals([NotNull] IconWithColor other)
        {
            return Equals(Icon, other.Icon) && Color.Equals(other.Color);
        }

        [Pure]
        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Requires an exact type match, so a subclass instance never equals a base instance
            // even with the same icon and color.
            if (obj.GetType() != GetType())
                return false;
            return Equals((IconWithColor)obj);
        }

        [Pure]
        public override int GetHashCode()
        {
            unchecked
            {
                // unchecked lets the multiplication wrap around instead of throwing when overflow
                // checking is on.
                return (Icon.GetHashCode() * 397) ^ Color.GetHashCode();
            }
        }

        [ContractAnnotation("left:null => right:null; left:notnull => right:notnull")]
        public static bool operator ==(IconWithColor left, IconWithColor right)
        {
            return Equals(left, right);
        }

        [ContractAnnotation("left:null => right:notnull; left:notnull => right:canbenull")]
        public static bool operator !=(IconWithColor left, IconWithColor right)
        {
            return !Equals(left, right);
        }
    }
}
