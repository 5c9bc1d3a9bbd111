namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// A display item of a list or a dictionary: a key and its text.
    /// </summary>
    public class DisplayVM : VendoBaseVM
    {
        public DisplayVM()
        {
        }

        public DisplayVM(object key, string display)
        {
            Key = key;
            _display = display;
        }

        private string _display;

        public object Key { get; }

        [FenraNix.UI.Annotations.UIListColumn(0), FenraNix.UI.Annotations.UILayout(0)]
        public virtual string Display => _display;

        /// <summary>The group the item is shown in (lists grouped by it).</summary>
        public virtual string Group { get; set; }

        /// <summary>More words the item is found by (a select list's search).</summary>
        public virtual string Tags { get; set; }

        /// <summary>The bold font, for items that style a column with [UIStyle(FontProperty = nameof(BoldFont))].</summary>
        public FenraNix.UI.UIFont BoldFont => FenraNix.UI.Styles.UIStyleManager.BoldFont;

        public override string ToString() => Display;
    }
}
