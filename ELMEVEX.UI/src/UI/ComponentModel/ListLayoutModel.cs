/*
 * Layout record for a whole list: a column collection that is created empty and cannot be
 * replaced, plus flags for the find panel, grouping, footers, column visibility and auto width.
 */
namespace ELMEVEX.UI.ComponentModel
{
    using System.Collections.Generic;

    public sealed class ListLayoutModel
    {
        public IList<ListLayoutColumnModel> Columns { get; } = new List<ListLayoutColumnModel>();

        public bool FindVisible { get; set; }

        public bool GroupByVisible { get; set; }

        public bool FooterVisible { get; set; }

        public bool GroupFooterVisible { get; set; }

        public bool ColumnsVisible { get; set; }

        public bool ColumnsAutoWidth { get; set; }
    }
}
