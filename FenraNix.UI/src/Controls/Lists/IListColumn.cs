/*
 * Column description used by IGridView and ITreeListControl, combining binding data such as
 * descriptor, field name, column type and a write check with display settings such as widths,
 * alignments, format and image or link providers.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components;
using FenraNix.UI.Drawing;

namespace FenraNix.UI.Controls.Lists
{
    public interface IListColumn
    {
        IPropertyDescriptor Descriptor { get; set; }
        /// <summary>
        /// CanWrite takes an object and returns bool, kept apart from the column-wide Editable
        /// flag.
        /// </summary>
        Func<object, bool> CanWrite { get; set; }

        string Name { get; set; }

        string Caption { get; set; }
        string FieldName { get; set; }

        Type ColumnType { get; set; }
        bool Editable { get; set; }

        bool Visible { get; set; }
        int VisibleIndex { get; set; }
        bool Fixed { get; set; }
        int GroupIndex { get; set; }

        bool AutoSize { get; set; }
        int Width { get; set; }
        int MinimumWidth { get; set; }

        UIAlignment HorizontalAlignment { get; set; }
        UIAlignment VerticalAlignment { get; set; }

        string DisplayFormat { get; set; }
        bool IsIconOnly { get; set; }

        IImageProvider CustomImageProvider { get; set; }
        ILinkProvider CustomLinkProvider { get; set; }

        /// <summary>
        /// Attributes can be replaced as a whole list, unlike the get-only collections elsewhere.
        /// </summary>
        IList<Attribute> Attributes { get; set; }

        bool UseInSearch { get; set; }
    }
}
