/*
 * Adapts a Xamarin.Forms Grid to the toolkit's IGridLayoutControl interface. Row, column and child
 * lists are exposed as interface-typed views over the Grid's own collections. Each Xamarin item is
 * wrapped in a small proxy when read and unwrapped again on the way in. Proxies read and write the
 * underlying RowDefinition or ColumnDefinition, or the child's Grid attached properties, so no
 * layout state is kept twice. GetChildLayoutInfo and InsertChild(object, object) work as a pair: a
 * child can be removed and later put back in the same cell, or appended below every occupied row
 * when no position was saved.
 */
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.UI.Desktop.Controls;
using ELMEVEX.UI.Desktop.Controls.Layouts;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Controls.Layouts
{
    /// <summary>
    /// The GridLayoutControl is a class responsible for GUI implementation of the grid layout.
    /// </summary>
    public class GridLayoutControl : Grid, IGridLayoutControl
    {
        private readonly IControlLayout m_controlInfo;

        /// <summary>
        /// These three properties hide Grid's own RowDefinitions, ColumnDefinitions and Children,
        /// so code in this class reaches the Xamarin collections through base.
        /// </summary>
        public IList<IGridLayoutRowDefinition> RowDefinitions { get; }

        public IList<IGridLayoutColumnDefinition> ColumnDefinitions { get; }

        public IList<IGridLayoutChild> Children { get; }

        public object Tag { get; set; }

        public GridLayoutControl()
        {
            RowSpacing = 0;
            ColumnSpacing = 10;

            m_controlInfo = new XamFormsControlInfo(this);

            // The first conversion wraps each base item in a proxy and the last turns an interface
            // item back into the Xamarin one, giving null for any implementation other than
            // ProxyRowDefinition; the middle conversion throws NotSupportedException.
            RowDefinitions = ELMEVEX.CollectionHelper.TransformProxyList<RowDefinition, IGridLayoutRowDefinition>(base.RowDefinitions,
                x => new ProxyRowDefinition(x),
                x => throw new System.NotSupportedException(),
                x => (x as ProxyRowDefinition)?.Real);

            ColumnDefinitions = ELMEVEX.CollectionHelper.TransformProxyList<ColumnDefinition, IGridLayoutColumnDefinition>(base.ColumnDefinitions,
                x => new ProxyColumnDefinition(x),
                x => throw new System.NotSupportedException(),
                x => (x as ProxyColumnDefinition)?.Real);

            // The unwrap cast throws InvalidCastException when an item's Content is not a View.
            Children = ELMEVEX.CollectionHelper.TransformProxyList<View, IGridLayoutChild>(base.Children,
                x => new Child(x),
                x => throw new System.NotSupportedException(),
                x => (View) x.Content);
        }

        public IControlLayout GetControlInfo()
        {
            return m_controlInfo;
        }

        /// <summary>
        /// The new definition is not yet part of the grid; it takes effect once added to
        /// RowDefinitions, which unwraps the proxy to its RowDefinition.
        /// </summary>
        public IGridLayoutRowDefinition CreateRowDefinition(GridLength height)
        {
            return new ProxyRowDefinition(new RowDefinition()) { Height = height };
        }

        public IGridLayoutColumnDefinition CreateColumnDefinition(GridLength width)
        {
            return new ProxyColumnDefinition(new ColumnDefinition()) { Width = width };
        }

        private class ProxyRowDefinition : IGridLayoutRowDefinition
        {
            public RowDefinition Real { get; }

            public GridLength Height
            {
                // Units are mapped through XamFormsTypesConverter, so Absolute reads back as
                // Pixel; the toolkit GridLength takes the unit first and the value second, while
                // the Xamarin one takes the value first.
                get => new GridLength(XamFormsTypesConverter.FromGridUnitType(Real.Height.GridUnitType), Real.Height.Value);
                set => Real.Height = new Xamarin.Forms.GridLength(value.Value, XamFormsTypesConverter.ToGridUnitType(value.UnitType));
            }

            public ProxyRowDefinition(RowDefinition real)
            {
                Real = real;
            }
        }

        private class ProxyColumnDefinition : IGridLayoutColumnDefinition
        {
            public ColumnDefinition Real { get; }

            public GridLength Width
            {
                get => new GridLength(XamFormsTypesConverter.FromGridUnitType(Real.Width.GridUnitType), Real.Width.Value);
                set => Real.Width = new Xamarin.Forms.GridLength(value.Value, XamFormsTypesConverter.ToGridUnitType(value.UnitType));
            }

            public ProxyColumnDefinition(ColumnDefinition real)
            {
                Real = real;
            }
        }

        private class Child : IGridLayoutChild
        {
            private View Content { get; }

            object IGridLayoutChild.Content => Content;

            /// <summary>
            /// Each property reads or writes the Grid attached property on the view itself, so
            /// changes act on the live child and not on a copy.
            /// </summary>
            public int Row { get => Grid.GetRow(Content); set => Grid.SetRow(Content, value); }

            public int Column { get => Grid.GetColumn(Content); set => Grid.SetColumn(Content, value); }

            public int RowSpan { get => Grid.GetRowSpan(Content); set => Grid.SetRowSpan(Content, value); }

            public int ColumnSpan { get => Grid.GetColumnSpan(Content); set => Grid.SetColumnSpan(Content, value); }

            public Child(View content)
            {
                Content = content;
            }
        }

        /// <summary>
        /// Holds the cell and spans that GetChildLayoutInfo reads from a child; the constructor
        /// takes column before row.
        /// </summary>
        private class ChildLayoutInfo
        {
            public int Row { get; }

            public int Column { get; }

            public int RowSpan { get; }

            public int ColumnSpan { get; }

            public ChildLayoutInfo(int column, int row, int columnSpan, int rowSpan)
            {
                Column = column;
                Row = row;
                ColumnSpan = columnSpan;
                RowSpan = rowSpan;
            }
        }

        public object GetChildLayoutInfo(object child)
        {
            var childView = (View)child;
            int row = Grid.GetRow(childView);
            // A row of -1 gives no snapshot, so passing this null to InsertChild later appends the
            // child below the others.
            if (row == -1) return null;

            return new ChildLayoutInfo(Grid.GetColumn(childView), row, Grid.GetColumnSpan(childView), Grid.GetRowSpan(childView));
        }

        public void InsertChild(object child, object childLayoutInfo)
        {
            var layoutInfo = childLayoutInfo as ChildLayoutInfo;
            // Without a snapshot the child goes into column 0, spans all columns (at least one)
            // and one row, and lands on the first row below every occupied row: children at row 0
            // span 1 and row 1 span 2 give max(1, 3) = 3, and an empty grid gives row 0.
            if (layoutInfo != null)
                InsertChild(child, layoutInfo.Column, layoutInfo.Row, layoutInfo.ColumnSpan, layoutInfo.RowSpan);
            else
                InsertChild(child, 0, (Children.Count > 0 ? Children.Max(x => x.Row + System.Math.Max(1, x.RowSpan)) : 0), System.Math.Max(1, ColumnDefinitions.Count), 1);
        }

        public void InsertChild(object content, int column, int row, int columnSpan, int rowSpan)
        {
            // Add sets the column and row; spans are set only when they differ from 1, so a span
            // of 1 leaves whatever span the view already carries.
            base.Children.Add((View)content, column, row);
            if(columnSpan != 1)
                Grid.SetColumnSpan((View)content, columnSpan);
            if (rowSpan != 1)
                Grid.SetRowSpan((View) content, rowSpan);
        }

        public void RemoveChild(object child)
        {
            base.Children.Remove((View)child);
        }
    }
}
