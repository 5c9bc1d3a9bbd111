using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using ELMEVEX.Utils;

namespace ELMEVEX.UI
{
    /// <summary>
    /// Describes a font used by the front-end.
    /// </summary>
    public struct StyleFont
    {
        /// <summary>
        /// Gets the default font (no style applied).
        /// </summary>
        public static readonly StyleFont Default;

        /// <summary>
        /// Gets whether this instance is equal to the <see cref="Default"/>.
        /// </summary>
        public bool IsDefault => Name == null && FontSize == 0 && Weight == 0 && IsItalic == null;

        /// <summary>
        /// Gets the name of the font (not the short name), or null.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the font weight.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Bold", Justification = "Semantically more precise to say Bold. Other properties such as Italic are also equally hidden without much warning.")]
        public FontWeight Weight { get; }

        /// <summary>
        /// Gets the font size, or 0 if no influence.
        /// </summary>
        public int FontSize { get; }

        /// <summary>
        /// Gets whether the font is at least slightly italics, partially or fully. Null if no influence.
        /// </summary>
        public bool? IsItalic { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="StyleFont"/> structure with the specified font.
        /// </summary>
        /// <param name="name">The font name.</param>
        public StyleFont(string name) : this()
        {
            Name = name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StyleFont"/> structure with the specified font and size.
        /// </summary>
        public StyleFont(string name, int size) : this()
        {
            Name = name;
            FontSize = size;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StyleFont"/> structure with the specified font and size.
        /// </summary>
        public StyleFont(string name, int size, FontWeight weight) : this()
        {
            Name = name;
            FontSize = size;
            Weight = weight;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StyleFont"/> structure with the specified font and size.
        /// </summary>
        public StyleFont(string name, int size, FontWeight weight, bool? isItalic)
        {
            Name = name;
            FontSize = size;
            Weight = weight;
            IsItalic = isItalic;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StyleFont"/> structure with the specified typography.
        /// </summary>
        /// <param name="weight">The font weight, use <c>FontWeight.Bold</c> for bold and <c>FontWeight.Default</c> for unchanged.</param>
        public StyleFont(FontWeight weight) : this()
        {
            Weight = weight;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StyleFont"/> structure with the specified font size.
        /// </summary>
        /// <param name="size">The font size.</param>
        public StyleFont(int size) : this()
        {
            FontSize = size;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StyleFont"/> structure with the specified font size.
        /// </summary>
        /// <param name="size">The font size.</param>
        /// <param name="weight">The font weight, use <c>FontWeight.Bold</c> for bold and <c>FontWeight.Default</c> for unchanged.</param>
        public StyleFont(int size, FontWeight weight) : this()
        {
            FontSize = size;
            Weight = weight;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StyleFont"/> structure with the specified font size.
        /// </summary>
        /// <param name="size">The font size.</param>
        /// <param name="weight">The font weight, use <c>FontWeight.Bold</c> for bold and <c>FontWeight.Default</c> for unchanged.</param>
        /// <param name="isItalic">True to emphasize with a slanted style.</param>
        public StyleFont(int size, FontWeight weight, bool isItalic) : this()
        {
            FontSize = size;
            Weight = weight;
            IsItalic = isItalic;
        }
        
        public StyleFont With(FontWeight weight)
        {
            return new StyleFont(Name, FontSize, weight, IsItalic);
        }
        
        public StyleFont With(int fontSize)
        {
            return new StyleFont(Name, fontSize, Weight, IsItalic);
        }

        public StyleFont With(FontWeight weight, int fontSize)
        {
            return new StyleFont(Name, fontSize, weight, IsItalic);
        }

        public StyleFont With(bool isItalic)
        {
            return new StyleFont(Name, FontSize, Weight, isItalic);
        }

        /// <summary>
        /// Gets whether this and the other FontStyle are equal.
        /// </summary>
        public bool Equals(StyleFont other)
        {
            return string.Equals(Name, other.Name) && Weight == other.Weight && FontSize == other.FontSize && IsItalic == other.IsItalic;
        }

        /// <summary>
        /// Gets whether this and the other object are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            return obj is StyleFont && Equals((StyleFont)obj);
        }

        /// <summary>
        /// Gets the hash code of this FontStyle.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int result = Name != null ? Name.GetHashCode() : 0;
                result = result * 397 ^ (int)Weight;
                result = result * 397 ^ FontSize;
                result = result * 397 ^ IsItalic.GetHashCode();
                return result;
            }
        }

        /// <summary>
        /// Returns a human-readable version of this font style.
        /// </summary>
        public override string ToString()
        {
            var result = new StringBuilder();
            result.Append(string.IsNullOrEmpty(Name) ? "Default" : Name);

            if (FontSize > 0)
            {
                result.Append(", ");
                result.Append(FontSize);
            }

            if (Weight != FontWeight.Default)
            {
                result.Append(", ");
                result.Append(Weight);
            }

            if (IsItalic != null)
            {
                result.Append(", ");
                result.Append((bool)IsItalic ? "Italic" : "Regular");
            }

            return result.ToString();
        }

        /// <summary>
        /// Instantiates a new StyleFont from a string value, such as <c>"Bold, Italic"</c> or <c>"Arial, 12"</c>.
        /// </summary>
        /// <param name="value">The string representation of a ELMEVEX font style.</param>
        /// <returns>The resulting <see cref="StyleFont"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="value"/> is <c>null</c>.</exception>
        /// <exception cref="FormatException"><paramref name="value"/> could not be parsed.</exception>
        public static StyleFont Parse(string value)
        {
            Guard.ArgumentNotNull(value, nameof(value));

            bool result = TryParse(value, out var fontStyle);
            if (!result)
            {
                throw new FormatException();
            }
            return fontStyle;
        }

        /// <summary>
        /// Tries to instantiate a new StyleFont from a string value, such as <c>"Bold, Italic"</c> or <c>"Arial, 12"</c>. If the value is <c>null</c> or empty, populates with <see cref="StyleFont.Default"/>.
        /// </summary>
        /// <param name="value">The string representation of a ELMEVEX font style.</param>
        /// <param name="font">The resulting tyle.</param>
        /// <returns>True if was able to parse the string.</returns>
        public static bool TryParse(string value, out StyleFont font)
        {
            if (string.IsNullOrEmpty(value))
            {
                font = StyleFont.Default;
                return false;
            }

            // Check if just the font name
            if (value.IndexOf(',') == -1)
            {
                font = value.Equals("Default", StringComparison.OrdinalIgnoreCase) ? StyleFont.Default : new StyleFont(value);
                return true;
            }

            // Full serialized font
            string[] split = value.Split(',');
            if (split.Length > 4)
            {
                font = StyleFont.Default;
                return false;
            }

            string name = split[0].Trim();
            if (name.Equals("Default", StringComparison.OrdinalIgnoreCase))
            {
                name = null;
            }
            int size = 0;
            FontWeight weight = FontWeight.Default;
            bool? italics = null;

            for (int i = split.Length - 1; i >= 1; i--)
            {
                string toParse = split[i].Trim();

                if (italics == null && (toParse.Equals("Italic", StringComparison.OrdinalIgnoreCase) || toParse.Equals("Regular", StringComparison.OrdinalIgnoreCase)))
                {
                    italics = toParse.Equals("italic", StringComparison.OrdinalIgnoreCase);
                    continue;
                }

                if (weight == FontWeight.Default && !int.TryParse(toParse, out _) && Enum.TryParse(toParse, true, out weight))
                {
                    continue;
                }

                if (size == 0 && int.TryParse(toParse, out size))
                {
                    continue;
                }

                if (!toParse.Equals("Default", StringComparison.OrdinalIgnoreCase))
                {
                    font = StyleFont.Default;
                    return false;
                }
            }

            font = new StyleFont(name, size, weight, italics);
            return true;
        }

        /// <summary>
        /// Returns <c>true</c> if <paramref name="left"/> equals <paramref name="right"/>, <c>false</c> otherwise.
        /// </summary>
        /// <param name="left">The left font.</param>
        /// <param name="right">The right font.</param>
        /// <returns>True if <paramref name="left"/> equals <paramref name="right"/>, false otherwise.</returns>
        public static bool operator ==(StyleFont left, StyleFont right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Returns <c>true</c> if <paramref name="left"/> does not equal <paramref name="right"/>, <c>false</c> otherwise.
        /// </summary>
        /// <param name="left">The left font.</param>
        /// <param name="right">The right font.</param>
        /// <returns>True if <paramref name="left"/> does not equal <paramref name="right"/>, false otherwise.</returns>
        public static bool operator !=(StyleFont left, StyleFont right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// A font style with <see cref="FontWeight.Bold"/> weight.
        /// </summary>
        public static StyleFont Bold = new StyleFont(FontWeight.Bold);

        /// <summary>
        /// A font style with italic typography.
        /// </summary>
        public static StyleFont Italic = new StyleFont(0, FontWeight.Regular, true);
    }
}
