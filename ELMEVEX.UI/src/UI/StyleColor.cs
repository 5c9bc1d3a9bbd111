using System;
using System.Drawing;

namespace ELMEVEX.UI
{
    /// <summary>
    /// Describes a color in the front-end.
    /// </summary>
    public readonly struct StyleColor
    {
        /// <summary>
        /// A "default" color. This is typically used to reset a style that had a color override.
        /// </summary>
        public static readonly StyleColor Default;

        private readonly int _color;
        private readonly int _modification;

        /// <summary>
        /// Gets whether this color is equal to <see cref="Default"/>.
        /// </summary>
        public bool IsDefault => _color == 0 && _modification == 0 && Name == null;

        /// <summary>
        /// Gets whether this color has constant value and does not depend on contextual colors.
        /// </summary>
        public bool IsConstant => _color != 0;

        /// <summary>
        /// Gets the name of the constant color, or null.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the modifications applied to this style color.
        /// </summary>
        public StyleColorModification Modifications => (StyleColorModification)(_modification & 0xFF);

        /// <summary>
        /// Gets the lightness offset to apply on the constant color. This only applies to modified theme colors.
        /// </summary>
        public double LightnessOffset
        {
            get
            {
                if ((Modifications & StyleColorModification.Lightness) != StyleColorModification.Lightness)
                {
                    return 0; // Not the right type, return unmodified.
                }

                int offset = _modification >> 8 & 0xFF;
                int sign = (offset & 1) == 1 ? -1 : 1; // Low bit is either 0 for positive or 1 for negative
                offset >>= 1; // Remove sign
                return offset * sign / 127f;
            }
        }

        /// <summary>
        /// Gets the saturation offset to apply on the constant color. This only applies to modified theme colors.
        /// </summary>
        public double SaturationOffset
        {
            get
            {
                if ((Modifications & StyleColorModification.Saturation) != StyleColorModification.Saturation)
                {
                    return 0; // Not the right type, return unmodified.
                }

                int offset = _modification >> 16 & 0xFF;
                int sign = (offset & 1) == 1 ? -1 : 1; // Low bit is either 0 for positive or 1 for negative
                offset >>= 1; // Remove sign
                return offset * sign / 127f;
            }
        }

        private StyleColor(int color, int modification = 0)
        {
            _color = color;
            _modification = modification;
            Name = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StyleColor"/> structure with the given name and no modifications.
        /// </summary>
        /// <param name="name">The name of the color which has constant value</param>
        /// <exception cref="ArgumentException"><paramref name="name"/> is <c>null</c> or empty.</exception>
        public StyleColor(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(name));
            }
            Name = name;
            _color = 0;
            _modification = 0;
        }

        private StyleColor(Color color)
        {
            _color = color.ToArgb();
            _modification = 0;
            Name = null;
        }

        /// <summary>
        /// Returns a brighter <see cref="StyleColor"/> structure by increasing the brightness of this color by the given amount.
        /// </summary>
        /// <param name="shiftPercent">The amount to lighten the brightness of this color, between 0.0 and 1.0.</param>
        public StyleColor Lighter(double shiftPercent)
        {
            return Brightness(shiftPercent);
        }

        /// <summary>
        /// Returns a darker <see cref="StyleColor"/> structure by decreasing the brightness of this color by the given amount.
        /// </summary>
        /// <param name="shiftPercent">The amount to darken the brightness of this color, between 0.0 and 1.0.</param>
        public StyleColor Darker(double shiftPercent)
        {
            return Brightness(-shiftPercent);
        }

