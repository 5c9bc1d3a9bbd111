/*
 * Builds the chat control's HTML page from embedded resources and caches both the single files and
 * the finished page. Stylesheets are wrapped in style tags, with @blue replaced by the app's blue
 * colour. Scripts are wrapped in script tags. GetCompleteChatControlHtmlString puts these into the
 * {COLORS}, {STYLES} and {SCRIPTS} placeholders of Control.html. All caches are static and shared
 * by every instance, and they are dropped when the dark-mode flag changes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Allaren.Resources;
using Allaren.Utils;

namespace Allaren.Modules.Chat.UI
{
    class ChatResourcesManager : ResourceManager
    {
        // Trzymając pliki w stringu, nie musimy czytać ich za każdym razem z zasobów
        private static readonly IDictionary<string, string> s_files = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// The mode the cached page below was built for; compared on each call to decide whether
        /// the caches are still valid.
        /// </summary>
        private static bool _isDarkMode = false;
        private static string _completeChatControlHtmlString;
        public static ChatResourcesManager Default { get; } = new ChatResourcesManager();

        protected override string ResourcesDirectory => "Vendo.Modules.Chat.UI.Resources";

        #region Pliki


        #region Stylesheets

        /// <summary>
        /// Each of these properties returns the wrapped, processed text from the file cache after
        /// the first read.
        /// </summary>
        public string Styles => GetChatStyleResourceString("Styles.css");
        public string ChatColorsLight => GetChatStyleResourceString("ChatColorsLight.css");
        public string ChatColorsDark => GetChatStyleResourceString("ChatColorsDark.css");

        #endregion

        #region Javascripts
        public string Scripts => GetChatScriptResourceString("Scripts.js");
        public string JQuery => GetChatScriptResourceString("jQuery.3.3.1.min.js");
        public string ScrollDownScript => GetChatScriptResourceString("ScrollDownScript.js");
        public string Extensions => GetChatScriptResourceString("Extensions.js");
        public string Helpers => GetChatScriptResourceString("Helpers.js");
        public string Templates => GetChatScriptResourceString("Templates.js");
        public string Message => GetChatScriptResourceString("Message.js");
        #endregion

        /// <summary>
        /// Cached raw, with no tag wrapping or colour replacement, since it is the page template
        /// itself.
        /// </summary>
        public string Control => GetResourceAsString("Control.html");
        #endregion
        public string GetCompleteChatControlHtmlString(bool isDarkMode)
        {
            // Only a change of mode invalidates; repeated calls with the same flag return the same
            // cached string.
            if (_isDarkMode != isDarkMode)
            {
                _completeChatControlHtmlString = null;
                // Zerujemy pamięć, aby wczytać style na nowo
                s_files.Clear();
            }
            _isDarkMode = isDarkMode;

            // A null or empty page triggers a build, so an empty Control.html would be rebuilt on
            // every call.
            if (string.IsNullOrEmpty(_completeChatControlHtmlString))
            {
                _completeChatControlHtmlString = Control;

                _completeChatControlHtmlString = _completeChatControlHtmlString.Replace("{COLORS}", isDarkMode ? ChatColorsDark : ChatColorsLight);
                _completeChatControlHtmlString = _completeChatControlHtmlString.Replace("{STYLES}", Styles);
                // Inline scripts run in string order, so jQuery comes first and Scripts.js last,
                // after every file it follows.
                _completeChatControlHtmlString = _completeChatControlHtmlString.Replace("{SCRIPTS}", string.Join("", JQuery, Helpers, Templates, Extensions, Message, Scripts));
            }
            return _completeChatControlHtmlString;
        }
        #region Metody
        private string GetChatStyleResourceString(string resourceName)
        {
            return GetResourceAsString(resourceName,
                resource =>
                {
                    // The colour is read only when a stylesheet is first loaded; a later change of
                    // AppColors.Blue shows only after the caches are cleared by a mode switch.
                    var color = AppColors.Blue.ToColor();
                    return "<style type='text/css'>" + resource.Replace(
                        "@blue", $"rgb({color.R},{color.G},{color.B})") +
                     "</style>";
                });
        }
        private string GetChatScriptResourceString(string resourceName)
        {
            return "<script type='text/javascript'>" + GetResourceAsString(resourceName) + "</script>";
        }
        private string GetResourceAsString(string nameWithExtension, Func<string, string> processResourceDelegate = null)
        {
            // The key is the file name alone and the stored value is the processed text, so the
            // delegate runs once per file until the cache is cleared.
            if (s_files.TryGetValue(nameWithExtension, out var resource))
                return resource;

            resource = base.GetResourceAsString(nameWithExtension);
            // Two threads missing the cache at once may both load the file; the concurrent
            // dictionary keeps the last write.
            return s_files[nameWithExtension] = processResourceDelegate != null ? processResourceDelegate(resource) : resource;
        }

        #endregion

    }
}
