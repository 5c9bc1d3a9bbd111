/*
 * An immutable caption and text pair, with the text shown as an unlabelled memo field.
 */
using FenraNix.UI.Annotations;

namespace Allaren.UI.ViewModels
{
    /// <summary>Shows a text (read only) under its caption.</summary>
    public class TextBrowserVM
    {
        public string Caption { get; }

        [UILabel(Show = false)]
        [UIString(UIStringType.Memo)]
        public string Text { get; }

        public TextBrowserVM(string caption, string text)
        {
            Caption = caption;
            Text = text;
        }

        /// <summary>
        /// The caption stands for the object wherever it is shown as a string.
        /// </summary>
        public override string ToString()
        {
            return Caption;
        }
    }
}