        /// <summary>
        /// Returns a <see cref="StyleColor"/> structure by lightening or darkening the brightness of this color by the given amount.
        /// </summary>
        /// <param name="shiftPercent">The amount to lighten (positive, 0.0-1.0) or darken the brightness of this color, between -1.0 and 1.0.</param>
        public StyleColor Brightness(double shiftPercent)
        {
            if (shiftPercent == 0)
            {
                return this;
            }
            int modification = _modification & ((int)StyleColorModification.Saturation | 0xFF << 16);
            if (shiftPercent != 0)
            {
                shiftPercent += LightnessOffset; // If it was an existing SameTheme color we can only apply the offset
                modification |= (int)StyleColorModification.Lightness;
                int sign = shiftPercent < 0 ? 1 : 0;
                int param = (int)(DataHelper.ValueToRange(Math.Abs(shiftPercent), 0, 1) * 127);
                param = sign | param << 1;
                modification |= param << 8;
            }
            return new StyleColor(_color, modification);
        }

        /// <summary>
        /// Returns a <see cref="StyleColor"/> structure by lightening (recommended 0.0 to 1.0), or darkening (recommended 0.0 to -1.0) the saturation of this color by the given amount.
        /// </summary>
        /// <param name="shiftPercent">The amount to saturate (+) or de-saturate (-) this color, between -1.0 and 1.0.</param>
        public StyleColor Saturation(double shiftPercent)
        {
            if (shiftPercent == 0)
            {
                return this;
            }
            int modification = _modification & ((int)StyleColorModification.Lightness | 0xFF << 8);
            if (shiftPercent != 0)
            {
                shiftPercent += SaturationOffset; // If it was an existing SameTheme color we can only apply the offset
                modification |= (int)StyleColorModification.Saturation;
                int sign = shiftPercent < 0 ? 1 : 0;
                int param = (int)(DataHelper.ValueToRange(Math.Abs(shiftPercent), 0, 1) * 127);
                param = sign | param << 1;
                modification |= param << 16;
            }
            return new StyleColor(_color, modification);
        }

        /// <summary>
        /// Returns this constant color as "#RRGGBB".
        /// </summary>
        public string ToHexRgb() => "#" + (ToArgb() & 0xFFFFFF).ToString("X6");

        /// <summary>
        /// Applies the modifications of a constant color to it and returns the plain constant color.
        /// </summary>
        public static StyleColor Resolve(ref StyleColor color) => Resolve(ref color, ref color);

        /// <summary>
        /// Applies the modifications (lightness, saturation) of <paramref name="modification"/> to the constant color <paramref name="value"/>.
        /// </summary>
        public static StyleColor Resolve(ref StyleColor value, ref StyleColor modification)
        {
            var color = Color.FromArgb(value.ToArgb());
            if ((modification.Modifications & StyleColorModification.Lightness) == StyleColorModification.Lightness)
                color = ChangeBrightness(color, modification.LightnessOffset);
            if ((modification.Modifications & StyleColorModification.Saturation) == StyleColorModification.Saturation)
                color = ChangeSaturation(color, modification.SaturationOffset);
            return new StyleColor(color);
        }

        /// <summary>
        /// Returns an int representing this color in A8R8G8B8 format.
        /// </summary>
        /// <exception cref="InvalidOperationException"><see cref="IsConstant"/> is <c>false</c>.</exception>
        public int ToArgb()
        {
            if (!IsConstant)
            {
                throw new InvalidOperationException("This is not a constant color.");
            }
            return _color;
        }

        /// <summary>
        /// Gets whether this and the other StyleColor are equal.
        /// </summary>
        public bool Equals(StyleColor other)
        {
            return _color == other._color && _modification == other._modification && string.Equals(Name, other.Name);
        }

