/*
 * Wraps a container of check buttons as a single-choice editor. Setting DataSource rebuilds one
 * button per enumerated item. Setting Value re-checks the buttons, and a user click becomes a new
 * Value followed by ValueChanged. RefreshChecked raises the _updating flag so that the
 * CheckedChanged events caused by its own writes are ignored. The button and item pairs stay in
 * _buttons in source order, so each click can be mapped back to its item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.Controls.Common;
using FenraNix.UI.Controls.Editors;
using FenraNix.Utils;

namespace FenraNix.UI.Controls.BindingWrappers
{
    /// <summary>
    /// A dictionary editor shown as a group of check buttons (radio list): one button per item of the data source,
    /// the checked one gives the value (ValueMember of the item, or the item).
    /// </summary>
    internal class BindingButtonGroupControl : IComboBoxEditControl
    {
        /// <summary>
        /// Each created button is paired with the source item it stands for, in enumeration order;
        /// GetItemValue turns the item into the value the button selects.
        /// </summary>
        private readonly List<(ICheckButtonControl Button, object Item)> _buttons = new List<(ICheckButtonControl, object)>();
        private readonly Func<ICheckButtonControl> _createButton;
        private object _dataSource;
        private object _value;
        private bool _readOnly;
        /// <summary>
        /// True only while RefreshChecked writes Checked states, so OnButtonCheckedChanged ignores
        /// the events those writes raise.
        /// </summary>
        private bool _updating;
        private MemberDelegateCache _displayMember;
        private MemberDelegateCache _valueMember;

        public event EventHandler ValueChanged;

        private IContainerControl Group { get; }

        public IControlVisualController VisualController => Group.VisualController;
        public UISelectMode SelectMode { get; set; }
        public bool AllowNull { get; set; }
        public IDisplayProvider DisplayProvider { get; set; }
        public string DisplayMember
        {
            get => _displayMember.MemberName;
            set => _displayMember = new MemberDelegateCache(value);
        }
        public string ValueMember
        {
            get => _valueMember.MemberName;
            set => _valueMember = new MemberDelegateCache(value);
        }
        public object DataSource
        {
            get => _dataSource;
            set
            {
                // Only a different reference rebuilds; changing the contents of the same list does
                // not, since no collection-change handler is attached.
                if (ReferenceEquals(_dataSource, value))
                    return;

                _dataSource = value;
                Rebuild();
            }
        }
        public object Value
        {
            get => _value;
            set
            {
                // Setting Value from code re-checks buttons but never raises ValueChanged; only a
                // user click does.
                if (Equals(_value, value))
                    return;

                _value = value;
                RefreshChecked();
            }
        }
        public bool ReadOnly
        {
            get => _readOnly;
            set
            {
                _readOnly = value;
                foreach (var (button, _) in _buttons)
                    button.IsEnabled = !value;
            }
        }

        public BindingButtonGroupControl(IContainerControl group, Func<ICheckButtonControl> createButton)
        {
            Group = group ?? throw new ArgumentNullException(nameof(group));
            _createButton = createButton ?? throw new ArgumentNullException(nameof(createButton));
        }

        /// <summary>
        /// With no ValueMember the item itself is the value; with ValueMember "Id" the button of an
        /// item selects that item's Id.
        /// </summary>
        private object GetItemValue(object item) => _valueMember.IsEmpty ? item : _valueMember[item];
        private string GetItemText(object item)
        {
            // A DisplayProvider takes precedence over DisplayMember; without either, the item's
            // own text is the caption.
            if (DisplayProvider != null)
                return DisplayProvider.GetName(item);
            return _displayMember.IsEmpty ? item?.ToString() : _displayMember[item]?.ToString();
        }

        private void Rebuild()
        {
            // Handlers are detached before the buttons are removed, so old buttons can no longer
            // change the value.
            foreach (var (button, _) in _buttons)
            {
                button.CheckedChanged -= OnButtonCheckedChanged;
                Group.RemoveChild(button);
            }
            _buttons.Clear();

            // A null or non-enumerable DataSource leaves the group empty.
            if (_dataSource is IEnumerable items)
            {
                foreach (var item in items)
                {
                    var button = _createButton();
                    // If the factory returns null, that item gets no button and cannot be chosen.
                    if (button == null)
                        continue;

                    button.Caption = GetItemText(item);
                    button.IsEnabled = !_readOnly;
                    button.CheckedChanged += OnButtonCheckedChanged;
                    Group.InsertChild(button, null);
                    _buttons.Add((button, item));
                }
            }

            // Rebuilt buttons start unchecked; this re-applies the current value to them.
            RefreshChecked();
        }
        private void RefreshChecked()
        {
            _updating = true;
            try
            {
                foreach (var (button, item) in _buttons)
                    button.Checked = _value != null && Equals(GetItemValue(item), _value);
            }
            finally
            {
                _updating = false;
            }
        }

        private void OnButtonCheckedChanged(object sender, EventArgs e)
        {
            if (_updating)
                return;

            // The sender is matched by reference to find the button's paired item.
            var index = _buttons.FindIndex(x => ReferenceEquals(x.Button, sender));
            if (index < 0)
                return;

            var (button, item) = _buttons[index];
            object newValue;
            // There are three cases. Checking a button selects its value. Unchecking the button of
            // the current value clears it to null, but only when AllowNull is set. Any other
            // uncheck is reverted: with Value A and AllowNull false, unchecking A re-checks A, and
            // no ValueChanged is raised.
            if (button.Checked)
                newValue = GetItemValue(item);
            else if (AllowNull && Equals(GetItemValue(item), _value))
                newValue = null;
            else
            {
                RefreshChecked();
                return;
            }

            // The field is set directly because the Value setter would not raise ValueChanged.
            // RefreshChecked then unchecks every other button, which gives the radio behaviour.
            _value = newValue;
            RefreshChecked();
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
