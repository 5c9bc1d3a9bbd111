/*
 * Adapts a Xamarin.Forms Label to the framework's label and text interfaces, mapping the
 * framework's font, colour and alignment values onto the Label's own properties. Setting IsLink
 * turns the label into a link: the text is underlined and a tap gesture that raises LinkClicked is
 * attached. DisplayProvider, LinkProvider, LinkValue and IsLabel are only stored here.
 */
using System;
using FenraNix.UI.Components;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Common;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Common
{
    public class LabelControl : Label, ILabelControl, ITextControl
    {
        private UIFont _font;
        private UIColor _color;
        private bool _isLink;
        private TapGestureRecognizer _linkGesture;

        public event EventHandler LinkClicked;

        public IControlVisualController VisualController { get; }
        public UIFont Font
        {
            get => _font;
            set
            {
                _font = value;
                var font = value.ToFont();
                FontFamily = font.FontFamily;
                FontSize = font.FontSize;
                FontAttributes = font.FontAttributes;
            }
        }
        public UIColor Color
        {
            get => _color;
            set
            {
                _color = value;
                TextColor = value.IsDefault ? Xamarin.Forms.Color.Default : value.ToColor();
            }
        }
        /// <summary>
        /// Hides the Label property of the same name and converts between the framework alignment
        /// and Xamarin's TextAlignment in both directions.
        /// </summary>
        public new UIAlignment VerticalTextAlignment
        {
            get => XamFormsTypesConverter.FromTextAlignment(base.VerticalTextAlignment);
            set => base.VerticalTextAlignment = XamFormsTypesConverter.ToTextAlignment(value);
        }
        public new UIAlignment HorizontalTextAlignment
        {
            get => XamFormsTypesConverter.FromTextAlignment(base.HorizontalTextAlignment);
            set => base.HorizontalTextAlignment = XamFormsTypesConverter.ToTextAlignment(value);
        }
        public bool AutoSize
        {
            // Any line break mode other than TailTruncation counts as auto size. Setting true
            // wraps by word, and setting false truncates at the tail.
            get => LineBreakMode != LineBreakMode.TailTruncation;
            set => LineBreakMode = value ? LineBreakMode.WordWrap : LineBreakMode.TailTruncation;
        }
        public string PlainText
        {
            get => Text;
            set => Text = value;
        }
        public IDisplayProvider DisplayProvider { get; set; }
        public ILinkProvider LinkProvider { get; set; }
        public virtual object LinkValue { get; set; }
        public bool IsLabel { get; set; } = true;
        public bool IsLink
        {
            get => _isLink;
            set
            {
                // The guard keeps a second recognizer from being added when true is set twice.
                if (_isLink == value)
                    return;

                _isLink = value;
                TextDecorations = value ? TextDecorations.Underline : TextDecorations.None;
                if (value)
                {
                    // A new recognizer is made each time the link is turned on; turning it off
                    // removes the current one, so recognizers don't pile up.
                    _linkGesture = new TapGestureRecognizer();
                    _linkGesture.Tapped += (s, e) => LinkClicked?.Invoke(this, EventArgs.Empty);
                    GestureRecognizers.Add(_linkGesture);
                }
                else
                    GestureRecognizers.Remove(_linkGesture);
            }
        }

        public LabelControl()
        {
            VisualController = new XamFormsControlInfo(this);
            // The default size is 16 on iOS and 14 on other platforms; a later Font assignment
            // replaces it.
            FontSize = XamFormsPlatform.Instance.Type == XamFormsPlatformType.Ios ? 16 : 14;
        }
    }
}
