using System.Text;

namespace ELMEVEX.Utils
{
    public static class TextUtils
    {
        /// <summary>
        /// The text with its letters' diacritic marks taken off ("Zażółć" -> "Zazolc"); null stays null.
        /// </summary>
        public static string RemoveDiacritics(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            var sb = new StringBuilder(text.Length);
            foreach (char c in text)
                sb.Append(c.ToEnglishLetter());
            return sb.ToString();
        }
    }
}
