/*
 * Read-only list row over a TechnologyWorkstation that exposes its operation name, code, name and
 * three numeric values as columns tagged with UIListColumn numbers 19 to 40.
 */
using System.ComponentModel;
using FenraNix.UI.Annotations;
using Allaren.Modules.Production.Workstations.Data;
using Allaren.Modules.Production.Workstations.Data.Entities;
using Allaren.UI.Annotations;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
    public class WorkstationListItemVM : ListItemVM<TechnologyWorkstation>
    {
        public WorkstationListItemVM(TechnologyWorkstation workstation)
        {
            this.Model = workstation;
        }

        /// <summary>
        /// A workstation with a null Id shows as 0.
        /// </summary>
        public override int Id => this.Model.Id ?? 0;

        [DisplayName("Nazwa")]
        public override string DisplayName => this.Model.Name;

        [UIListColumn(19), DisplayName("Nazwa operacji")]
        public string OperationName => this.Model.OperacjaNazwa;

        [UIListColumn(23), DisplayName("Kod")]
        public string Code => this.Model.Code;

        [UIListColumn(27), DisplayName("Nazwa")]
        public string Name => this.Model.Name;

        [UIListColumn(31), UINumeric()]
        public decimal? Tpz => this.Model.Tpz;

        /// <summary>
        /// Shown with zero decimal places. Tpz and Efficiency use UINumeric without a DecimalPlaces
        /// setting, and Tpz has no DisplayName.
        /// </summary>
        [UIListColumn(35), UINumeric(DecimalPlaces = 0), DisplayName("Ilość osób")]
        public decimal? PersonelCount => this.Model.PersonelCount;

        [UIListColumn(40), UINumeric, DisplayName("Wydajność")]
        public decimal? Efficiency => this.Model.Efficiency;
    }
}
