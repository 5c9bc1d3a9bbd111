/*
 * Turns a core lookup control into an editor whose value is a key. Setting Value or ItemLookup
 * resolves the display text at once, through ItemLookup and then GetText. The core's
 * SearchRequested opens DataSource in a window and reads the chosen item from it, and
 * ClearRequested sets the value to null. ValueChanged is raised only for these two user actions,
 * never when Value is set from code.
 */
using System;
using FenraNix.UI.Components;
using FenraNix.UI.Controls.Editors;
using FenraNix.Utils;

namespace FenraNix.UI.Controls.BindingWrappers
{
    /// <summary>
    /// A lookup editor made of a platform's core lookup control: the value is a key, the control shows the text of the item
    /// that ItemLookup finds for it (DisplayProvider, DisplayMember or the item's text).
    /// </summary>
    internal class BindingLookupControl : ILookupEditControl
    {
        private object _value;
        private IItemLookup _itemLookup;

        public event EventHandler ValueChanged;

        private ILookupEditCoreControl Core { get; }

        public IControlVisualController VisualController => Core.VisualController;

        public object Value
        {
            get => _value;
            set
            {
                if (Equals(_value, value))
                    return;

                _value = value;
                RefreshText();
            }
        }
        public bool ReadOnly
        {
            get => Core.ReadOnly;
            set => Core.ReadOnly = value;
        }
        public IItemLookup ItemLookup
        {
            get => _itemLookup;
            set
            {
                if (_itemLookup == value)
                    return;

                _itemLookup = value;
                RefreshText();
            }
        }
        public string ValueMember { get; set; }
        public string DisplayMember { get; set; }
        public IDisplayProvider DisplayProvider { get; set; }
        /// <summary>The list a search opens to choose the item (the view model's data source property, else the lookup attribute's data source); its
        /// DataSourceSelectedItemMember gives the chosen item, and the item's ValueMember the value.</summary>
        public object DataSource { get; set; }
        public Func<object> DataSourceFactory { get; set; }
        public string DataSourceSelectedItemMember { get; set; }

        public BindingLookupControl(ILookupEditCoreControl core)
        {
            Core = core ?? throw new ArgumentNullException(nameof(core));
            Core.ClearRequested += OnClearRequested;
            Core.SearchRequested += OnSearchRequested;
        }

        private async void OnSearchRequested(object sender, EventArgs e)
        {
            // The search is skipped when the editor is read-only, when no selected-item member is
            // set, or when neither DataSource nor the factory yields a non-null source. DataSource
            // is preferred, and the factory is invoked on each search only when DataSource is
            // null.
            if (ReadOnly || string.IsNullOrEmpty(DataSourceSelectedItemMember) || (DataSource ?? DataSourceFactory?.Invoke()) is not { } source)
                return;
            // Only a window result of true continues; false or null counts as cancel.
            if ((await UIManager.ShowWindowAsync(source)).Result != true)
                return;

            // The selected item is read from the source by member name. ValueMember then maps it
            // to the key: with ValueMember "Id", choosing a customer stores that customer's Id.
            var value = TypeUtils.TryGetPropertyValue(source, DataSourceSelectedItemMember, false);
            if (!string.IsNullOrEmpty(ValueMember))
                value = TypeUtils.TryGetPropertyValue(value, ValueMember, false);
            // Choosing an item with the current key raises nothing.
            if (Equals(value, _value))
                return;
            Value = value;
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnClearRequested(object sender, EventArgs e)
        {
            // With no value there is nothing to clear, so no event is raised.
            if (ReadOnly || _value == null)
                return;

            Value = null;
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void RefreshText()
        {
            // A null key shows empty text without calling the lookup.
            if (_value == null)
            {
                Core.Text = null;
                return;
            }

            object item = null;
            if (_itemLookup != null)
            {
                // IsLoading is set while the lookup runs and is reset in finally, even if Lookup
                // throws.
                Core.IsLoading = true;
                try
                {
                    // The key is looked up alone and the first result is used; a null or empty
                    // result leaves the item null.
                    var items = _itemLookup.Lookup(new[] { _value });
                    item = items != null && items.Count > 0 ? items[0] : null;
                }
                finally
                {
                    Core.IsLoading = false;
                }
            }

            // When no item is found, the key itself is passed to GetText, so a raw key is shown
            // instead of nothing.
            Core.Text = GetText(item ?? _value);
        }
        private string GetText(object item)
        {
            // Precedence is DisplayProvider, then DisplayMember read from the item, then the
            // item's own text.
            if (DisplayProvider != null)
                return DisplayProvider.GetName(item);
            if (!string.IsNullOrEmpty(DisplayMember))
                return TypeUtils.TryGetPropertyValue(item, DisplayMember, false)?.ToString();
            return item?.ToString();
        }
    }
}
