/*
 * Serializable state of a whole list view: feature flags, a filter expression, per-column models
 * and format rules. Equals supports comparing two layouts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenraNix.Utils;

namespace FenraNix.UI.Components.States
{
    [Serializable]
    public sealed class ListLayoutModel
    {
        public bool FindVisible { get; set; }
        public bool GroupByVisible { get; set; }
        public bool GroupFooterVisible { get; set; }
        public bool FooterVisible { get; set; }
        public bool AutoCollapseGroups { get; set; }
        public string FilterExpression { get; set; }

        public IList<ListLayoutColumnModel> Columns { get; } = new List<ListLayoutColumnModel>();
        public IList<ListLayoutFormatModel> Formats { get; } = new List<ListLayoutFormatModel>();


        /// <summary>
        /// Compares the flags, the filter text and the columns in order, each column through its
        /// own Equals. Formats are not compared, so layouts differing only in formats count as
        /// equal. A null argument throws.
        /// </summary>
        internal bool Equals(ListLayoutModel other)
        {
            return
                FindVisible == other.FindVisible &&
                GroupByVisible == other.GroupByVisible &&
                GroupFooterVisible == other.GroupFooterVisible &&
                FooterVisible == other.FooterVisible &&
                AutoCollapseGroups == other.AutoCollapseGroups &&
                string.Equals(FilterExpression, other.FilterExpression) &&
                Columns.SequenceEqual(other.Columns, (x, y) => x.Equals(y));
        }
    }
}
