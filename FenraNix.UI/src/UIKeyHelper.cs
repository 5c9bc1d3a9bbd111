/*
 * Converts hotkey text such as "Ctrl+Shift+F5" into one combined UIKey flag value, and converts a
 * UIKey back into text. Parse lowercases the input and splits it on '+' or spaces. It then ORs in
 * one UIKey per token and gives up with null at the first token it does not know. ToString writes
 * the modifiers first, in the fixed order Ctrl, Shift, Alt, joined by '+' for display. ToCode
 * joins the same parts with spaces and lowercases them, so "ctrl shift f5" reads back through
 * Parse.
 */
using System;
using System.Globalization;
using System.Text;

namespace FenraNix.UI
{
    internal static class UIKeyHelper
    {
        /// <summary>
        /// Returns null for null or empty input, for input with no tokens, for any unknown token,
        /// and when the tokens add up to UIKey.None. Token order does not matter because each token
        /// is ORed in.
        /// </summary>
        public static UIKey? Parse(string hotHey)
        {
            if (string.IsNullOrEmpty(hotHey))
                return null;

            // Separate
            hotHey = hotHey.ToLowerInvariant().Replace("++", "+plus").Replace("+", " ");

            // RemoveEmptyEntries drops the gaps left by doubled separators. Input made only of
            // separators, such as "+", ends up with no tokens and returns null at the next check.
            var keys = hotHey.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (keys.Length == 0)
                return null;

            // Convert
            var key = UIKey.None;
            foreach (var k in keys)
            {
                // A one-character token is either a punctuation key, for which both its shifted
                // and unshifted symbol are accepted, or a letter or digit.
                if (k.Length == 1)
                {
                    var c = k[0];
                    // Character or number
                    switch (c)
                    {
                        case '`':
                        case '~': key |= UIKey.Oem3; break;
                        case '+':
                        case '=': key |= UIKey.OemPlus; break;
                        case '-':
                        case '_': key |= UIKey.OemMinus; break;
                        case ';':
                        case ':': key |= UIKey.Oem1; break;
                        case '/':
                        case '?': key |= UIKey.Oem2; break;
                        case '[':
                        case '{': key |= UIKey.Oem4; break;
                        case '\\':
                        case '|': key |= UIKey.Oem5; break;
                        case ']':
                        case '}': key |= UIKey.Oem6; break;
                        case '.':
                        case '>': key |= UIKey.OemPeriod; break;
                        case ',':
                        case '<': key |= UIKey.Oemcomma; break;
                        case '\'':
                        case '"': key |= UIKey.OemQuotes; break;

                        // Letters and digits are taken as offsets from UIKey.A and UIKey.D0, so
                        // "c" gives UIKey.A + 2 and "7" gives UIKey.D0 + 7. Any other single
                        // character fails the whole parse.
                        default:
                            // For alphanumeric we can use
                            // upper case. Other situations is not handling
                            if (c >= 'a' && c <= 'z')
                                key |= UIKey.A + (c - 'a');
                            else if (c >= '0' && c <= '9')
                                key |= UIKey.D0 + (c - '0');
                            else
                                return null;
                            break;
                    }
                }
                else
                {
                    // Tokens longer than one character are key names, and several spellings are
                    // accepted for the same key, such as "back"/"backspace" or
                    // "up"/"arrowup"/"uparrow".
                    switch (k)
                    {
                        // Modifiers are separate flags, so "ctrl alt" ORs both of them into the
                        // result.
                        case "ctrl": key |= UIKey.Control; break;
                        case "alt": key |= UIKey.Alt; break;
                        case "shift": key |= UIKey.Shift; break;

                        case "tab": key |= UIKey.Tab; break;
                        case "capslock": key |= UIKey.CapsLock; break;
                        case "pause":
                        case "pausebreak": key |= UIKey.Pause; break;
                        case "back":
                        case "backspace": key |= UIKey.Back; break;

                        case "up":
                        case "arrowup":
                        case "uparrow": key |= UIKey.Up; break;
                        case "down":
                        case "arrowdown":
                        case "downarrow": key |= UIKey.Down; break;
                        case "left":
                        case "arrowleft":
                        case "leftarrow": key |= UIKey.Left; break;
                        case "right":
                        case "arrowright":
                        case "rightarrow": key |= UIKey.Right; break;

                        case "prior":
                        case "pageup": key |= UIKey.Prior; break;
                        case "next":
                        case "pagedown": key |= UIKey.Next; break;
                        case "home": key |= UIKey.Home; break;
                        case "end": key |= UIKey.End; break;
                        case "insert": key |= UIKey.Insert; break;
                        case "delete": key |= UIKey.Delete; break;

                        case "return":
                        case "enter": key |= UIKey.Return; break;
                        case "escape": key |= UIKey.Escape; break;
                        case "space": key |= UIKey.Space; break;

                        case "plus": key |= UIKey.OemPlus; break;
                        case "minus": key |= UIKey.OemMinus; break;

                        // For "f5" the code parses 5 and gives UIKey.F1 + 4. "f0", "f25" and "fx"
                        // fail the number or range check, and the whole parse returns null. A bare
                        // "f" never reaches this case because it is one character, so it maps to
                        // the letter F.
                        default:
                            // Handle: [F1..F24]
                            if (k[0] == 'f' && int.TryParse(k.Substring(1), out var fnum) && fnum >= 1 && fnum <= 24)
                                key |= UIKey.F1 + (fnum - 1);
                            else
                                return null;
                            break;
                    }
                }
            }

            // The nullable result lets callers tell "no hotkey" apart from a real key.
            return key == UIKey.None ? (UIKey?)null : key;
        }

