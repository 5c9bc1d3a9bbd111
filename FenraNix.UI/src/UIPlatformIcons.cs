/*
 * Maps icon names to platform icons through an ordered chain of resolvers. The first resolver is
 * always the built-in dictionary lookup, and later ones are added with RegisterResolver. Names are
 * lowered before they are stored or looked up, so matching ignores case. The first lookup that
 * misses fills the dictionary with default icons, but SetDefaultIcon never overwrites a name
 * already set with SetIcon, so custom icons set beforehand win over the defaults. The static
 * properties and the message and status helpers return UIPlatformIcon tokens that carry a name,
 * not the resolved icon itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FenraNix.UI.Components;

namespace FenraNix.UI
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class UIPlatformIcons
    {
        /// <summary>
        /// Keys are always lowercase. A value is either an icon object or a Func&lt;object&gt; that
        /// produces one when the name is looked up.
        /// </summary>
        private readonly Dictionary<string, object> _icons = new Dictionary<string, object>();
        private readonly List<Func<string, object>> _resolvers = new List<Func<string, object>>();
        /// <summary>
        /// Becomes true after the first dictionary miss, so defaults are prepared at most once per
        /// instance.
        /// </summary>
        private bool _defaultsPrepared;

        /// <summary>
        /// GetIcon receives the property name through CallerMemberName, so Add yields a token named
        /// "Add". Every read creates a new token.
        /// </summary>
        public static object Add => GetIcon();
        public static object AddGroup => GetIcon();
        public static object AddChild => GetIcon();
        public static object Save => GetIcon();
        public static object Remove => GetIcon();
        public static object Clear => GetIcon();
        public static object Search => GetIcon();
        public static object Edit => GetIcon();
        public static object Functions => GetIcon();
        public static object ContentCopy => GetIcon();
        public static object FileDownload => GetIcon();
        public static object ArrowBack => GetIcon();
        public static object ArrowRight => GetIcon();
        public static object ArrowUp => GetIcon();
        public static object ArrowDown => GetIcon();
        public static object Check => GetIcon();
        public static object More => GetIcon();
        public static object ExpandMore => GetIcon();
        public static object ExpandLess => GetIcon();

        public static object Success => GetIcon();
        public static object Information => GetIcon();
        public static object Warning => GetIcon();
        public static object Error => GetIcon();

        public static object DefaultForCommand => GetIcon();

        public object this[string iconName]
        {
            get
            {
                if (string.IsNullOrWhiteSpace(iconName))
                    return null;

                // Resolvers are tried in the order they were added. The first non-null answer ends
                // the search, even when a stored Func then returns null.
                for (var i = 0; i < _resolvers.Count; i++)
                {
                    var result = _resolvers[i](iconName);
                    if (result != null)
                        return result is Func<object> f ? f() : result;
                }

                return null;
            }
        }

        public UIPlatformIcons()
        {
            // Registering the dictionary lookup here means any custom resolver is only consulted
            // when the dictionary has no entry for the name.
            _resolvers.Add(GetRegisteredIcon);
        }

        public void RegisterResolver(Func<string, object> resolver)
        {
            if (resolver == null)
                throw new ArgumentNullException(nameof(resolver));

            _resolvers.Add(resolver);
        }
        private object GetRegisteredIcon(string iconName)
        {
            iconName = iconName.ToLower();

            if (!_icons.TryGetValue(iconName, out var result))
            {
                // Once the defaults have been prepared, a miss returns null at once instead of
                // preparing them again.
                if (_defaultsPrepared)
                    return null;

                _defaultsPrepared = true;
                // The flag is set before preparing, so a lookup made during preparation cannot
                // start it a second time.
                PrepareDefaultIcons();

                if (!_icons.TryGetValue(iconName, out result))
                    return null;
            }

            return result;
        }

        protected static object GetIcon([CallerMemberName] string propertyName = null) => new UIPlatformIcon(propertyName);

        public void SetIcon(string name, Func<object> iconProvider) => SetIcon(name, (object)iconProvider);
        /// <summary>
        /// Unlike SetDefaultIcon, this overwrites any existing entry. Called after the defaults
        /// exist, it replaces a default, for example SetIcon("ADD", x) replaces the "add" entry.
        /// </summary>
        public void SetIcon(string name, object icon)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("Value cannot be null or empty.", nameof(name));

            name = name.ToLower();
            _icons[name] = icon ?? throw new ArgumentNullException(nameof(icon));
        }

        /// <summary>
        /// Overrides may register more defaults. Because SetDefaultIcon skips existing keys, names
        /// already set with SetIcon keep their custom icons.
        /// </summary>
        protected virtual void PrepareDefaultIcons()
        {
            SetDefaultIcon(nameof(Add), MaterialLightIcon.Add);
            SetDefaultIcon(nameof(AddGroup), MaterialLightIcon.AddCircle);
            SetDefaultIcon(nameof(AddChild), MaterialLightIcon.AddCircleOutline);
            SetDefaultIcon(nameof(Save), MaterialLightIcon.Save);
            SetDefaultIcon(nameof(Remove), MaterialLightIcon.Remove);
            SetDefaultIcon(nameof(Clear), MaterialLightIcon.Clear);
            SetDefaultIcon(nameof(Search), MaterialLightIcon.Search);
            SetDefaultIcon(nameof(Edit), MaterialLightIcon.Edit);
            SetDefaultIcon(nameof(Functions), MaterialLightIcon.MoreHoriz);
            SetDefaultIcon(nameof(ContentCopy), MaterialLightIcon.ContentCopy);
            SetDefaultIcon(nameof(FileDownload), MaterialLightIcon.FileDownload);
            SetDefaultIcon(nameof(ArrowBack), MaterialLightIcon.ArrowBack);
            SetDefaultIcon(nameof(ArrowRight), MaterialLightIcon.ArrowForward);
            SetDefaultIcon(nameof(ArrowUp), MaterialLightIcon.ArrowUpward);
            SetDefaultIcon(nameof(ArrowDown), MaterialLightIcon.ArrowDownward);
            SetDefaultIcon(nameof(Check), MaterialLightIcon.Check);
            SetDefaultIcon(nameof(More), MaterialLightIcon.MoreHoriz);
            SetDefaultIcon(nameof(ExpandMore), MaterialLightIcon.ExpandMore);
            SetDefaultIcon(nameof(ExpandLess), MaterialLightIcon.ExpandLess);

            SetDefaultIcon(nameof(Success), MaterialLightIcon.Check);
            SetDefaultIcon(nameof(Information), MaterialLightIcon.InfoOutline);
            SetDefaultIcon(nameof(Warning), MaterialLightIcon.Warning);
            SetDefaultIcon(nameof(Error), MaterialLightIcon.Error);
        }
        protected void SetDefaultIcon(string name, Func<object> iconProvider) => SetDefaultIcon(name, (object)iconProvider);
        protected void SetDefaultIcon(string name, object icon)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("Value cannot be null or empty.", nameof(name));

            name = name.ToLower();
            // An existing key is kept, so calling this twice for one name keeps the first icon.
            if (_icons.ContainsKey(name))
                return;

            _icons[name] = icon ?? throw new ArgumentNullException(nameof(icon));
        }

        /// <summary>
        /// Both switches map the four severities to the static tokens, so a Success message and a
        /// Success status get tokens with the same name. Any other value gives null.
        /// </summary>
        internal object GetMessageIcon(UIMessageType stateType)
        {
            return stateType switch
            {
                UIMessageType.Success => Success,
                UIMessageType.Information => Information,
                UIMessageType.Warning => Warning,
                UIMessageType.Error => Error,
                _ => null
            };
        }

        internal object GetStatusIcon(DataStateType stateType)
        {
            return stateType switch
            {
                DataStateType.Success => Success,
                DataStateType.Information => Information,
                DataStateType.Warning => Warning,
                DataStateType.Error => Error,
                _ => null
            };
        }
    }
}
