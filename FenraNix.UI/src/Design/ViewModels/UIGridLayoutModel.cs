/*
 * Grid layout model keeping row and column lengths in two lists, and placed children that pair a
 * view with its cell and spans. The tree walk sees only the placed views, and visitors receive the
 * grid through their grid-layout method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.ViewModels
{
    /// <summary>
    /// A grid of views with row and column definitions.
    /// </summary>
    public class UIGridLayoutModel : UIViewModel, IUIVisualModelTree
    {
        // Properties

        public IList<GridLength> RowDefinitions { get; } = new List<GridLength>();
        public IList<GridLength> ColumnDefinitions { get; } = new List<GridLength>();
        /// <summary>
        /// Kept in placement order; Row and Column index into RowDefinitions and ColumnDefinitions,
        /// though nothing here checks them against those lists.
        /// </summary>
        public IList<Child> Children { get; } = new List<Child>();
        public bool UseContainers { get; set; }

        // Tree

        public IEnumerable<UIVisualModel> GetChildren() => Children.Select(x => x.Content);

        // Accept

        protected internal override object Accept(IUIViewModelVisitor visitor)
        {
            return visitor.VisitGridLayoutModel(this);
        }

        /// <summary>
        /// Rows come first, so 3 rows and 2 columns read "Grid: 3x2".
        /// </summary>
        public override string ToString() => "Grid: " + RowDefinitions.Count + "x" + ColumnDefinitions.Count;

        // Nested

        /// <summary>Older row/column definitions: a length that joins the definition lists.</summary>
        public class RowDefinition
        {
            public GridLength Height { get; }
            public RowDefinition(GridUnitType unitType, double value = 1) => Height = new GridLength(unitType, value);
            /// <summary>
            /// Lets a RowDefinition go straight into RowDefinitions as its Height.
            /// </summary>
            public static implicit operator GridLength(RowDefinition definition) => definition.Height;
        }
        public class ColumnDefinition
        {
            public GridLength Width { get; }
            public ColumnDefinition(GridUnitType unitType, double value = 1) => Width = new GridLength(unitType, value);
            public static implicit operator GridLength(ColumnDefinition definition) => definition.Width;
        }

        public class Child
        {
            public UIViewModel Content { get; }
            public int Row { get; set; }
            public int Column { get; set; }
            public int RowSpan { get; set; } = 1;
            public int ColumnSpan { get; set; } = 1;

            public Child(UIViewModel content)
            {
                // A null view is refused here, so the tree walk never yields null.
                Content = content ?? throw new ArgumentNullException(nameof(content));
            }
            public Child(UIViewModel content, int row, int column)
                : this(content)
            {
                Row = row;
                Column = column;
            }

            public bool IntersectsWith(Child other)
            {
                // Spans are half-open [start, start + span) on both axes and must overlap on each.
                // Example: a child at row 0 with RowSpan 2 overlaps one at row 1 (0 < 2, 1 < 2)
                // but not one at row 2, since 2 < 2 fails.
                return Row < other.Row + other.RowSpan && other.Row < Row + RowSpan
                    && Column < other.Column + other.ColumnSpan && other.Column < Column + ColumnSpan;
            }

            public override string ToString() => $"[{Row},{Column}] {Content}";
        }
    }
}
