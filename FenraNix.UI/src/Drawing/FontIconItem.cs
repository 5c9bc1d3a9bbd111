/*
 * Describes an icon that is one character of a font icon set, which must not be null.
 */
using System;
using FenraNix.Utils;

namespace FenraNix.UI.Drawing
{
    public class FontIconItem : IconItem
    {
        internal static Func<FontIconItem, object> NativeImageProvide { get; set; } = x => x;

        public FontIconSet IconSet { get; }
        public char Character { get; }

        public FontIconItem(FontIconSet iconSet, string name, char character)
            : base(name, true)
        {
            Guard.ArgumentNotNull(iconSet, nameof(iconSet));

            IconSet = iconSet;
            Character = character;

            // The image is looked up through the static NativeImageProvide hook each time the
            // lambda runs, so replacing the hook affects instances that already exist; the default
            // hook returns the item itself, and a null hook yields null.
            Instances.Add(new IconInstance(this, -1, () => NativeImageProvide?.Invoke(this)));
        }
    }
}
