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
        public static string Translate(this string text) => NetTranslationsHelper._TX(text);

        /// <summary>The translation of the text in <paramref name="context"/>; <paramref name="isTranslated"/> tells whether one was found (else the text comes back as written).</summary>
        public static string Translate(this string text, string context, out bool isTranslated)
        {
            var translated = NetTranslationsHelper._TX(text, context);
            isTranslated = !string.Equals(translated, text, System.StringComparison.Ordinal);
            return translated;
        }

        /// <summary>The text formatted with <paramref name="args"/>; the text as it is when its placeholders do not fit them.</summary>
        public static string SafeTranslationFormat(this string text, params object[] args)
        {
            try
            {
                return string.Format(text, args);
            }
            catch (System.FormatException)
            {
                return text;
            }
        }
    }
}
