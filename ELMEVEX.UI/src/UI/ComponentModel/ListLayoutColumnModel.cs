/*
 * Mutable layout record for one list column. Its settings are nullable, so an unset value can be
 * told apart from a set one, and the two summary lists are created empty and can be filled but not
 * replaced.
 */
namespace ELMEVEX.UI.ComponentModel
{
    using System.Collections.Generic;
    using ELMEVEX.UI.Attributes;

    public sealed class ListLayoutColumnModel
    {
        public string MemberName { get; set; }

        public string Caption { get; set; }

        public bool? Editable { get; set; }

        public bool? Visible { get; set; }

        public int? GroupIndex { get; set; }

        public bool? SortAscending { get; set; }

        public int? SortIndex { get; set; }

        public UIListColumnSizeMode? WidthMode { get; set; }

        public int? Width { get; set; }

        public int? MinimumWidth { get; set; }

        public IList<ListLayoutColumnSummaryModel> Summaries { get; } = new List<ListLayoutColumnSummaryModel>();

        public IList<ListLayoutColumnSummaryModel> GroupSummaries { get; } = new List<ListLayoutColumnSummaryModel>();
    }
}
