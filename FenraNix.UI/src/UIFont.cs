/*
 * An immutable font description in which name, size, weight and italic may each be left unset: a
 * null name, zero size, default weight and null italic mean no preference, and the all-unset value
 * is Default. The With methods copy a font while replacing one or two values. ToString writes the
 * set parts as a comma-separated list headed by the name or "Default". TryParse reads that form
 * back and accepts the parts after the name in any order.
 */
using System;
using System.Text;
using FenraNix.Utils;

namespace FenraNix.UI
{
    public readonly struct UIFont : IEquatable<UIFont>
    {
        public static readonly UIFont Default = default;
        public static readonly UIFont Bold = new UIFont(UIFontWeight.Bold);
        public static readonly UIFont BoldFont = Bold;
        /// <summary>
        /// Size zero counts as unset; weight is Regular and italic is true.
        /// </summary>
        public static readonly UIFont Italic = new UIFont(0, UIFontWeight.Regular, true);

        public bool IsDefault => Name is null && FontSize == 0 && Weight == default && IsItalic is null;

        public string Name { get; }
        public UIFontWeight Weight { get; }
        public double FontSize { get; }
        public bool? IsItalic { get; }

        public UIFont(string name)
        {
            // Resets every property first, so those this constructor does not take stay unset; the
            // four-argument constructor assigns all four and needs no reset.
            this = default;
            Name = name;
        }
        public UIFont(string name, double size)
        {
            this = default;
            Name = name;
            FontSize = size;
        }
        public UIFont(string name, double size, UIFontWeight weight)
        {
            this = default;
            Name = name;
            FontSize = size;
            Weight = weight;
        }
        public UIFont(string name, double size, UIFontWeight weight, bool? isItalic)
        {
            Name = name;
            FontSize = size;
            Weight = weight;
            IsItalic = isItalic;
        }

        public UIFont(UIFontWeight weight)
        {
            this = default;
            Weight = weight;
        }
        public UIFont(int size)
        {
            this = default;
            FontSize = size;
        }
        public UIFont(int size, UIFontWeight weight)
        {
            this = default;
            FontSize = size;
            Weight = weight;
        }
        public UIFont(int size, UIFontWeight weight, bool isItalic)
        {
            this = default;
            FontSize = size;
            Weight = weight;
            IsItalic = isItalic;
        }

        public UIFont With(UIFontWeight weight) => new UIFont(Name, FontSize, weight, IsItalic);
        public UIFont With(double fontSize) => new UIFont(Name, fontSize, Weight, IsItalic);
        public UIFont With(UIFontWeight weight, int fontSize) => new UIFont(Name, fontSize, weight, IsItalic);
        public UIFont With(bool isItalic) => new UIFont(Name, FontSize, Weight, isItalic);

        #region Equals

        public bool Equals(UIFont other)
        {
            // Names compare ordinally and sizes exactly, so "arial" and "Arial" are different
            // fonts.
            return string.Equals(Name, other.Name, StringComparison.Ordinal)
                   && Weight == other.Weight
                   && FontSize == other.FontSize
                   && IsItalic == other.IsItalic;
        }
        public override bool Equals(object obj)
        {
            return obj is UIFont other && Equals(other);
        }
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Name != null ? Name.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (int)Weight;
                // Size is truncated to int only for hashing, so 12.2 and 12.8 hash alike; equal
                // fonts have equal sizes and therefore equal hashes.
                hashCode = (hashCode * 397) ^ (int)FontSize;
                hashCode = (hashCode * 397) ^ IsItalic.GetHashCode();
                return hashCode;
            }
        }

        #endregion

        #region ToString

        public override string ToString()
        {
            var sb = new StringBuilder();
            // For example, Arial, size 12, Bold and italic give "Arial, 12, Bold, Italic", and an
            // unset font gives just "Default"; a false italic flag is written the same as null.
            sb.Append(string.IsNullOrEmpty(Name) ? "Default" : Name);
            if (FontSize > 0)
            {
                sb.Append(", ");
                sb.Append(FontSize);
            }
            if (Weight != default)
            {
                sb.Append(", ");
                sb.Append(Weight);
            }
            if (IsItalic == true)
            {
                sb.Append(", ");
                sb.Append("Italic");
            }

            return sb.ToString();
        }

        #endregion

        #region Parse

        public static UIFont Parse(string value)
        {
            Guard.ArgumentNotNull(value, nameof(value));
            if (!TryParse(value, out var font))
                throw new FormatException();
            return font;
        }
        public static bool TryParse(string value, out UIFont font)
        {
            if (string.IsNullOrEmpty(value))
            {
                font = Default;
                return false;
            }

            // Without a comma, the whole untrimmed string is the name, unless it reads Default in
            // any case.
            if (value.IndexOf(',') == -1)
            {
                font = value.Equals(nameof(Default), StringComparison.OrdinalIgnoreCase) ? Default : new UIFont(value);
                return true;
            }

            var parts = value.Split(',', StringSplitOptions.None);
            // At most a name and three parts, one each for italic, weight and size.
            if (parts.Length > 4)
            {
                font = Default;
                return false;
            }

            var name = parts[0].Trim();
            if (name.Equals(nameof(Default), StringComparison.OrdinalIgnoreCase))
                name = null;
            var size = 0;
            var weight = UIFontWeight.Default;
            bool? italic = null;

            // Parts are read from last to first, and each fills the first empty slot that accepts
            // it, in the order italic, weight, size. Numeric parts skip the weight slot because
            // Enum.TryParse also accepts numbers. A part that fits no slot fails the parse unless
            // it reads Default, which is skipped.
            for (var i = parts.Length - 1; i >= 1; i--)
            {
                var part = parts[i].Trim();

                // Because parsing runs from the end, the last "Italic" or "Regular" sets the flag
                // (true or false); an earlier one goes on to the weight slot.
                if (italic is null &&
                    (part.Equals(nameof(Italic), StringComparison.OrdinalIgnoreCase) ||
                     part.Equals("Regular", StringComparison.OrdinalIgnoreCase)))
                {
                    italic = part.Equals(nameof(Italic).ToLower(), StringComparison.OrdinalIgnoreCase);
                }
                else if (weight == default && !int.TryParse(part, out _) && Enum.TryParse(part, true, out weight)) { }
                else if (size == 0 && int.TryParse(part, out size)) { }
                else if (!part.Equals(nameof(Default), StringComparison.OrdinalIgnoreCase))
                {
                    font = Default;
                    return false;
                }
            }

            // For example, "Arial, 12, Bold, Italic" sets italic from Italic and weight from Bold;
            // 12, refused as a weight, becomes the size.
            font = new UIFont(name, size, weight, italic);
            return true;
        }

        #endregion

        public static bool operator ==(UIFont left, UIFont right) => left.Equals(right);
        public static bool operator !=(UIFont left, UIFont right) => !left.Equals(right);
    }
}
