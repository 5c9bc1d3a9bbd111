/*
 * Stack layout model whose children are its tree children directly; besides being visited, it can
 * be rebuilt as an equivalent single-column grid that reuses the same child views.
 */
using System.Collections.Generic;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.ViewModels
{
    /// <summary>
    /// Views stacked one under another.
    /// </summary>
    public class UIStackLayoutModel : UIViewModel, IUIVisualModelTree
    {
        // Properties

        public IList<UIViewModel> Children { get; } = new List<UIViewModel>();

        // Tree

        public IEnumerable<UIVisualModel> GetChildren() => Children;

        /// <summary>
        /// The same views in a one-column grid: auto-sized views get an Auto row, the others a Star row.
        /// </summary>
        public UIGridLayoutModel ConvertToGridLayoutModel()
        {
            // Only these sizing, style and access settings carry over to the grid.
            var grid = new UIGridLayoutModel
            {
                AutoSize = AutoSize,
                Height = Height,
                HorizontalOptions = HorizontalOptions,
                VerticalOptions = VerticalOptions,
                Style = Style,
                Class = Class,
                ReadAccess = ReadAccess,
                WriteAccess = WriteAccess
            };
            grid.ColumnDefinitions.Add(GridLength.Star);
            for (var i = 0; i < Children.Count; i++)
            {
                // Row i belongs to child i: for children [auto-sized, not auto-sized, auto-sized]
                // the rows are Auto, Star, Auto and the children sit at (0,0), (1,0), (2,0). An
                // empty stack yields one column and no rows.
                grid.RowDefinitions.Add(Children[i].AutoSize ? GridLength.Auto : GridLength.Star);
                grid.Children.Add(new UIGridLayoutModel.Child(Children[i], i, 0));
            }
            return grid;
        }

        // Accept

        protected internal override object Accept(IUIViewModelVisitor visitor)
        {
            return visitor.VisitStackLayoutModel(this);
        }

        public override string ToString() => "Stack: " + Children.Count;
    }
}
