namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// An item of a <see cref="ListVM"/>: its identifier and its text.
    /// </summary>
    public class ListItemVM : VendoBaseVM
    {
        public virtual int Id { get; }

        public virtual string DisplayName => base.ToString();

        public virtual string Code => null;

        /// <summary>The group the item is shown in (lists grouped by it).</summary>
        public virtual string Group { get; set; }

        /// <summary>The bold font, for items that style a column with [UIStyle(FontProperty = nameof(BoldFont))].</summary>
        public FenraNix.UI.UIFont BoldFont => FenraNix.UI.Styles.UIStyleManager.BoldFont;

        /// <summary>The item's text (a lookup field that holds the item shows it): its <see cref="DisplayName"/>.</summary>
        public override string ToString() => DisplayName;
    }

    /// <summary>
    /// An item of a <see cref="ListVM"/> that shows a model.
    /// </summary>
    public class ListItemVM<TModel> : ListItemVM
    {
        public TModel Model { get; protected set; }

        public ListItemVM()
        {
        }

        public ListItemVM(TModel model)
        {
            Model = model;
        }
    }
}