        /// <summary>
        /// Gives the lowercase, space-separated form that Parse reads back: Ctrl+Shift+A gives
        /// "ctrl shift a". Named keys take their enum name, so Return gives "return", which Parse
        /// accepts.
        /// </summary>
        public static string ToCode(UIKey key) => ToStringCore(key, true).ToLowerInvariant();
        /// <summary>
        /// Gives the display form, with '+' separators and the enum's own casing, for example
        /// "Ctrl+Alt+Delete".
        /// </summary>
        public static string ToString(UIKey key) => ToStringCore(key, false);

        private static string ToStringCore(UIKey key, bool forCode)
        {
            // Modifier = extract only ctrl, shift, alt keys
            var mod = (key & (UIKey.Control | UIKey.Shift | UIKey.Alt));
            // Holds everything except the three modifier bits, which is the main key that the
            // switch below names.
            var number = key & ~(UIKey.Control | UIKey.Shift | UIKey.Alt);

            var sb = new StringBuilder();
            if ((mod & UIKey.Control) == UIKey.Control)
            {
                sb.Append("Ctrl");
                sb.Append(forCode ? ' ' : '+');
            }
            if ((mod & UIKey.Shift) == UIKey.Shift)
            {
                sb.Append("Shift");
                sb.Append(forCode ? ' ' : '+');
            }
            if ((mod & UIKey.Alt) == UIKey.Alt)
            {
                sb.Append("Alt");
                sb.Append(forCode ? ' ' : '+');
            }

            // Key
            switch (number)
            {
                // OEM keys print their unshifted symbol, so OemPlus shows "=" and not "+". This
                // keeps the '+' separator unambiguous and matches symbols that Parse accepts.
                case UIKey.OemPlus: sb.Append("="); break;
                case UIKey.OemMinus: sb.Append("-"); break;
                case UIKey.OemPeriod: sb.Append("."); break;
                case UIKey.Oemcomma: sb.Append(","); break;
                case UIKey.Oem1: sb.Append(";"); break;
                case UIKey.Oem2: sb.Append("/"); break;
                case UIKey.Oem5: sb.Append("\\"); break;
                case UIKey.Oem4: sb.Append("["); break;
                case UIKey.Oem6: sb.Append("]"); break;
                case UIKey.OemQuotes: sb.Append("'"); break;
                case UIKey.Oem3: sb.Append("`"); break;
                // Function keys print as "F" plus their position, so F1 + 11 gives "F12". Digit
                // keys print as a bare number, and any other key falls back to its enum name
                // through Append(object).
                default:
                    // Function
                    if (number >= UIKey.F1 && number <= UIKey.F24)
                        sb.Append("F" + ((int)number - (int)UIKey.F1 + 1));
                    // Numbers
                    else if (number >= UIKey.D0 && number <= UIKey.D9)
                        sb.Append(((int)number - 48).ToString(CultureInfo.InvariantCulture));
                    else
                        sb.Append(number);
                    break;
            }

            return sb.ToString();
        }
    }
}
