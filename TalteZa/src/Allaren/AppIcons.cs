/*
 * Serves the app's icons by name. Each static property returns an IconItem named after the
 * property, created on first read and cached so that later reads return the same instance. GetIcon
 * turns a name string into one of these icons by finding a matching public static property through
 * reflection, ignoring case. IconProvider exposes that same lookup to code that expects an
 * IImageProvider.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.CompilerServices;
using ELMEVEX.Drawing;
using FenraNix.UI.Drawing;

namespace Allaren
{
    /// <summary>
    /// The app's icons, by name ([UIIcon(typeof(AppIcons), nameof(AppIcons.Add))]). The icons are blank placeholders:
    /// icon items with a name and no image of their own.
    /// </summary>
    public static class AppIcons
    {
        /// <summary>
        /// Keyed by the calling property's name. OrdinalIgnoreCase means names that differ only in
        /// case would share one IconItem, which matches GetIcon's case-insensitive lookup.
        /// </summary>
        private static readonly ConcurrentDictionary<string, IconItem> s_icons = new ConcurrentDictionary<string, IconItem>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Hands out an icon by its name (<see cref="GetIcon"/>), for image properties that take an image provider.</summary>
        public static IImageProvider IconProvider { get; } = new AppIconProvider();

        /// <summary>
        /// Each property calls Icon with no argument, so CallerMemberName supplies the property's
        /// own name; reading Add asks for "Add". Renaming a property therefore renames its icon.
        /// </summary>
        public static IconItem Add => Icon();
        public static IconItem ArrowDownward => Icon();
        public static IconItem ArrowUpward => Icon();
        public static IconItem Articles => Icon();
        public static IconItem Back => Icon();
        public static IconItem Calculator => Icon();
        public static IconItem CalendarCheck => Icon();
        public static IconItem Call => Icon();
        public static IconItem CashRegister => Icon();
        public static IconItem ChartLine => Icon();
        public static IconItem Chat => Icon();
        public static IconItem Clear => Icon();
        public static IconItem Clients => Icon();
        public static IconItem Clipboard => Icon();
        public static IconItem Close => Icon();
        public static IconItem Collector => Icon();
        public static IconItem Delete => Icon();
        public static IconItem Documents => Icon();
        public static IconItem Edit => Icon();
        public static IconItem Email => Icon();
        public static IconItem Error => Icon();
        public static IconItem Filter => Icon();
        public static IconItem FilterCenterFocus => Icon();
        public static IconItem FilterDefault => Icon();
        public static IconItem Gps => Icon();
        public static IconItem Group => Icon();
        public static IconItem GroupAdd => Icon();
        public static IconItem History => Icon();
        public static IconItem Houzz => Icon();
        public static IconItem Image => Icon();
        public static IconItem Inbox => Icon();
        public static IconItem Keyboard => Icon();
        public static IconItem Layers => Icon();
        public static IconItem Lightbulb => Icon();
        public static IconItem List => Icon();
        public static IconItem ListCheck => Icon();
        public static IconItem LoadListLayout => Icon();
        public static IconItem Logo => Icon();
        public static IconItem LogoWithText => Icon();
        public static IconItem Logout => Icon();
        public static IconItem Map => Icon();
        public static IconItem Minus => Icon();
        public static IconItem Money => Icon();
        public static IconItem Navigation => Icon();
        public static IconItem Offline => Icon();
        public static IconItem Ok => Icon();
        public static IconItem Online => Icon();
        public static IconItem Paperclip => Icon();
        public static IconItem Payments => Icon();
        public static IconItem Play => Icon();
        public static IconItem Print => Icon();
        public static IconItem Process => Icon();
        public static IconItem Project => Icon();
        public static IconItem Refresh => Icon();
        public static IconItem Report => Icon();
        public static IconItem Save => Icon();
        public static IconItem SaveListLayout => Icon();
        public static IconItem Scanner => Icon();
        public static IconItem Search => Icon();
        public static IconItem Settings => Icon();
        public static IconItem SignIn => Icon();
        public static IconItem Sms => Icon();
        public static IconItem Star => Icon();
        public static IconItem Stop => Icon();
        public static IconItem Synchronize => Icon();
        public static IconItem Tasks => Icon();
        public static IconItem TestApi => Icon();
        public static IconItem ThList => Icon();
        public static IconItem Today => Icon();
        public static IconItem Users => Icon();
        public static IconItem VerticalAlignBottom => Icon();
        public static IconItem VerticalAlignTop => Icon();
        public static IconItem Warehouse => Icon();
        public static IconItem Wrench => Icon();

        /// <summary>The icon of that name, or null when the app has none.</summary>
        public static object GetIcon(string name)
        {
            // Null or empty returns null before reflection; GetProperty throws on a null name.
            if (string.IsNullOrEmpty(name))
                return null;

            // IgnoreCase lets "add" find Add. Only public static properties are searched, so
            // "IconProvider" is found but then fails the IconItem type check and yields null.
            var property = typeof(AppIcons).GetProperty(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            // Reading the property runs Icon and the cache, so the result is the same IconItem
            // instance the property itself hands out.
            return property?.PropertyType == typeof(IconItem) ? (IconItem)property.GetValue(null) : null;
        }

        /// <summary>
        /// Alias of GetIcon with identical behaviour.
        /// </summary>
        public static object GetIconByName(string name) => GetIcon(name);

        /// <summary>
        /// Under concurrent first reads GetOrAdd may run the factory more than once, but only one
        /// IconItem is stored and every caller gets that one.
        /// </summary>
        private static IconItem Icon([CallerMemberName] string name = null)
        {
            return s_icons.GetOrAdd(name, x => new IconItem(x, true));
        }

        private sealed class AppIconProvider : IImageProvider
        {
            /// <summary>
            /// A value that is not a string becomes null through the as cast and so yields null.
            /// </summary>
            public object GetImage(object value) => GetIcon(value as string);
        }
    }
}
