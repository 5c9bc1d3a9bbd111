/*
 * Display contract for an object value with a change event, optional custom display text or
 * display provider, text alignment, auto-sizing, border and link support.
 */
using System;
using FenraNix.UI.Components;

namespace FenraNix.UI.Controls.Common
{
    public interface IStaticControl : IVisualControl, IControlWithLink
    {
        object Value { get; set; }
        event EventHandler ValueChanged;

        string CustomDisplayText { get; set; }
        IDisplayProvider DisplayProvider { get; set; }

        UIAlignment VerticalTextAlignment { get; set; }
        UIAlignment HorizontalTextAlignment { get; set; }

        bool AutoSize { get; set; }
        bool ShowBorder { get; set; }
    }
}
