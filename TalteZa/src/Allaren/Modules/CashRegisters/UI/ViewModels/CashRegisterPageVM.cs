/*
 * Cash documents page, available only outside warehouseman mode, with the cash register enabled in
 * settings and with cash register access granted. InitializeAsync creates the cash documents list
 * asynchronously, attaches it as a child, and that list is what GetActiveList returns.
 */
using System.Threading.Tasks;
using Allaren.Data;
using Allaren.Data.Settings;
using Allaren.Framework;
using Allaren.Modules.CashRegisters.UI.Controllers;
using Allaren.Modules.Profiles.Data.Entities;
using Allaren.Modules.Profiles.Logic;
using Allaren.UI.ViewModels;
using Allaren.Utils;
using FenraNix.UI.Annotations;

namespace Allaren.Modules.CashRegisters.UI.ViewModels
{
    [UIController(typeof(Controllers.CashRegistersPageController))]
	public class CashRegisterPageVM : AllarenPageVM, IInitializeAsync
    {
        private ListVM _cashRegister;


        public override bool Available => PageAvailable;

        public override TalteZaPageType PageType => TalteZaPageType.CashRegister;

        [UILayout(0x14)]
        public ListVM CashRegisters { get; private set; }


        [System.Obsolete("Initalize using AllarenAsyncClassFactory", true)]
        public CashRegisterPageVM()
        {
        }

        /// <summary>
        /// Uses the base caption unless it is null or empty, then the translated fixed one.
        /// </summary>
        public override string ToString() => AllarenDataHelper.FirstNotNullOrEmpty(base.ToString(), _TX("Kasa"));

        /// <summary>
        /// Returns null until InitializeAsync has created the list.
        /// </summary>
        public override ListVM GetActiveList() => CashRegisters;

        public async Task InitializeAsync()
        {
            // Sets both the property and its backing field to the same list.
            CashRegisters = _cashRegister = await AllarenAsyncClassFactory.Create<CashRegistersVM>();
            SetChild(CashRegisters, true);
        }

        internal static bool PageAvailable => ProfileManager.Instance.Profile.WorkMode != TalteZaMode.Warehouseman && AllarenSettingsManager.Current.EnableCashRegister && AllarenPermissionManager.CanAccessCashRegister;

    }
}
