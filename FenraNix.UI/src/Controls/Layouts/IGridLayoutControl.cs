/*
 * Grid layout with get-only row, column and child lists; row and column definitions come from the
 * two Create methods, which take a GridLength.
 */
using System.Collections.Generic;

namespace FenraNix.UI.Controls.Layouts
{
    public interface IGridLayoutControl : ILayoutControl
    {
        IList<IGridLayoutRowDefinition> RowDefinitions { get; }
        IList<IGridLayoutColumnDefinition> ColumnDefinitions { get; }
        IList<IGridLayoutChild> Children { get; }

        IGridLayoutRowDefinition CreateRowDefinition(GridLength height);
        IGridLayoutColumnDefinition CreateColumnDefinition(GridLength width);

        /// <summary>
        /// Arguments run column then row, the reverse of the Row, Column order in IGridLayoutChild;
        /// all four are int, so the compiler won't flag swapped arguments.
        /// </summary>
        void InsertChild(object content, int column, int row, int columnSpan, int rowSpan);
    }
}
