using System;
using JetBrains.Annotations;
using ELMEVEX.UI;
using ELMEVEX.Utils;

namespace ELMEVEX.Drawing
{
    public class IconWithColor
    {
        [NotNull]
        public IconItem Item { get; }

        public StyleColor Color { get; }

        public IconWithColor([NotNull] IconItem item, StyleColor color)
        {
            Guard.ArgumentNotNull(item, nameof(item));

            Item = item;
            Color = color;
        }

        protected bool Equals([NotNull] IconWithColor other)
        {
            return Equals(Item, other.Item) && Color.Equals(other.Color);
        }

        [Pure]
        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            return Equals((IconWithColor)obj);
        }

        [Pure]
        public override int GetHashCode()
        {
            unchecked
            {
                return ((Item != null ? Item.GetHashCode() : 0) * 397) ^ Color.GetHashCode();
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
