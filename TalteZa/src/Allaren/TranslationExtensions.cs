namespace Allaren
{
    /// <summary>
    /// The translation of a text as an extension of the text ("Zapisz"._TX()); see <see cref="NetTranslationsHelper"/>.
    /// </summary>
    public static class TranslationExtensions
    {
        public static string _TX(this string text) => NetTranslationsHelper._TX(text);
        public static string TX(this string text) => NetTranslationsHelper._TX(text);
        public static string Tx(this string text) => NetTranslationsHelper._TX(text);
        public static string T(this string text) => NetTranslationsHelper._TX(text);
        public static string _Translate(this string text) => NetTranslationsHelper._TX(text);

        /// <summary>The text formatted with <paramref name="args"/>; a text whose placeholders do not fit (a translation gone wrong) comes back as written.</summary>
        public static string SafeTranslationFormat(this string format, params object[] args)
        {
            try
            {
                return string.Format(format, args);
            }
            catch (System.FormatException)
            {
                return format;
            }
        }

        /// <summary>The translation of the text in <paramref name="context"/>; <paramref name="isTranslated"/> tells whether one was found (else the text comes back as written).</summary>
        public static string Translate(this string text, string context, out bool isTranslated)
        {
            var translated = NetTranslationsHelper._TX(text, context);
            isTranslated = !string.Equals(translated, text, System.StringComparison.Ordinal);
            return translated;
        }
    }
}
