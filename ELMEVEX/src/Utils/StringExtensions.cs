using System;
using System.Collections.Generic;
using System.Text;

namespace ELMEVEX.Utils
{
    public static class StringExtensions
    {
        /// <summary>
        /// Cuts the text to <paramref name="maxLength"/> characters.
        /// </summary>
        public static string Truncate(this string text, int maxLength)
        {
            if (text == null || text.Length <= maxLength)
                return text;
            return text.Substring(0, maxLength);
        }

        /// <summary>
        /// Cuts the text to <paramref name="maxLength"/> characters, ending it with "..." when cut.
        /// </summary>
        public static string EllipsisTo(this string text, int maxLength)
        {
            if (text == null || text.Length <= maxLength)
                return text;
            if (maxLength <= 3)
                return text.Substring(0, maxLength);
            return text.Substring(0, maxLength - 3) + "...";
        }

        /// <summary>
        /// Splits the text on <paramref name="separator"/>; a doubled separator stands for the character itself.
        /// </summary>
        public static string[] SplitWithSelfEscape(this string text, char separator)
        {
            if (text == null)
                return new string[0];

            var result = new List<string>();
            var sb = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == separator)
                {
                    if (i + 1 < text.Length && text[i + 1] == separator)
                    {
                        sb.Append(c);
                        i++;
                        continue;
                    }
                    result.Add(sb.ToString());
                    sb.Clear();
                }
                else
                    sb.Append(c);
            }
            result.Add(sb.ToString());
            return result.ToArray();
        }

        /// <summary>
        /// Replaces each macro written between <paramref name="open"/> and <paramref name="close"/> (e.g. "{Name}") with what
        /// <paramref name="resolver"/> gives for the macro's text (null gives an empty text). An unclosed macro stays as written.
        /// </summary>
        public static string ResolveMacro(this string text, char open, char close, Func<string, string> resolver)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            var sb = new StringBuilder(text.Length);
            int position = 0;
            while (position < text.Length)
            {
                int start = text.IndexOf(open, position);
                int end = start < 0 ? -1 : text.IndexOf(close, start + 1);
                if (end < 0)
                    break;
                sb.Append(text, position, start - position);
                sb.Append(resolver(text.Substring(start + 1, end - start - 1)));
                position = end + 1;
            }
            sb.Append(text, position, text.Length - position);
            return sb.ToString();
        }

        internal const string BaseDigits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        /// <summary>
        /// Reads a number written in base 35 (digits 0-9 then A-Y, upper case; "-" first for negatives);
        /// false for an empty text, another character or a value beyond <see cref="int"/>.
        /// </summary>
        public static bool TryConvertFromBase35ToBase10(this string text, out int value)
        {
            const int fromBase = 35;
            value = 0;
            if (string.IsNullOrEmpty(text))
                return false;

            bool negative = text[0] == '-';
            int start = negative ? 1 : 0;
            if (start == text.Length)
                return false;

            long result = 0;
            for (int i = start; i < text.Length; i++)
            {
                int digit = BaseDigits.IndexOf(text[i]);
                if (digit < 0 || digit >= fromBase)
                    return false;
                result = result * fromBase + digit;
                if (result > (long)int.MaxValue + 1)
                    return false;
            }
            if (negative)
                result = -result;
            if (result < int.MinValue || result > int.MaxValue)
                return false;
            value = (int)result;
            return true;
        }

        /// <summary>
        /// Null for a null or empty text, else the text.
        /// </summary>
        public static string NullIfEmpty(this string text)
        {
            return string.IsNullOrEmpty(text) ? null : text;
        }

        /// <summary>
        /// True when the text holds something other than white space.
        /// </summary>
        public static bool HasContent(this string text)
        {
            return !string.IsNullOrWhiteSpace(text);
        }

        /// <summary>
        /// <see cref="string.Format(string, object[])"/> that gives the format itself when the arguments do not fit it.
        /// </summary>
        public static string ErrorSafeFormat(this string format, params object[] args)
        {
            if (format == null)
                return null;
            try
            {
                return string.Format(format, args);
            }
            catch (FormatException)
            {
                return format;
            }
        }

        /// <summary>
        /// Splits an identifier into words: "FirstName" gives "First Name", "first_name" gives "first name".
        /// </summary>
        public static string ToDisplayName(this string name)
        {
            if (string.IsNullOrEmpty(name))
                return name;

            var sb = new StringBuilder(name.Length + 8);
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (c == '_')
                {
                    if (sb.Length > 0 && sb[sb.Length - 1] != ' ')
                        sb.Append(' ');
                    continue;
                }
                if (sb.Length > 0 && sb[sb.Length - 1] != ' ')
                {
                    char p = name[i - 1];
                    bool upper = char.IsUpper(c);
                    if ((upper && (char.IsLower(p) || char.IsDigit(p)))
                        || (upper && char.IsUpper(p) && i + 1 < name.Length && char.IsLower(name[i + 1]))
                        || (char.IsDigit(c) && char.IsLetter(p)))
                        sb.Append(' ');
                }
                sb.Append(c);
            }
            return sb.ToString().Trim();
        }

        /// <summary>
        /// Makes an identifier of a text: its words joined, each starting with a capital letter, letters without
        /// diacritics, other characters dropped; "_" in front when it would start with a digit.
        /// </summary>
        public static string ToIdentifier(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            var sb = new StringBuilder(text.Length);
            bool newWord = true;
            foreach (char ch in text)
            {
                char c = ch.ToEnglishLetter();
                if ((char.IsLetterOrDigit(c) || c == '_') && c < 128)
                {
                    sb.Append(newWord ? char.ToUpperInvariant(c) : c);
                    newWord = false;
                }
                else
                    newWord = true;
            }
            if (sb.Length == 0 || char.IsDigit(sb[0]))
                sb.Insert(0, '_');
            return sb.ToString();
        }

        /// <summary>
        /// True when the text is an identifier: a letter or '_' first, then letters, digits and '_'.
        /// </summary>
        public static bool IsIdentifier(this string text)
        {
            if (string.IsNullOrEmpty(text) || !(char.IsLetter(text[0]) || text[0] == '_'))
                return false;
            foreach (char c in text)
                if (!char.IsLetterOrDigit(c) && c != '_')
                    return false;
            return true;
        }

        /// <summary>
        /// True when the text looks like one e-mail address (name@domain.tld).
        /// </summary>
        public static bool IsValidEmailAddress(this string text)
        {
            return !string.IsNullOrWhiteSpace(text)
                   && System.Text.RegularExpressions.Regex.IsMatch(text.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }
    }
}
