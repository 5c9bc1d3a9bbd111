/*
 * Window view model for choosing a case kind and a case procedure. Each lookup is built on first
 * access and cached in its field. The kinds lookup lists only enabled event kinds flagged IsCase,
 * each shown by id and name. Ok only checks that a kind was chosen and throws a translated message
 * otherwise.
 */
using System.ComponentModel;
using System.Linq;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using Allaren.Data;
using Allaren.UI;
using Allaren.UI.Attributes;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    [UIWindowLayout(Width = 350, Height = 150)]
    public class AddCaseVM : VendoBaseVMWithSettings
    {
        #region Properties - Fields

        private IItemLookup _kindsLookup;
        private IItemLookup _caseProceduresLookup;
        private int? _procedureId;

        #endregion

        [DisplayName("Procedura sprawy")]
        [VendoUILookup(nameof(CaseProceduresLookup))]
        public int? ProcedureId
        {
            get => _procedureId;
            set => _procedureId = value;
        }

        /// <summary>
        /// Procedure choices come from a CaseProceduresVM, created inside the lookup factory
        /// delegate.
        /// </summary>
        public IItemLookup CaseProceduresLookup => _caseProceduresLookup ?? (_caseProceduresLookup = Allaren.UI.ViewModels.VendoUILookup.Create(() => new CaseProceduresVM()));


        [DisplayName("Rodzaj sprawy")]
        [VendoUILookup(nameof(KindsLookup))]
        public int? Kind { get; set; }
        public IItemLookup KindsLookup => _kindsLookup ?? (_kindsLookup = Allaren.UI.ViewModels.VendoUILookup.Create(() => VendoDictionaries.GetEnabledEventKinds()
                .Where(x => x.IsCase)
                .Select(x => new DisplayVM(x.Id, x.Name))
                .ToList()));

        [DisplayName("Utwórz")]
        public void Ok()
        {
            // Kind is the only required value; ProcedureId may stay null and still pass.
            if (!Kind.HasValue)
                throw new System.Exception("Nie wybrano rodzaju sprawy".TX());

        }

        /// <summary>
        /// Retruns viewModel name
        /// </summary>
        /// <returns></returns>
        public override string ToString() => "Sprawa".TX();
    }
}
