/*
 * Helpers that add column and row definitions to a Forms grid in the order given, and place a view
 * at a cell with spans.
 */
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Extensions
{
    static class GridExtensions
    {
        public static void AddColumns(this Grid grid, params GridLength[] columns)
        {
            foreach (var width in columns)
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = width });
        }
        public static void AddRows(this Grid grid, params GridLength[] rows)
        {
            foreach (var height in rows)
                grid.RowDefinitions.Add(new RowDefinition() { Height = height });
        }

        /// <summary>
        /// Row, column and spans are attached before the view joins the grid; spans default to one
        /// cell.
        /// </summary>
        public static void AddChild(this Grid grid, View view, int column, int row, int columnSpan = 1, int rowSpan = 1)
        {
            Grid.SetRow(view, row);
            Grid.SetRowSpan(view, rowSpan);
            Grid.SetColumn(view, column);
            Grid.SetColumnSpan(view, columnSpan);
            grid.Children.Add(view);
        }
    }
}
