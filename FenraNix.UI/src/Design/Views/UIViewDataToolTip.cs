/*
 * Attaches a tooltip to a control for a named related property, with fixed text, an optional text
 * member and an optional display provider. All values are set once in the constructor and none is
 * checked, so any may be null.
 */
using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Controls;
using FenraNix.UI.Design.ViewModels;

namespace FenraNix.UI.Design.Views
{
    public class UIViewDataToolTip
    {
        // Properties

        public object Control { get; }
        public string RelatedProperty { get; }
        public string Text { get; }
        public IPropertyDescriptor TextMember { get; }
        public IDisplayProvider DisplayProvider { get; }

        // Ctor

        public UIViewDataToolTip(object control, string relatedProperty, string text, IPropertyDescriptor textMember = null, IDisplayProvider displayProvider = null)
        {
            Control = control;
            DisplayProvider = displayProvider;
            RelatedProperty = relatedProperty;
            Text = text;
            TextMember = textMember;
        }
    }
}
