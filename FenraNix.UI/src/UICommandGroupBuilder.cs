/*
 * Configures a command group whose icon and caption can be fixed values or read from the owner
 * through property descriptors, then hands the group out through Create. Setting an owner on the
 * group refreshes it: the descriptors are evaluated against that owner, and one change
 * notification is raised when anything differs. The builder gives up its group on Create, so all
 * configuration must happen before that call.
 */
using System;
using System.ComponentModel;
using FenraNix.UI.ComponentModel;
using FenraNix.Utils;

namespace FenraNix.UI
{
    internal class UICommandGroupBuilder
    {
        private CommandGroup? _commandGroup = new();

        /// <summary>
        /// A caption descriptor counts as a caption source before any owner has produced a value.
        /// </summary>
        public bool HasCaption => _commandGroup.CaptionDescriptor is not null || Caption is not null;
        public bool HasIcon => _commandGroup.IconDescriptor is not null || Icon is not null;
        public object? Owner
        {
            get => _commandGroup.Owner;
            set => _commandGroup.Owner = value;
        }
        public object? Icon
        {
            get => _commandGroup.Icon;
            set => _commandGroup.Icon = value;
        }
        public string? Caption
        {
            get => _commandGroup.Caption;
            // The fixed caption also becomes the fallback that Refresh weighs against the caption
            // descriptor's text.
            set => _commandGroup.Caption = _commandGroup.DefaultCaption = value;
        }
        public UIColor Color
        {
            get => _commandGroup.Color;
            set => _commandGroup.Color = value;
        }

        public void SetIconDescriptor(IPropertyDescriptor descriptor)
        {
            _commandGroup.IconDescriptor = descriptor ?? throw new ArgumentNullException(nameof(descriptor));
        }
        public void SetCaptionDescriptor(IPropertyDescriptor descriptor)
        {
            _commandGroup.CaptionDescriptor = descriptor ?? throw new ArgumentNullException(nameof(descriptor));
        }

        /// <summary>
        /// Returns the configured group and clears the field, so this builder cannot configure or
        /// create a group again.
        /// </summary>
        public IUICommandGroup Create()
        {
            var result = _commandGroup;
            _commandGroup = null;
            return result;
        }

        #region CommandGroup

        private class CommandGroup : IUICommandGroup, IUIMenuItemWithRefresh
        {
            private object? _owner;
            internal IPropertyDescriptor? IconDescriptor;
            internal IPropertyDescriptor? CaptionDescriptor;
            internal string? DefaultCaption;

            public event PropertyChangedEventHandler? PropertyChanged;

            public object? Owner
            {
                get => _owner;
                set
                {
                    // Refresh runs only when the owner changes to a non-null value. Reassigning
                    // the same owner or clearing it leaves Icon and Caption as they were.
                    if (_owner != value)
                    {
                        _owner = value;
                        if (_owner is not null)
                            Refresh();
                    }
                }
            }
            public object? Icon { get; internal set; }
            public string? Caption { get; internal set; }
            public UIColor Color { get; internal set; }

            public void Refresh()
            {
                // Descriptors need an owner to read from. With no descriptors, a missing owner
                // just means there is nothing to do.
                if (Owner is null && (IconDescriptor is not null || CaptionDescriptor is not null))
                    throw new InvalidOperationException("Owner is not set.");

                var hasChanges = false;

                if (IconDescriptor is not null)
                {
                    // A throwing getter is ignored and the previous icon is kept. The != on object
                    // compares references, so a freshly boxed value counts as a change each time.
                    try
                    {
                        var icon = IconDescriptor.Getter(Owner);
                        hasChanges |= icon != Icon;
                        Icon = icon;
                    }
                    catch (Exception)
                    {
                    }
                }

                if (CaptionDescriptor is not null)
                {
                    try
                    {
                        // DataHelper.FirstNotNullOrEmpty picks between the owner's caption text
                        // and DefaultCaption. Unlike the icon check, the string comparison below
                        // is by value.
                        var caption = DataHelper.FirstNotNullOrEmpty(new[]
                            { CaptionDescriptor.Getter(Owner)?.ToString(), DefaultCaption });
                        hasChanges |= caption != Caption;
                        Caption = caption;
                    }
                    catch (Exception)
                    {
                    }
                }

                // One notification with an empty property name covers both Icon and Caption, and
                // it is skipped when neither changed.
                if (hasChanges)
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
            }
        }

        #endregion
    }
}
