/*
 * A Picker-based editor that turns any enumerable DataSource into value/text pairs and keeps the
 * picker's selected index in step with an arbitrary Value object. RefreshItems rebuilds the pairs
 * whenever the source or the way its items are read changes, and FindIndexByValue maps a value
 * back to a row. Value writes move the selection and user selection writes Value; the
 * SelectedIndexChanged handler is detached around programmatic index changes so the two paths do
 * not feed each other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Editors;
using Xamarin.Forms;

using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;
using ELMEVEX.UI.ComponentModel;

namespace ELMEVEX.UI.XamForms.Controls.Editors
{
    public class ComboBoxEditControl : Picker, IComboBoxEditControl
    {
        private readonly IControlLayout m_controlInfo;
        private object _value;
        private object _dataSource;
        private string _valueMember;
        private string _displayMember;
        private IDisplayProvider _displayProvider;
        private bool _allowNull;

        /// <summary>
        /// Parallel to Items: entry i holds the value and display text of picker row i, so an index
        /// means the same item in both.
        /// </summary>
        private readonly List<Tuple<object, string>> m_items = new List<Tuple<object, string>>();

        public event EventHandler ValueChanged;

        bool IControlWithReadOnly.ReadOnly { get { return !this.IsEnabled; } set { this.IsEnabled = !value; } }
        public object Value
        {
            get { return _value; }
            set
            {
                // Without an enumerable DataSource the value is kept as given and the index stays
                // -1, so a Value set before the source is selected once RefreshItems runs.
                int selectedIndex = -1;
                if (DataSource is IEnumerable)
                {
                    selectedIndex = FindIndexByValue(value);
                    value = selectedIndex == -1 ? null : value;
                }

                // Compared by reference, while FindIndexByValue uses object.Equals; ValueChanged
                // is raised only after the selection is synced.
                if (_value != value)
                {
                    _value = value;

                    if (this.SelectedIndex != selectedIndex)
                    {
                        // Detached so this programmatic change does not run the selection handler
                        // and write Value again.
                        this.SelectedIndexChanged -= ComboBoxEditControl_SelectedIndexChanged;
                        this.SelectedIndex = selectedIndex;
                        this.SelectedIndexChanged += ComboBoxEditControl_SelectedIndexChanged;
                    }

                    this.ValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                // Each of these setters rebuilds the list on change; setting DataSource before
                // ValueMember builds it twice, first with the items themselves as values.
                if (_dataSource != value)
                {
                    _dataSource = value;

                    RefreshItems();
                }
            }
        }
        public string ValueMember
        {
            get { return _valueMember; }
            set
            {
                if (_valueMember != value)
                {
                    _valueMember = value;

                    RefreshItems();
                }
            }
        }
        public string DisplayMember
        {
            get { return _displayMember; }
            set
            {
                if (_displayMember != value)
                {
                    _displayMember = value;

                    RefreshItems();
                }
            }
        }
        public IDisplayProvider DisplayProvider
        {
            get { return _displayProvider; }
            set
            {
                if (DisplayProvider != value)
                {
                    _displayProvider = value;

                    RefreshItems();
                }
            }
        }
        public bool AllowNull
        {
            get { return _allowNull; }
            set
            {
                if (_allowNull != value)
                {
                    _allowNull = value;

                    RefreshItems();
                }
            }
        }
        public object Tag { get; set; }

        public ComboBoxEditControl()
        {
            m_controlInfo = new XamFormsControlInfo(this);

            this.SelectedIndexChanged += ComboBoxEditControl_SelectedIndexChanged;
        }

        public IControlVisualController VisualController => m_controlInfo;

        public IControlLayout GetControlInfo()
        {
            return m_controlInfo;
        }
        private void RefreshItems()
        {
            // Detached so index changes caused by clearing and refilling Items do not reach the
            // handler and overwrite Value.
            this.SelectedIndexChanged -= ComboBoxEditControl_SelectedIndexChanged;
            this.Items.Clear();
            m_items.Clear();

            if (DataSource is IEnumerable enumerable)
            {
                var modelDescriptor = UIModelDescriptorProvider.Default.CreateFromDataSource(DataSource);

                // DisplayProvider wins; otherwise the DisplayMember getter, falling back to the
                // ToString property when the member is unset or not found.
                Func<object, object> displayGetter = DisplayProvider == null ?
                    (!string.IsNullOrEmpty(DisplayMember) ? modelDescriptor.Members.FirstOrDefault(x => x.Name == DisplayMember)?.Getter : null) ?? ReflectionMemberDescriptor.CreateToStringProperty().Getter : (x => DisplayProvider.GetName(x));
                // Without a matching ValueMember the item itself is the value.
                var valueGetter = !string.IsNullOrEmpty(ValueMember) ? modelDescriptor.Members.FirstOrDefault(x => x.Name == ValueMember)?.Getter : null;
                valueGetter = valueGetter ?? (x => x);

                // Example: items whose ValueMember gives 1 and 2 and DisplayMember gives A and B
                // yield [(1,A),(2,B)]; a null display text becomes an empty string.
                foreach (var dataItem in enumerable)
                    m_items.Add(Tuple.Create(valueGetter.Invoke(dataItem), displayGetter.Invoke(dataItem)?.ToString() ?? string.Empty));

                foreach (var item in m_items)
                    this.Items.Add(item.Item2);

                // Re-selects the current Value; _value is left unchanged even when no item
                // matches.
                this.SelectedIndex = FindIndexByValue(Value);
            }
            this.SelectedIndexChanged += ComboBoxEditControl_SelectedIndexChanged;
        }
        private int FindIndexByValue(object value)
        {
            // The current row is tried first, so with duplicate values the row the user picked
            // stays selected instead of jumping to the first match.
            int selectedIndex = this.SelectedIndex;
            if (selectedIndex >= 0 && selectedIndex < m_items.Count)
            {
                var item = m_items[selectedIndex];
                if (object.Equals(item.Item1, value))
                    return selectedIndex;
            }

            // Linear scan by object.Equals; the first match wins, and -1 means no match.
            for (int index = 0; index < m_items.Count; index++)
            {
                var item = m_items[index];
                if (object.Equals(item.Item1, value))
                    return index;
            }

            return -1;
        }
        private void ComboBoxEditControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selectedIndex = this.SelectedIndex;

            // An out-of-range index, such as -1 for no selection, becomes a null Value.
            var value = selectedIndex >= 0 && selectedIndex < m_items.Count ? m_items[this.SelectedIndex].Item1 : null;
            this.Value = value;
        }
    }
}
