/*
 * Holds inline CSS declarations as one normalized string, or null when empty, in the same way as
 * ClassAttributeValue but without add or remove. Each input has spaces, semicolons, tabs and line
 * breaks trimmed from both ends. Non-blank inputs are joined with "; ", so only the separators
 * between declarations remain.
 */
using System;
using System.Text;

namespace FenraNix.UI.Utils
{
    public readonly struct StyleAttributeValue
    {
        private static readonly char[] s_trimChars = { ' ', ';', '\n', '\r', '\t' };
        public static readonly StyleAttributeValue Empty;

        public bool IsEmpty => Value is null;
        public string? Value { get; }

        public StyleAttributeValue(string? value)
        {
            // For example, "font-weight: bold;" is stored as "font-weight: bold", and
            // whitespace-only input becomes null.
            Value = !String.IsNullOrWhiteSpace(value) ? value!.Trim(s_trimChars) : null;
        }
        public StyleAttributeValue(params string?[] styles)
        {
            StringBuilder? sb = null;
            Value = null;

            for (int i = 0; i < styles.Length; i++)
            {
                var value = styles[i];
                if (!String.IsNullOrWhiteSpace(value))
                {
                    if (Value is null)
                        Value = value!.Trim(s_trimChars);
                    else
                    {
                        if (sb is null)
                        {
                            sb = new StringBuilder();
                            sb.Append(Value);
                        }

                        // ("color: red;", " margin: 0; ") gives "color: red; margin: 0".
                        sb.Append("; ");
                        sb.Append(value!.Trim(s_trimChars));
                    }
                }
            }

            if (sb is { })
                Value = sb.ToString();
        }

        public static StyleAttributeValue operator +(in StyleAttributeValue left, in StyleAttributeValue right)
        {
            if (right.Value is null)
                return left;
            if (left.Value is null)
                return right;
            // Both sides are already trimmed, so joining them only inserts the separator.
            return new StyleAttributeValue(left.Value, right.Value);
        }
        public static StyleAttributeValue operator +(in StyleAttributeValue left, string? right)
        {
            if (String.IsNullOrWhiteSpace(right))
                return left;
            if (left.Value is null)
                return new StyleAttributeValue(right);
            return new StyleAttributeValue(left.Value, right);
        }

        public static implicit operator StyleAttributeValue(string? value) => new StyleAttributeValue(value);

        public override string ToString() => Value ?? "Empty";
    }
}
