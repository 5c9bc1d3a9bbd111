/*
 * Gives one Xamarin.Forms VisualElement a platform-neutral face for layout, visibility, focus and
 * style. Layout properties map onto View, Page or Layout members where the element type has them;
 * for other types they fall back to empty values and ignore writes. Visibility is reported as a
 * four-step State built from IsVisible, IsContentVisible and IsActive, and a VisibleChanged event
 * is raised from the element's PropertyChanged. Select focuses the element once its page has
 * appeared. Style values are cached here and pushed only to text controls and EntryControl.
 */
using System;
using System.Linq;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Common;
using FenraNix.UI.XamForms.Controls.Common;
using FenraNix.UI.XamForms.Controls.Editors;
using FenraNix.UI.XamForms.Controls.Panels;
using FenraNix.UI.XamForms.Drawing;
using FenraNix.Utils;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls
{
    public class XamFormsControlInfo : IControlLayoutController, IControlVisualController, IControlFocusController, IControlWithStyle, IControlWithBackgroundImage
    {
        /// <summary>
        /// Every member reads or changes this one element, which the constructor sets and nothing
        /// replaces.
        /// </summary>
        protected readonly VisualElement Control;
        private event EventHandler VisibleChangedCore;
        /// <summary>
        /// The element's PropertyChanged is hooked only while VisibleChanged has at least one
        /// handler: the first add attaches it, and the removal of the last handler detaches it.
        /// </summary>
        public event EventHandler VisibleChanged
        {
            add
            {
                // The empty state is recorded before the change, and the list is checked again
                // after it, so adding a null handler (which leaves the list empty) attaches
                // nothing.
                var e = VisibleChangedCore == null;
                VisibleChangedCore += value;
                if (e && VisibleChangedCore != null)
                    AttachVisibleChanged();
            }
            remove
            {
                var e = VisibleChangedCore == null;
                VisibleChangedCore -= value;
                if (!e && VisibleChangedCore == null)
                    DetachVisibleChanged();
            }
        }

        public UIPlatform Platform => XamFormsPlatform.Instance;
        public object Parent => Control.Parent;
        object IControlVisualController.Control => Control;

        public Thickness Margin
        {
            // Only a View carries Margin; for other elements the getter returns Thickness.Empty
            // and the setter does nothing.
            get => Control is View v ? XamFormsTypesConverter.FromThickness(v.Margin) : Thickness.Empty;
            set
            {
                if (Control is View v)
                    v.Margin = XamFormsTypesConverter.ToThickness(value);
            }
        }
        public Thickness Padding
        {
            // Padding exists only on Page and Layout, so any other element reads as empty and
            // ignores writes.
            get => Control switch
            {
                Page p => XamFormsTypesConverter.FromThickness(p.Padding),
                Layout p => XamFormsTypesConverter.FromThickness(p.Padding),
                _ => Thickness.Empty
            };
            set
            {
                if (Control is Page p) p.Padding = XamFormsTypesConverter.ToThickness(value);
                else if (Control is Layout l) l.Padding = XamFormsTypesConverter.ToThickness(value);
            }
        }
        public ControlLayoutAlignment Alignment
        {
            get
            {
                if (!(Control is View v))
                    return ControlLayoutAlignment.None;
                {
                    // The enum casts rely on UILayoutAlignment and LayoutAlignment sharing numeric
                    // values. The Expands flags are copied separately because the alignment enum
                    // does not carry them.
                    var alignment = new ControlLayoutAlignment((UILayoutAlignment)v.HorizontalOptions.Alignment, (UILayoutAlignment)v.VerticalOptions.Alignment)
                    {
                        HorizontalExpands = v.HorizontalOptions.Expands,
                        VerticalExpands = v.VerticalOptions.Expands
                    };
                    return alignment;
                }
            }
            set
            {
                if (!(Control is View v))
                    return;

                v.HorizontalOptions = new LayoutOptions((LayoutAlignment)value.HorizontalAlignment, value.HorizontalExpands);
                v.VerticalOptions = new LayoutOptions((LayoutAlignment)value.VerticalAlignment, value.VerticalExpands);
            }
        }

        /// <summary>
        /// The getter returns the rendered size, but the setter writes only the size request, so a
        /// value can read back differently. NaN becomes -1, Xamarin.Forms' "no request" value.
        /// </summary>
        public double Width { get => Control.Width; set => Control.WidthRequest = double.IsNaN(value) ? -1 : value; }
        public double Height { get => Control.Height; set => Control.HeightRequest = double.IsNaN(value) ? -1 : value; }

        public double MinWidth { get => Control.MinimumWidthRequest; set => Control.MinimumWidthRequest = value; }
        public double MinHeight { get => Control.MinimumHeightRequest; set => Control.MinimumHeightRequest = value; }

        /// <summary>
        /// No maximum size is applied: reads give 0 and writes are discarded.
        /// </summary>
        public double MaxWidth { get => 0; set { } }
        public double MaxHeight { get => 0; set { } }

        public virtual bool IsEnabled { get => Control.IsEnabled; set => Control.IsEnabled = value; }
        public virtual bool IsVisible { get => Control.IsVisible; set => Control.IsVisible = value; }
        public virtual bool IsContentVisible
        {
            get
            {
                // A PlaceholderControl counts as visible only if it and each ancestor it walks
                // through are visible. If the walk reaches a TabbedPage, the element just below it
                // must be that page's CurrentPage, and the walk stops there. A parent that is not
                // a VisualElement ends the walk with true.
                if (Control is PlaceholderControl)
                {
                    var view = Control;
                    while (view != null)
                    {
                        if (!view.IsVisible) return false;
                        var parent = view.Parent as VisualElement;
                        if (parent is TabbedPage tabbedPage)
                        {
                            if (tabbedPage.CurrentPage != view) return false;
                            break;
                        }

                        view = parent;
                    }

                    return true;
                }

                return Control.IsVisible;
            }
        }
        /// <summary>
        /// Active means the content is visible and the element is enabled.
        /// </summary>
        public virtual bool IsActive => IsContentVisible && IsEnabled;
        public virtual ControlVisibilityState State
        {
            get
            {
                // The checks run from most to least hidden. A visible, content-visible element
                // that is disabled reports Visible, and only an enabled one reports Active.
                if (!IsVisible) return ControlVisibilityState.Hidden;
                if (!IsContentVisible) return ControlVisibilityState.HiddenContent;
                if (!IsActive) return ControlVisibilityState.Visible;
                return ControlVisibilityState.Active;
            }
        }

        /// <summary>
        /// This reads the element directly, so overrides of IsEnabled do not affect it.
        /// </summary>
        public bool IsEnabledForUser => Control.IsEnabled;
        public bool IsFocused => Control.IsFocused;

        public XamFormsControlInfo(VisualElement control)
        {
            Guard.ArgumentNotNull(control, nameof(control));
            Control = control;
        }


        public void Select()
        {
            Select(true);
        }
        private void Select(bool waitForParent)
        {
            // Finds the nearest Page among the elements reached by following Parent upward from
            // the control.
            var page = Control.Recursive(x => (VisualElement)x.Parent).OfType<Page>().FirstOrDefault();

            // Page not ready
            if (page == null)
            {
                // If there is no page yet, one retry is posted, and it passes false, so a page
                // that is still missing ends the attempt instead of posting again.
                if (waitForParent)
                    UIManager.Post(this, 1, () => Select(false));

                return;
            }

            // ChildPage not initialized
            var isChildPageInitialized = false;
            // A ContentPageControl reports readiness through IsActive. For other pages, the
            // private _hasAppeared field is read by reflection, and only a boxed true counts, so a
            // missing field means the page is treated as not ready.
            if (page is ContentPageControl cp)
                isChildPageInitialized = cp.IsActive;
            else
                isChildPageInitialized = Equals(TypeUtils.GetField(page, "_hasAppeared", true)?.GetValue(page), true);

            // Focus or wait
            if (isChildPageInitialized)
                Control.Focus();
            else
            {
                // The handler is declared before it is assigned so that the lambda can unsubscribe
                // itself, which makes it run only on the first Appearing.
                EventHandler appearing = null;
                appearing = (s, e) =>
                {
                    page.Appearing -= appearing;

                    // Focus is taken in a posted callback rather than inside the Appearing handler
                    // itself.
                    UIManager.Post(this, 5, () =>
                    {
                        if (this.Control is SearchBarControl sb)
                        {
                            sb.Focus();
                        }
                        else
                            this.Control.Focus();
                    });
                };
                page.Appearing += appearing;
            }
        }


        protected virtual void AttachVisibleChanged()
        {
            Control.PropertyChanged += Control_PropertyChanged;
        }
        protected virtual void DetachVisibleChanged()
        {
            Control.PropertyChanged -= Control_PropertyChanged;
        }
        /// <summary>
        /// Only IsVisible changes are forwarded; every other property change is ignored.
        /// </summary>
        private void Control_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == VisualElement.IsVisibleProperty.PropertyName)
                OnVisibleChanged();
        }
        protected void OnVisibleChanged()
        {
            VisibleChangedCore?.Invoke(this, EventArgs.Empty);
        }
        #region IControlWithStyle

        /// <summary>
        /// These fields hold the last assigned style values. The getters return them, not what the
        /// element currently shows.
        /// </summary>
        private UIColor _color;
        private UIFont _font;
        private UIColor _backgroundColor;

        public UIColor Color
        {
            get => _color;
            set
            {
                // Assigning the value already stored does nothing, so no re-apply happens.
                if (_color != value)
                {
                    _color = value;

                    // Text controls take the color directly. Otherwise only an EntryControl is
                    // recolored, through SetColor, and any other element keeps just the stored
                    // value.
                    if (Control is ITextControl tc)
                        tc.Color = value;
                    else
                    {
                        var xfColor = XamFormsTypesConverter.ToColor(value);
                        if (Control is EntryControl entry)
                            SetColor(entry, xfColor);
                    }
                }
            }
        }
        public UIFont Font
        {
            get => _font;
            set
            {
                if (_font != value)
                {
                    _font = value;

                    // The font is applied only to an EntryControl, copying family, attributes and
                    // size from the converted font.
                    if (Control is EntryControl entry)
                    {
                        var xfFont = XamFormsTypesConverter.ToFont(value);
                        entry.FontFamily = xfFont.FontFamily;
                        entry.FontAttributes = xfFont.FontAttributes;
                        entry.FontSize = xfFont.FontSize;
                    }
                }
            }
        }

        public UIColor BackgroundColor
        {
            get => _backgroundColor;
            set
            {
                if (_backgroundColor != value)
                {
                    _backgroundColor = value;

                    if (Control is EntryControl entry)
                        entry.BackgroundColor = XamFormsTypesConverter.ToColor(value);
                }
            }
        }
        /// <summary>
        /// The image is only stored; nothing here applies it to the element.
        /// </summary>
        private object _backgroundImage;
        public object BackgroundImage
        {
            get => _backgroundImage;
            set
            {
                if (_backgroundImage != value)
                {
                    _backgroundImage = value;
                }
            }
        }

        /// <summary>
        /// A search bar uses the color as its text color, or the default color when null. Any other
        /// entry derives both its background and its text from one color, using brightness factors
        /// 0.8 and -0.48. A null or default color resets the background to empty and the text to
        /// the default color.
        /// </summary>
        private static void SetColor(EntryControl control, Xamarin.Forms.Color? color)
        {
            if (control is ISearchBarControl)
                control.TextColor = color ?? XamFormsTypesConverter.ToColor(UIColor.Default);
            else if (color.HasValue && !color.Value.IsDefault)
            {
                control.BackgroundColor = color.Value.ChangeBrightness(0.8f);
                control.TextColor = color.Value.ChangeBrightness(-0.48f);
            }
            else
            {
                control.BackgroundColor = System.Drawing.Color.Empty;
                control.TextColor = XamFormsTypesConverter.ToColor(UIColor.Default);
            }
        }

        #endregion
    }
}