        /// <summary>
        /// Gets whether this and the other object are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is StyleColor))
            {
                return false;
            }
            var other = (StyleColor)obj;
            return Equals(other);
        }

        /// <summary>
        /// Gets the hash code of this StyleColor.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int result = _color;
                result = result * 397 ^ _modification;
                result = result * 397 ^ (Name != null ? Name.GetHashCode() : 0);
                return result;
            }
        }

        /// <summary>
        /// Gets a human-readable string value of this instance.
        /// </summary>
        public override string ToString()
        {
            string result = Name;
            if (result == null)
            {
                var color = Color.FromArgb(_color);
                result = color.ToString();
            }

            var modifs = Modifications;
            if ((modifs & StyleColorModification.Lightness) == StyleColorModification.Lightness)
            {
                var lightness = LightnessOffset;
                result += $" -> Lightness {(lightness > 0 ? "+" : "")}{lightness:0%}";
            }

            if ((modifs & StyleColorModification.Saturation) == StyleColorModification.Saturation)
            {
                var saturation = SaturationOffset;
                result += $" -> Saturation {(saturation > 0 ? "+" : "")}{saturation:0%}";
            }
            return result;
        }

        private static Color ChangeBrightness(Color color, double shiftPercent)
        {
            double r = color.R;
            double g = color.G;
            double b = color.B;

            if (shiftPercent < 0)
            {
                shiftPercent = 1 + shiftPercent;
                r *= shiftPercent;
                g *= shiftPercent;
                b *= shiftPercent;
            }
            else
            {
                r = (255 - r) * shiftPercent + r;
                g = (255 - g) * shiftPercent + g;
                b = (255 - b) * shiftPercent + b;
            }

            return Color.FromArgb(color.A, (int)r, (int)g, (int)b);
        }

        private static Color ChangeSaturation(Color color, double shiftPercent)
        {
            double percent = -shiftPercent;

            // Adapted from http://www.codeproject.com/KB/GDI-plus/CsTranspTutorial2.aspx
            byte r = color.R;
            byte g = color.G;
            byte b = color.B;
            double sumOfLum = 0.3 * r + 0.6 * g + 0.1 * b;
            r = (byte)DataHelper.ValueToRange(r + percent * (sumOfLum - r), 0d, 255d);
            g = (byte)DataHelper.ValueToRange(g + percent * (sumOfLum - g), 0d, 255d);
            b = (byte)DataHelper.ValueToRange(b + percent * (sumOfLum - b), 0d, 255d);
            return Color.FromArgb(r, g, b);
        }

        private static Color Lerp(Color color, Color to, double shiftPercent)
        {
            return Color.FromArgb(
                    (byte)(color.R + (to.R - color.R) * shiftPercent),
                    (byte)(color.G + (to.G - color.G) * shiftPercent),
                    (byte)(color.B + (to.B - color.B) * shiftPercent)
                );
        }

        // Converted from Java: http://www.java2s.com/Code/Java/Swing-JFC/ConvertingaHSBcolortoaRGBcolor.htm
        // hue [0..360]; saturation [0..1]; brightness [0..1]
        private static Color ColorFromAhsb(int a, double h, double s, double b)
        {
            // Algorithm is slightly different than anywhere else.
            if (a < 0 || a > 255)
            {
                throw new ArgumentOutOfRangeException(nameof(a));
            }
            if (h < 0 || h > 360)
            {
                throw new ArgumentOutOfRangeException(nameof(h));
            }
            if (s < 0 || s > 1)
            {
                throw new ArgumentOutOfRangeException(nameof(s));
            }
            if (b < 0 || b > 1)
            {
                throw new ArgumentOutOfRangeException(nameof(b));
            }

            // Avoid useless calculations
            if (s == 0)
            {
                return Color.FromArgb(a, Convert.ToInt32(b * 255), Convert.ToInt32(b * 255), Convert.ToInt32(b * 255));
            }

            double p, q, t;

            if (0.5 < b)
            {
                q = b - (b * s) + s;
                p = b + (b * s) - s;
            }
            else
            {
                q = b + (b * s);
                p = b - (b * s);
            }

            int i = (int)Math.Floor(h / 60);
            if (300 <= h)
            {
                h -= 360;
            }
            h /= 60;
            h -= 2 * (int)Math.Floor((i + 1) % 6f / 2);
            if (i % 2 == 0)
            {
                t = h * (q - p) + p;
            }
            else
            {
                t = p - h * (q - p);
            }

            int iq = Convert.ToInt32(q * 255);
            int it = Convert.ToInt32(t * 255);
            int ip = Convert.ToInt32(p * 255);

            switch (i)
            {
                case 1:
                    return Color.FromArgb(a, it, iq, ip);
                case 2:
                    return Color.FromArgb(a, ip, iq, it);
                case 3:
                    return Color.FromArgb(a, ip, it, iq);
                case 4:
                    return Color.FromArgb(a, it, ip, iq);
                case 5:
                    return Color.FromArgb(a, iq, ip, it);
                default:
                    return Color.FromArgb(a, iq, it, ip);
            }
        }

        /// <summary>
        /// Instantiates a new StyleColor from a string value, such as <c>"Purple"</c> or <c>"#FF0000"</c>. If the value is <c>null</c> empty or whitespace, creates <see cref="Default"/>. If it doesn't match any standard color, keeps the color.
        /// </summary>
        /// <param name="color">The string representation of a ELMEVEX color.</param>
        public static StyleColor FromString(string color)
        {
            if (string.IsNullOrWhiteSpace(color))
            {
                return Default;
            }
            // Passed color might be serialized.
            string[] parts = color.Split(';');
            if (parts.Length == 1)
            {
                if (int.TryParse(parts[0].Trim(), out int value))
                {
                    return FromRgb(value >> 16 & 0xFF, value >> 8 & 0xFF, value & 0xFF);
                }
            }
            else if (parts.Length == 3 && byte.TryParse(parts[0].Trim(), out byte r) && byte.TryParse(parts[1].Trim(), out byte g) && byte.TryParse(parts[2].Trim(), out byte b))
            {
                return FromRgb(r, g, b);
            }
            return new StyleColor(color);
        }

        /// <summary>
        /// Creates a <see cref="StyleColor"/> structure from the specified 32-bit color value.
        /// </summary>
        /// <param name="argb">The ARGB value.</param>
        public static StyleColor FromAgb(int argb)
        {
            return new StyleColor(argb);
        }

        /// <summary>
        /// Creates a <see cref="StyleColor"/> structure using the specified 8-bit color values (alpha, red, green, blue) using .NET's <see cref="Color.FromArgb"/>.
        /// </summary>
        /// <param name="a">The alpha value.</param>
        /// <param name="r">The red value.</param>
        /// <param name="g">The green value.</param>
        /// <param name="b">The blue value.</param>
        public static StyleColor FromArgb(int a, int r, int g, int b)
        {
            return new StyleColor(Color.FromArgb(a, r, g, b).ToArgb());
        }

        /// <summary>
        /// Creates a <see cref="StyleColor"/> structure from a 32-bit color value without alpha taken into account.
        /// </summary>
        /// <param name="rgb">The RGB value.</param>
        public static StyleColor FromRgb(int rgb)
        {
            return new StyleColor(rgb + unchecked((int)0xFF000000));
        }

        /// <summary>
        /// Creates a <see cref="StyleColor"/> structure from a 24-bit color value alpha being set to 255.
        /// </summary>
        public static StyleColor FromRgb(int r, int g, int b)
        {
            return new StyleColor(Color.FromArgb(r, g, b).ToArgb());
        }

        /// <summary>
        /// Creates a StyleColor from Hue, Saturation, and Brightness values.
        /// </summary>
        public static StyleColor FromHsb(double h, double s, double b)
        {
            return new StyleColor(ColorFromAhsb(255, (float)(h * 360), (float)s, (float)b).ToArgb());
        }

        /// <summary>
        /// Checks equality of two colors.
        /// </summary>
        public static bool operator ==(StyleColor left, StyleColor right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Checks inequality of two colors.
        /// </summary>
        public static bool operator !=(StyleColor left, StyleColor right)
        {
            return !left.Equals(right);
        }
    }
}
