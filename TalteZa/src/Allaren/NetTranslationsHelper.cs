using System;
using System.Collections.Concurrent;
using System.Globalization;

namespace Allaren
{
    /// <summary>
    /// Translates the app's texts (written in Polish) to the current UI culture through <see cref="TranslationsMap"/>;
    /// a text without a translation (or without a translations resource) is returned as written.
    /// </summary>
    public static class NetTranslationsHelper
    {
        private static readonly ConcurrentDictionary<string, TranslationsMap> s_maps = new ConcurrentDictionary<string, TranslationsMap>();

        public static string _TX(string text) => _TX(text, null);

        public static string TX(string text) => _TX(text, null);

        public static string _TX(string text, string context)
        {
            if (string.IsNullOrWhiteSpace(text))
                return text;

            var culture = CultureInfo.CurrentUICulture;
            if (culture.TwoLetterISOLanguageName == "pl" || culture.Equals(CultureInfo.InvariantCulture))
                return text;

            var map = s_maps.GetOrAdd(culture.Name, _ => CreateMap(culture));
            return map == null ? text : map.GetTranslatedText(text, out _, context);
        }

        private static TranslationsMap CreateMap(CultureInfo culture)
        {
            try
            {
                var map = new TranslationsMap(culture);
                map.ReloadTranslations();
                return map;
            }
            catch (Exception)
            {
                // No translations resource for this installation: the texts stay as written.
                return null;
            }
        }
    }
}
