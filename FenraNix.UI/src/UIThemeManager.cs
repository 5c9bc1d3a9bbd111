/*
 * Holds the registered themes and the current one; switching the current theme applies it and
 * raises CurrentThemeChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FenraNix.UI.Styles;
using FenraNix.Utils;

namespace FenraNix.UI
{
    public class UIThemeManager
    {
        private readonly List<UITheme> m_themes;
        private UITheme _currentTheme;

        public event EventHandler CurrentThemeChanged;

        public IList<UITheme> Themes { get; }
        public UITheme CurrentTheme
        {
            // Until a theme is set, the first registered one is reported without being applied or
            // raising the event; with none registered, this is null.
            get => _currentTheme ?? m_themes.FirstOrDefault();
            set
            {
                Guard.ArgumentNotNull(value, nameof(value));

                // This is a reference comparison, so assigning the theme that is already current
                // neither reapplies it nor raises the event.
                if (_currentTheme != value)
                {
                    _currentTheme = value;
                    // The theme is applied before the event fires, so handlers see it already in
                    // effect.
                    _currentTheme.Apply();

                    OnCurrentThemeChanged();
                }
            }
        }

        public UIThemeManager()
        {
            m_themes = new List<UITheme>();
            Themes = new ReadOnlyCollection<UITheme>(m_themes);
        }

        public void RegisterTheme(UITheme theme)
        {
            Guard.ArgumentNotNull(theme, nameof(theme));

            // Registering the same theme twice is ignored.
            if (m_themes.Contains(theme))
                return;

            m_themes.Add(theme);
        }

        protected virtual void OnCurrentThemeChanged()
        {
            CurrentThemeChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
