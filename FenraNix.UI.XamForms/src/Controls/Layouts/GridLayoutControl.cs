/*
 * Adapts a Xamarin.Forms Grid to IGridLayoutControl. RowDefinitions, ColumnDefinitions and
 * Children are proxy lists over the Grid's own collections, with wrappers that read and write
 * straight through to the Forms objects. InsertChild turns any child into a Forms View through
 * XamFormsControlManager.GetAsControl and places it with Grid attached properties.
 * GetChildLayoutInfo reads that placement back as a ChildLayoutInfo that InsertChild accepts. The
 * row and column wrappers convert GridLength between the framework type and the Forms type through
 * XamFormsTypesConverter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Layouts;
using FenraNix.Utils;
using Xamarin.Forms;
using GridLength = ELMEVEX.UI.GridLength;

namespace FenraNix.UI.XamForms.Controls.Layouts
{
    public class GridLayoutControl : Grid, IGridLayoutControl
    {
        public IControlVisualController VisualController { get; }

        public IList<IGridLayoutRowDefinition> RowDefinitions { get; }
        public IList<IGridLayoutColumnDefinition> ColumnDefinitions { get; }
        /// <summary>
        /// This hides the Grid's own Children, so the class reaches the Forms views only through
        /// base.Children.
        /// </summary>
        public IList<IGridLayoutChild> Children { get; }

        public object Tag { get; set; }

        public GridLayoutControl()
        {
            // Rows touch each other, and columns sit 10 units apart.
            RowSpacing = 0;
            ColumnSpacing = 10;

            VisualController = new XamFormsControlInfo(this);

            // The last converter maps a wrapper back to the Forms RowDefinition it wraps.
            RowDefinitions = base.RowDefinitions.ToTransformProxyList<RowDefinition, IGridLayoutRowDefinition>(x => new ProxyRowDefinition(x),
                x => throw new NotSupportedException(),
                x => (x as ProxyRowDefinition)?.Real);
            ColumnDefinitions = base.ColumnDefinitions.ToTransformProxyList<ColumnDefinition, IGridLayoutColumnDefinition>(x => new ProxyColumnDefinition(x),
                x => throw new NotSupportedException(),
                x => (x as ProxyColumnDefinition)?.Real);

            // A child wrapper maps back by resolving its content to a Forms view.
            Children = base.Children.ToTransformProxyList<View, IGridLayoutChild>(x => new Child(x),
                x => throw new NotSupportedException(),
                x => XamFormsControlManager.GetAsControl(x.Content));
        }

        public IGridLayoutRowDefinition CreateRowDefinition(GridLength height)
        {
            // The new definition is not part of the grid until it is added to RowDefinitions.
            return new ProxyRowDefinition(new RowDefinition()) { Height = height };
        }
        public IGridLayoutColumnDefinition CreateColumnDefinition(GridLength width)
        {
            return new ProxyColumnDefinition(new ColumnDefinition()) { Width = width };
        }

        public IList GetChildren()
        {
            // These are the raw Forms views, not the IGridLayoutChild wrappers.
            return (IList)base.Children;
        }
        public object GetChildLayoutInfo(object child)
        {
            var view = XamFormsControlManager.GetAsControl(child);
            var row = GetRow(view);
            // A row of -1 yields null, which InsertChild then treats as having no layout info.
            if(row == -1)
                return null;

            var column = GetColumn(view);
            var columnSpan = GetColumnSpan(view);
            var rowSpan = GetRowSpan(view);

            return new ChildLayoutInfo(column, row, columnSpan, rowSpan);
        }

        public void InsertChild(object child, object childLayoutInfo)
        {
            var view = XamFormsControlManager.GetAsControl(child);

            if (childLayoutInfo is ChildLayoutInfo li)
                InsertChild(view, li.Column, li.Row, li.ColumnSpan, li.RowSpan);
            else
                InsertChild(view, 0, Children.Count > 0 ? Children.Max(x => x.Row + Math.Max(1, x.RowSpan)) : 0, Math.Max(1, ColumnDefinitions.Count), 1);
        }
        public void InsertChild(object content, int column, int row, int columnSpan, int rowSpan)
        {
            var control = XamFormsControlManager.GetAsControl(content);
            base.Children.Add(control, column, row);

            // A span of 1 is the Grid default, so only other values are written.
            if (columnSpan != 1)
                SetColumnSpan(control, columnSpan);
            if (rowSpan != 1)
                SetRowSpan(control, rowSpan);
        }
        public bool RemoveChild(object child)
        {
            var control = XamFormsControlManager.GetAsControl(child);
            // This returns true only when the resolved view was in the grid.
            return base.Children.Remove(control);
        }

        class ProxyRowDefinition : IGridLayoutRowDefinition
        {
            public RowDefinition Real { get; }

            public GridLength Height
            {
                // The framework GridLength takes the unit type first, while the Forms one takes
                // the value first.
                get => new GridLength(XamFormsTypesConverter.FromGridUnitType(Real.Height.GridUnitType), Real.Height.Value);
                set => Real.Height = new Xamarin.Forms.GridLength(value.Value, XamFormsTypesConverter.ToGridUnitType(value.UnitType));
            }

            public ProxyRowDefinition(RowDefinition real)
            {
                this.Real = real;
            }
        }
        class ProxyColumnDefinition : IGridLayoutColumnDefinition
        {
            public ColumnDefinition Real { get; }

            public GridLength Width
            {
                get => new GridLength(XamFormsTypesConverter.FromGridUnitType(Real.Width.GridUnitType), Real.Width.Value);
                set => Real.Width = new Xamarin.Forms.GridLength(value.Value, XamFormsTypesConverter.ToGridUnitType(value.UnitType));
            }

            public ProxyColumnDefinition(ColumnDefinition real)
            {
                this.Real = real;
            }
        }

        class Child : IGridLayoutChild
        {
            /// <summary>
            /// The wrapper keeps no layout state of its own; every property reads or writes the
            /// view's attached Grid values, so two wrappers of the same view always agree.
            /// </summary>
            private View Content { get; }
            object IGridLayoutChild.Content => this.Content;
            public int Row { get => GetRow(Content); set => SetRow(Content, value); }
            public int Column { get => GetColumn(Content); set => SetColumn(Content, value); }
            public int RowSpan { get => GetRowSpan(Content); set => SetRowSpan(Content, value); }
            public int ColumnSpan { get => GetColumnSpan(Content); set => SetColumnSpan(Content, value); }

            public Child(View content)
            {
                this.Content = content;
            }
        }
        /// <summary>
        /// This is a snapshot copied at the time it is read; it does not follow later moves of the
        /// child.
        /// </summary>
        class ChildLayoutInfo
        {
            public int Row { get; }
            public int Column { get; }
            public int RowSpan { get; }
            public int ColumnSpan { get; }

            public ChildLayoutInfo(int column, int row, int columnSpan, int rowSpan)
            {
                this.Column = column;
                this.Row = row;
                this.ColumnSpan = columnSpan;
                this.RowSpan = rowSpan;
            }
        }
    }
}
