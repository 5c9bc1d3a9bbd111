/*
 * A plain, settable description of one list column: its binding (descriptor, field name, type),
 * placement (visibility, order, fixing, grouping), size, alignment, format and custom image or
 * link providers. Beyond two defaults and its display text it has no logic.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components;
using FenraNix.UI.Drawing;

namespace FenraNix.UI.Controls.Lists
{
    /// <summary>
    /// A column of a list control.
    /// </summary>
    public class ListColumn : IListColumn
    {
        public IPropertyDescriptor Descriptor { get; set; }
        public Func<object, bool> CanWrite { get; set; }

        public string Name { get; set; }
        public string Caption { get; set; }
        public string FieldName { get; set; }

        public Type ColumnType { get; set; }
        public bool Editable { get; set; }

        /// <summary>
        /// A new column is visible, and GroupIndex starts at -1, below the first index 0.
        /// </summary>
        public bool Visible { get; set; } = true;
        public int VisibleIndex { get; set; }
        public bool Fixed { get; set; }
        public int GroupIndex { get; set; } = -1;

        public bool AutoSize { get; set; }
        public int Width { get; set; }
        public int MinimumWidth { get; set; }

        public UIAlignment HorizontalAlignment { get; set; }
        public UIAlignment VerticalAlignment { get; set; }

        public string DisplayFormat { get; set; }
        public bool IsIconOnly { get; set; }

        public IImageProvider CustomImageProvider { get; set; }
        public ILinkProvider CustomLinkProvider { get; set; }

        public IList<Attribute> Attributes { get; set; }

        public bool UseInSearch { get; set; }

        /// <summary>
        /// The display text falls back from Caption to Name to FieldName, and is null when all
        /// three are null.
        /// </summary>
        public override string ToString() => Caption ?? Name ?? FieldName;
    }
}
