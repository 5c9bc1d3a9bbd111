/*
 * Serializable state of one list column: caption, format, sorting, grouping, visibility, width,
 * grid placement, and summaries. Equals compares every setting. ToString gives a readable label
 * with the grid position. The obsolete write-only properties translate older settings into the
 * current ones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FenraNix.UI.Annotations;
using FenraNix.Utils;

namespace FenraNix.UI.Components.States
{
    [Serializable]
    public sealed class ListLayoutColumnModel
    {
        private string _name;

        /// <summary>
        /// Null assignments are ignored, so Name starts null but can never be cleared back to null
        /// once set.
        /// </summary>
        public string Name { get => _name; set { if (value != null) _name = value; } }
        public string Caption { get; set; }
        public string ValueFormat { get; set; }
        public string Expression { get; set; }
        public bool Hidden { get; set; }
        public int? GroupIndex { get; set; }
        public string GroupInterval { get; set; }
        public int? SortIndex { get; set; }
        public bool SortDescending { get; set; }
        public bool Fixed { get; set; }
        public bool AutoSize { get; set; }
        public int Width { get; set; }

        public int? LayoutRow { get; set; }
        public int LayoutRowSpan0 { get; set; }
        public int? LayoutColumn { get; set; }
        public int LayoutColumnSpan0 { get; set; }

        public IList<ListLayoutColumnSummaryModel> GroupSummaries { get; } = new List<ListLayoutColumnSummaryModel>();
        public IList<ListLayoutColumnSummaryModel> Summaries { get; } = new List<ListLayoutColumnSummaryModel>();


        /// <summary>
        /// Compares each scalar property, then both summary lists in order, using the summary
        /// Equals. A null argument throws rather than returning false.
        /// </summary>
        internal bool Equals(ListLayoutColumnModel other)
        {
            return
                Name == other.Name &&
                Caption == other.Caption &&
                ValueFormat == other.ValueFormat &&
                Expression == other.Expression &&
                Hidden == other.Hidden &&
                GroupIndex == other.GroupIndex &&
                GroupInterval == other.GroupInterval &&
                SortDescending == other.SortDescending &&
                SortIndex == other.SortIndex &&
                Fixed == other.Fixed &&
                AutoSize == other.AutoSize &&
                Width == other.Width &&
                LayoutRow == other.LayoutRow &&
                LayoutRowSpan0 == other.LayoutRowSpan0 &&
                LayoutColumn == other.LayoutColumn &&
                LayoutColumnSpan0 == other.LayoutColumnSpan0 &&
                Summaries.SequenceEqual(other.Summaries, (x, y) => x.Equals(y)) &&
                GroupSummaries.SequenceEqual(other.GroupSummaries, (x, y) => x.Equals(y));
        }
        public override string ToString()
        {
            // A null Name shows as "Name: null".
            var result = Name ?? "Name: null";

            // A null LayoutRow or LayoutColumn makes the lifted comparison false, so no position
            // prefix is added.
            if (LayoutRow >= 0 && LayoutColumn >= 0)
            {
                // The span is added to the start. LayoutRow 1, LayoutRowSpan0 2, LayoutColumn 0,
                // LayoutColumnSpan0 0 gives "(row 1-3, column 0) Name".
                var layoutColumn = LayoutColumnSpan0 <= 0 ? LayoutColumn.ToString() : String.Format("{0}-{1}", LayoutColumn, LayoutColumn + LayoutColumnSpan0);
                var layoutRow = LayoutRowSpan0 <= 0 ? LayoutRow.ToString() : String.Format("{0}-{1}", LayoutRow, LayoutRow + LayoutRowSpan0);
                result = String.Concat("(row ", layoutRow, ", column ", layoutColumn, ") ", result);
            }

            return result;
        }


        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public UIListColumnSizeMode? WidthMode
        {
            set
            {
                // Only Fill turns AutoSize on. Any other mode turns it off, and null leaves it
                // unchanged.
                if (value.HasValue)
                    AutoSize = value.Value == UIListColumnSizeMode.Fill;
            }
        }
        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool? Visible
        {
            set
            {
                // Inverted into Hidden. Null leaves Hidden unchanged.
                if (value.HasValue)
                    Hidden = !value.Value;
            }
        }
        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool? SortAscending
        {
            set
            {
                // Inverted into SortDescending. Null leaves it unchanged.
                if (value.HasValue)
                    SortDescending = !value.Value;
            }
        }
        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string MemberName
        {
            set
            {
                // Forwards to Name. The null check repeats Name's own rule.
                if (value != null)
                    Name = value;
            }
        }
    }
}
