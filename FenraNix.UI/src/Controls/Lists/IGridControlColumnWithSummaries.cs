/*
 * Grid column with separate lists of column and group summaries, each list paired with an Add
 * method taking a UISummaryType.
 */
using System.Collections.Generic;
using FenraNix.UI.Annotations;

namespace FenraNix.UI.Controls.Lists
{
    public interface IGridControlColumnWithSummaries : IGridControlColumn
    {
        IList<UISummaryType> GroupSummaries { get; }
        IList<UISummaryType> Summaries { get; }

        void AddSummary(UISummaryType summaryType);
        void AddGroupSummary(UISummaryType summaryType);
    }
}
