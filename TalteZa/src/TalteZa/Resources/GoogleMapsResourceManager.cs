/*
 * Builds one self-contained HTML page for a map view. The CSS and JavaScript embedded resources
 * are inlined into placeholders in the HTML template, and the API key from the current settings is
 * inserted into its own placeholder.
 */
using TalteZa.Data.Settings;

namespace TalteZa.Resources
{
    public class GoogleMapsResourceManager : ResourceManager
    {

        public static string GoogleGeoApiKey { get => SettingsManager.Current.GoogleMapsApiKey; }

        #region GoogleMapsResources

        public static string GoogleMapsHtml { get => GetGoogleMapsResourceAsString("GoogleMaps.html"); }
        public static string GoogleMapsCss { get => GetGoogleMapsResourceAsString("GoogleMaps.css"); }
        public static string GoogleMapsJs { get => GetGoogleMapsResourceAsString("GoogleMaps.js"); }

        public static string GoogleMapsFullDocument
        {
            get
            {
                string apiKey = GoogleGeoApiKey;

                if (string.IsNullOrEmpty(apiKey))
                {
                    // An empty key becomes "-", so the placeholder is never left blank.
                    apiKey = "-";
                }

                // The key is replaced after the styles and scripts are inlined, so a
                // {GOOGLE_API_KEY} token inside the CSS or JS is filled in as well.
                return GoogleMapsHtml
                    .Replace("{STYLES}", $"<style type=\"text/css\">{GoogleMapsCss}</style>")
                    .Replace("{SCRIPTS}", $"<script type=\"text/javascript\">{GoogleMapsJs}</script>")
                    .Replace("{GOOGLE_API_KEY}", $"{apiKey}")
                    ;
            }
        }

        private static string GetGoogleMapsResourceAsString(string nameWithExtension)
        {
            // For example, "GoogleMaps.js" becomes "GoogleMaps.GoogleMaps.js" here, and the base
            // class then looks up "TalteZa.Resources.GoogleMaps.GoogleMaps.js".
            return GetResourceAsString($"GoogleMaps.{nameWithExtension}");
        }

        #endregion

    }
}
