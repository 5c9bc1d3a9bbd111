/*
 * A table cell in the XML print layout. It reads align, size, sizemode and bold from its
 * attributes, and its Open and Close pass the cell to the builder's StartTableCol and EndTableCol.
 * Row and Table are found by walking up to the ancestor nodes.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TalteZa.Printing.EscPos;

namespace TalteZa.Printing.XML.Nodes
{
    public class TableColNode : XMLNode
    {
        public TableRowNode Row => GetParentRecursive<TableRowNode>();
        public TableNode Table => Row?.Table;

        public StringAlignment Alignment { get; }
        public int? Size { get; set; }
        public ColumnSizeMode SizeMode { get; set; }
        public bool Bold { get; set; }
        /// <summary>
        /// Caches the position the first time it is read, so later changes to the row's columns do
        /// not change it. When there is no row it returns 0 and caches nothing. GetIndex recomputes
        /// the position on every call.
        /// </summary>
        public int Index => _index ?? (_index = Row?.Columns?.IndexOf(this)).GetValueOrDefault();

        #region Private memebers

        private int? _index;

        #endregion Private memebers

        public TableColNode(XmlAttributeCollection attributes, string content, XMLNode parentNode)
            : base(attributes, content, parentNode)
        {
            var align = TryParseDefault<string>("align");
            Size = TryParseDefault<int?>("size");
            var sizeMode = TryParseDefault<string>("sizemode");

            // "center" maps to Center and "right" to Far. Any other value, or no attribute, gives
            // Near.
            if (align == "center")
                Alignment = StringAlignment.Center;
            else if (align == "right")
                Alignment = StringAlignment.Far;
            else
                Alignment = StringAlignment.Near;

            // Only "fill" and "absolute" are recognised. Any other value leaves SizeMode at the
            // enum's default.
            switch (sizeMode)
            {
                case "fill":
                    SizeMode = ColumnSizeMode.Fill;
                    break;
                case "absolute":
                    SizeMode = ColumnSizeMode.Absolute;
                    break;
            }

            // An absolute column needs a width, so without a size attribute it falls back to Fill.
            if (SizeMode == ColumnSizeMode.Absolute)
            {
                if (!Size.HasValue)
                    SizeMode = ColumnSizeMode.Fill;
            }

            Bold = TryParseDefault<bool>("bold");
        }

        public override IPrintResultBuilder Draw(IPrintResultBuilder bufferBuilder)
        {
            return base.Draw(bufferBuilder);
        }

        public override IPrintResultBuilder Open(IPrintResultBuilder bufferBuilder)
        {
            return bufferBuilder.StartTableCol(Content, this);
        }

        public override IPrintResultBuilder Close(IPrintResultBuilder bufferBuilder)
        {
            return bufferBuilder.EndTableCol(this);
        }

        public int GetIndex() => Row.Columns.IndexOf(this);
    }
}
