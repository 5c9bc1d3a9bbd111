/*
 * Row view model for lists of case procedures, with code and name columns in that layout order. Id
 * and display name come from the wrapped CaseProcedureModel.
 */
using System.ComponentModel;
using FenraNix.UI.Annotations;
using Allaren.Data.Linq;
using Allaren.Modules.CRM.Events.Data.Models;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    /// <summary>
    /// ViewModel used to represent Rows in lists displaying case procedures.
    /// </summary>
    public class CaseProcedureItemVM : ListItemVM
    {
        #region Properties

        /// <summary>
        /// Set once in the constructor and read by every property, so a null model fails on the
        /// first property access.
        /// </summary>
        public CaseProcedureModel Model { get; }

        [UIListColumn(ListColumnType.Code)]
        [UILayout(0)]
        [DisplayName("Kod")]
        public override string Code => Model.Code;

        [UIListColumn(ListColumnType.Name)]
        [UILayout(1)]
        [DisplayName("Nazwa")]
        public string Name => Model.Name;

        #endregion

        public CaseProcedureItemVM(CaseProcedureModel model)
        {
            Model = model;
        }

        #region Overrides of EntityItemVM

        public override int Id => Model.Id;

        [DisplayName("Nazwa")]
        public override string DisplayName => Model.Name;

        #endregion
    }
}
