/*
 * A row of the works list that reads id, start, total hours and subject from its work model at
 * each access, shown as three list columns and a two-row card layout.
 */
using System;
using System.ComponentModel;
using FenraNix.UI.Annotations;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    /// <summary>
    /// A row of the list of works (<see cref="WorksVM"/>).
    /// </summary>
    public class WorkListItemVM : ListItemVM<Work>
    {
        /// <summary>
        /// A work without an id reports 0.
        /// </summary>
        public override int Id => Model.Id ?? 0;

        [UIListColumn(10, Size = 120, Format = "yyyy-MM-dd HH:mm")]
        [UILayout(0, 0)]
        [DisplayName("Rozpoczęcie")]
        public DateTime? Start => Model.Start;

        [UIListColumn(20, Size = 60)]
        [UILayout(0, 1)]
        [DisplayName("RBH")]
        public double? TotalHours => Model.GetRealTotalHours();

        [UIListColumn(30, Size = 200)]
        [UILayout(1, 0, ColumnSpan = 2)]
        [DisplayName("Temat")]
        public string Subject => Model.Subject;

        public WorkListItemVM(Work model)
            : base(model)
        {
        }
    }
}
