/*
 * Creates signature pad controls colored from the current theme and lists the optional text
 * bindings that a SignaturePadAttribute asks for.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI;
using Allaren.UI.Attributes;
using Allaren.Framework;
using Allaren.Utils;
using Xamarin.Forms;
using Allaren.Resources;

namespace TalteZa.XamForms.UI
{
    [VendoDependencyExport(typeof(ISignaturePadUI))]
    public class SignaturePadUI : ISignaturePadUI
    {

        /// <summary>
        /// Both colors are resolved on every read, so a theme change affects controls created
        /// afterwards but not existing ones.
        /// </summary>
        public Color BackgroundColor => (Color)UIPlatform.Current.ThemeManager.CurrentTheme.ResolveColor("@background").ToColor();
        public Color ForegroundColor => (Color)UIPlatform.Current.ThemeManager.CurrentTheme.ResolveColor("@primary-text").ToColor();

        /// <summary>
        /// Background uses the theme's background color; lines, text and strokes all use the
        /// primary text color.
        /// </summary>
        public ISignaturePadControl CreateControl()
            => new SignaturePadControl
            {
                BackgroundColor = BackgroundColor,
                SignatureLineColor = ForegroundColor,

                CaptionTextColor = ForegroundColor,
                ClearTextColor = ForegroundColor,
                PromptTextColor = ForegroundColor,

                StrokeColor = ForegroundColor,
            };

        /// <summary>
        /// Yields only the bindings whose source property is set, each one-way; with only
        /// CaptionTextProperty set, the single tuple binds CaptionText to that property.
        /// </summary>
        public IEnumerable<(string PropertyName, string SourcePropertyName, bool TwoWay)> GetCustomBindings(SignaturePadAttribute attribute)
        {
            if (!String.IsNullOrEmpty(attribute.CaptionTextProperty))
                yield return (nameof(ISignaturePadControl.CaptionText), attribute.CaptionTextProperty, false);

            if (!String.IsNullOrEmpty(attribute.ClearTextProperty))
                yield return (nameof(ISignaturePadControl.ClearText), attribute.ClearTextProperty, false);
        }
    }
}
