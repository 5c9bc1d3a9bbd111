/*
 * Builds the HTML page for the chat view from embedded resources and caches each piece in a static
 * field after its first load. CSS pieces are wrapped in a style tag and scripts in a script tag.
 * The color sheets and the main styles also swap every @blue token for the app's blue color as an
 * rgb() value. GetCompleteChatControlHtmlString fills the {COLORS}, {STYLES} and {SCRIPTS}
 * placeholders of Control.html. It keeps the finished page until it is called with a different
 * dark mode flag.
 */
using System.Reflection;
using Allaren.Framework;
using Allaren.Utils;
using Allaren.Utils.Core;
using Allaren.Utils.Expressions;

namespace Allaren.Modules.Chat.UI.ViewModels
{
    internal static class ChatTemplates
    {
        /// <summary>
        /// Mode the cached page was built for; a call with the other mode discards that page.
        /// </summary>
        private static bool _isDarkMode;

        private static string _styles;
        private static string _chatColorsLight;
        private static string _chatColorsDark;
        private static string _scripts;
        private static string _scrollDownScript;
        private static string _control;
        private static string _jquery;
        /// <summary>
        /// Finished page; a null or empty value means it is rebuilt on the next call.
        /// </summary>
        private static string _completeChatControlHtmlString;
        private static string _extensions;
        private static string _templates;
        private static string _helpers;
        private static string _message;

        public static string Styles
        {
            get
            {
                if (string.IsNullOrEmpty(_styles))
                {
                    var styles = GetChatResourceString("Styles.css");
                    var color = AppColors.Blue.ToColor();
                    // Example: a blue of R=0, G=120, B=215 turns each @blue into rgb(0,120,215).
                    styles = styles.Replace("@blue", $"rgb({color.R},{color.G},{color.B})");
                    _styles = $"<style type='text/css'>{styles}</style>";
                }

                return _styles;
            }
        }

        public static string ChatColorsLight
        {
            get
            {
                if (string.IsNullOrEmpty(_chatColorsLight))
                {
                    var styles = GetChatResourceString("ChatColorsLight.css");
                    var color = AppColors.Blue.ToColor();
                    styles = styles.Replace("@blue", $"rgb({color.R},{color.G},{color.B})");
                    _chatColorsLight = $"<style type='text/css'>{styles}</style>";
                }

                return _chatColorsLight;
            }
        }

        public static string ChatColorsDark
        {
            get
            {
                if (string.IsNullOrEmpty(_chatColorsDark))
                {
                    // The dark sheet gets the same blue replacement as the light one; only the
                    // resource file differs.
                    var styles = GetChatResourceString("ChatColorsDark.css");
                    var color = AppColors.Blue.ToColor();
                    styles = styles.Replace("@blue", $"rgb({color.R},{color.G},{color.B})");
                    _chatColorsDark = $"<style type='text/css'>{styles}</style>";
                }

                return _chatColorsDark;
            }
        }

        public static string Scripts
        {
            get
            {
                if (string.IsNullOrEmpty(_scripts))
                {
                    var scripts = GetChatResourceString("Scripts.js");
                    _scripts = $"<script type='text/javascript'>{scripts}</script>";
                }

                return _scripts;
            }
        }

        public static string JQuery
        {
            get
            {
                if (string.IsNullOrEmpty(_jquery))
                {
                    var scripts = GetChatResourceString("jQuery.3.3.1.min.js");
                    _jquery = $"<script type='text/javascript'>{scripts}</script>";
                }

                return _jquery;
            }
        }

        public static string ScrollDownScript
        {
            get
            {
                if (string.IsNullOrEmpty(_scrollDownScript))
                {
                    var scripts = GetChatResourceString("ScrollDownScript.js");
                    _scrollDownScript = $"<script type='text/javascript'>{scripts}</script>";
                }

                return _scrollDownScript;
            }
        }

        public static string Control
        {
            get
            {
                // Control is stored unwrapped, so if the resource were empty the check would fail
                // every time and the resource would be read again on each access.
                if (string.IsNullOrEmpty(_control))
                {
                    _control = GetChatResourceString("Control.html");
                }

                return _control;
            }
        }

        /// <summary>
        /// Extensions, Helpers, Templates and Message come back already wrapped in a script tag by
        /// GetChatScriptResourceString.
        /// </summary>
        public static string Extensions
        {
            get
            {
                if (string.IsNullOrEmpty(_extensions))
                {
                    _extensions = GetChatScriptResourceString("Extensions.js");
                }

                return _extensions;
            }
        }

        public static string Helpers
        {
            get
            {
                if (string.IsNullOrEmpty(_helpers))
                {
                    _helpers = GetChatScriptResourceString("Helpers.js");
                }

                return _helpers;
            }
        }

        public static string Templates
        {
            get
            {
                if (string.IsNullOrEmpty(_templates))
                {
                    _templates = GetChatScriptResourceString("Templates.js");
                }

                return _templates;
            }
        }

        public static string Message
        {
            get
            {
                if (string.IsNullOrEmpty(_message))
                {
                    _message = GetChatScriptResourceString("Message.js");
                }

                return _message;
            }
        }

        public static string GetCompleteChatControlHtmlString(bool isDarkMode)
        {
            // Example: a call with true after a call with false drops the cached page and rebuilds
            // it with ChatColorsDark. A repeat call with true then returns the cached string
            // unchanged.
            if (_isDarkMode != isDarkMode)
                _completeChatControlHtmlString = null;
            _isDarkMode = isDarkMode;

            if (string.IsNullOrEmpty(_completeChatControlHtmlString))
            {
                // Each placeholder is replaced in turn; Replace swaps every occurrence and leaves
                // the text as it is when the placeholder is absent.
                _completeChatControlHtmlString = Control;
                _completeChatControlHtmlString = _completeChatControlHtmlString.Replace("{COLORS}", isDarkMode ? ChatColorsDark : ChatColorsLight);
                _completeChatControlHtmlString = _completeChatControlHtmlString.Replace("{STYLES}", Styles);
                // The script tags are joined in this fixed order, jQuery first, with no separator
                // between them.
                _completeChatControlHtmlString = _completeChatControlHtmlString.Replace("{SCRIPTS}",
                    string.Join("", JQuery, Helpers, Templates, Extensions, Message, Scripts));
            }

            return _completeChatControlHtmlString;
        }

        private static string GetChatResourceString(string resource)
        {
            // The name gets the chat resources namespace as a prefix and is read from the assembly
            // that contains ChatTemplates.
            return ResourceHelper.GetResourceString(typeof(ChatTemplates).GetTypeInfo().Assembly, "Allaren.Modules.Chat.UI.Resources." + resource);
        }
        private static string GetChatScriptResourceString(string resourceName)
        {
            return $"<script type='text/javascript'>{GetChatResourceString(resourceName)}</script>";
        }
    }
}
