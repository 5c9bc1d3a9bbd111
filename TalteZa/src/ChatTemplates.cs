/*
 * Builds the HTML for a chat control from resources embedded under
 * "TalteZa.Resources.ChatElements." in this class's assembly. CSS is wrapped in style tags and
 * JavaScript in script tags, and each piece is cached in a static field on its first non-empty
 * read. GetCompleteChatControlHtmlString fills the {COLORS}, {STYLES} and {SCRIPTS} placeholders
 * of Control.html. It rebuilds the page only when the dark-mode flag differs from the previous
 * call.
 */
using System;
using System.Reflection;
using FenraNix.UI.XamForms;
using Allaren.Framework;

internal static class ChatTemplates
{
    /// <summary>
    /// Dark-mode flag from the previous page build, compared to decide whether the cached page is
    /// still valid.
    /// </summary>
    private static bool _isDarkMode;

    private static string _styles;

    public static string Styles
    {
        get
        {
            // A null or empty result counts as not cached, so an empty resource is read again on
            // every access.
            if (string.IsNullOrEmpty(_styles))
            {
                var resourceString = GetChatResourceString("Styles.css");
                var blueColor = Allaren.AppColors.Blue.ToColor();
                // Replace changes every "@blue"; a color with R 10, G 20, B 30 becomes
                // rgb(10,20,30).
                resourceString = resourceString.Replace("@blue", string.Format("rgb({0},{1},{2})", blueColor.R, blueColor.G, blueColor.B));
                _styles = $"<style type='text/css'>{resourceString}</style>";
            }
            return _styles;
        }
    }

    private static string _chatColorsLight;

    public static string ChatColorsLight
    {
        get
        {
            if (string.IsNullOrEmpty(_chatColorsLight))
            {
                // Light palette, with the same "@blue" substitution as Styles.
                var resourceString = GetChatResourceString("ChatColorsLight.css");
                var blueColor = Allaren.AppColors.Blue.ToColor();
                resourceString = resourceString.Replace("@blue", string.Format("rgb({0},{1},{2})", blueColor.R, blueColor.G, blueColor.B));
                _chatColorsLight = $"<style type='text/css'>{resourceString}</style>";
            }
            return _chatColorsLight;
        }
    }

    private static string _chatColorsDark;

    public static string ChatColorsDark
    {
        get
        {
            if (string.IsNullOrEmpty(_chatColorsDark))
            {
                // Dark palette, with the same "@blue" substitution as Styles.
                var resourceString = GetChatResourceString("ChatColorsDark.css");
                var blueColor = Allaren.AppColors.Blue.ToColor();
                resourceString = resourceString.Replace("@blue", string.Format("rgb({0},{1},{2})", blueColor.R, blueColor.G, blueColor.B));
                _chatColorsDark = $"<style type='text/css'>{resourceString}</style>";
            }
            return _chatColorsDark;
        }
    }

    private static string _scripts;

    public static string Scripts
    {
        get
        {
            if (string.IsNullOrEmpty(_scripts))
            {
                var resourceString = GetChatResourceString("Scripts.js");
                // Unlike Extensions, Helpers, Templates and Message, this piece is wrapped in a
                // script tag here rather than by GetChatScriptResourceString.
                _scripts = $"<script type='text/javascript'>{resourceString}</script>";
            }
            return _scripts;
        }
    }

    private static string _scrollDownScript;

    public static string ScrollDownScript
    {
        get
        {
            if (string.IsNullOrEmpty(_scrollDownScript))
            {
                var resourceString = GetChatResourceString("ScrollDownScript.js");
                _scrollDownScript = $"<script type='text/javascript'>{resourceString}</script>";
            }
            return _scrollDownScript;
        }
    }

    private static string _control;

    public static string Control
    {
        get
        {
            if (string.IsNullOrEmpty(_control))
            {
                // Returned without a wrapper because it is the page template that holds the
                // placeholders.
                _control = GetChatResourceString("Control.html");
            }
            return _control;
        }
    }

    private static string _jquery;

    public static string JQuery
    {
        get
        {
            if (string.IsNullOrEmpty(_jquery))
            {
                var resourceString = GetChatResourceString("jQuery.3.3.1.min.js");
                _jquery = $"<script type='text/javascript'>{resourceString}</script>";
            }
            return _jquery;
        }
    }

    private static string _completeChatControlHtmlString;

    public static string GetCompleteChatControlHtmlString(bool isDarkMode)
    {
        // A change in mode drops the cached page so the other palette is inserted.
        if (_isDarkMode != isDarkMode)
        {
            _completeChatControlHtmlString = null;
        }

        _isDarkMode = isDarkMode;

        if (string.IsNullOrEmpty(_completeChatControlHtmlString))
        {
            _completeChatControlHtmlString = Control;
            _completeChatControlHtmlString = _completeChatControlHtmlString.Replace("{COLORS}", isDarkMode ? ChatColorsDark : ChatColorsLight);
            _completeChatControlHtmlString = _completeChatControlHtmlString.Replace("{STYLES}", Styles);
            // The six script blocks are concatenated in this fixed order into the single {SCRIPTS}
            // placeholder.
            _completeChatControlHtmlString = _completeChatControlHtmlString.Replace("{SCRIPTS}", string.Join("", JQuery, Helpers, Templates, Extensions, Message, Scripts));
        }

        return _completeChatControlHtmlString;
    }

    private static string _extensions;

    public static string Extensions
    {
        get
        {
            if (string.IsNullOrEmpty(_extensions))
            {
                // Already wrapped in a script tag by GetChatScriptResourceString.
                _extensions = GetChatScriptResourceString("Extensions.js");
            }
            return _extensions;
        }
    }

    private static string _helpers;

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

    private static string _templates;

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

    private static string _message;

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

    private static string GetChatResourceString(string resource)
    {
        // The resource name is the namespace prefix plus the file name, e.g.
        // "TalteZa.Resources.ChatElements.Styles.css".
        return ResourceHelper.GetResourceString(typeof(ChatTemplates).GetTypeInfo().Assembly, "TalteZa.Resources.ChatElements." + resource);
    }

    private static string GetChatScriptResourceString(string resourceName)
    {
        return $"<script type='text/javascript'>{GetChatResourceString(resourceName)}</script>";
    }
}
