/*
 * Represents one row of the layout designer's format list: it wraps a new
 * ListLayoutDesignerFormatViewModel and shows its column caption, or "-" when there is none,
 * beside a fixed sample text drawn in the format's color, background and font.
 */
using FenraNix.UI.Annotations;

namespace FenraNix.UI.ViewModels
{
    internal class ListLayoutDesignerFormatListItem
    {
        #region Properties

        public ListLayoutDesignerFormatViewModel Model { get; }

        [UIListColumn(11)]
        public string Column => Model.Column?.Caption ?? "-";
        /// <summary>
        /// The column cell turns the danger color when the wrapped format model reports an error.
        /// </summary>
        public UIColor ColumnColor => Model.HasError ? UIColors.Danger : default;

        [UIListColumn(15)]
        public string Format => "Text Example";
        public UIColor FormatColor => Model.Color;
        public UIColor FormatBackgroundColor => Model.BackgroundColor;
        public UIFont FormatFont => Model.Font;

        #endregion

        #region Constructors

        public ListLayoutDesignerFormatListItem(ListLayoutDesignerViewModel owner) => Model = new ListLayoutDesignerFormatViewModel(owner);

        #endregion
    }
}
