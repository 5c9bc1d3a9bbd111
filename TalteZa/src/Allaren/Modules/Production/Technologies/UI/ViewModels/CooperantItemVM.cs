/*
 * Wraps a TechnologyOperationCooperant as a list row, reading every value from the model on each
 * access: an id, a display name, and two listed columns holding the operation name and the
 * cooperant name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using FenraNix.UI.Annotations;
using Allaren.Modules.Production.Technologies.Data.Repositories;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
    public class CooperantItemVM : ListItemVM<TechnologyOperationCooperant>
    {
        public CooperantItemVM(TechnologyOperationCooperant model)
        {
            this.Model = model;
        }

        /// <summary>
        /// A model whose Id is null gives 0 here rather than throwing.
        /// </summary>
        public override int Id => Model.Id.GetValueOrDefault();

        [DisplayName("Nazwa")]
        public override string DisplayName => Model.KooperantNazwa;

        [UIListColumn(19), DisplayName("Operacja technologiczna")]
        public string OperationName => Model.OperacjaNazwa;

        [UIListColumn(23), DisplayName("Kooperant")]
        public string CooperantName => Model.KooperantNazwa;


    }
}
