/*
 * An icon drawn from one character of an icon font. It is always marked as skinnable and starts
 * with a single instance that has no fixed size.
 */
using System;
using JetBrains.Annotations;
using ELMEVEX.Utils;

namespace ELMEVEX.Drawing
{
    public class FontIconItem : IconItem
    {
        [CanBeNull]
        internal static Func<FontIconItem, object> NativeImageProvide { get; set; }

        [CanBeNull]
        public FontIconSet IconSet { get; }

        public char Character { get; }

        public FontIconItem([NotNull] FontIconSet iconSet, [NotNull] string name, char character) :
            base(name, true)
        {
            Guard.ArgumentNotNull(iconSet, nameof(iconSet));
            Guard.ArgumentNotNull(character, nameof(character));

            IconSet = iconSet;
            Character = character;

            // Size -1 marks the instance as size-independent. Its image is produced on each
            // request through the static callback, and it is null while no callback is set.
            Instances.Add(new IconInstance(this, -1, () => NativeImageProvide?.Invoke(this)));
        }
    }
}
