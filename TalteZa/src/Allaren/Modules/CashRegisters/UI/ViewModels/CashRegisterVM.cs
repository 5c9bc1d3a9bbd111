/*
 * Dialog card of one cash document with a header tab and a settlements tab. The constructor makes
 * the settlements tab readable only when the app is online and turns printing on; InitializeAsync
 * then creates the header over the same model and attaches it. The settlements list is created on
 * first read, and Validate checks the header's register and amount before the base rules.
 */
using System.Threading.Tasks;
using Allaren.Framework;
using Allaren.Modules.CashRegisters.Data.Entities;
using Allaren.Modules.CashRegisters.UI.Controllers;
using Allaren.UI;
using Allaren.UI.ValueFormatters;
using Allaren.UI.ViewModels;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using TalteZa.UI.ViewModels;

namespace Allaren.Modules.CashRegisters.UI.ViewModels
{
    [UIWindow(UIWindowType.Dialog)]
    [UIController(typeof(Controllers.CashRegisterController))]
    public class CashRegisterVM : LogicEntityVM<CashRegister>
    {
        private SettlementsVM _cashRegisterSettlement;

        [UIGroup(ActiveGroupProperty = nameof(GroupTabsActiveTab))]
        public string GroupTabs => "Tabs";
        [UIBrowsable(false)]
        public string GroupTabsActiveTab { get; set; }

        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(0)]
		[UIIcon(typeof(AppIcons), "ThList")]
        [System.ComponentModel.DisplayName("Dane")]
        public string GroupGeneral => _TX("Nagłówek");

        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(1)]
        [UIIcon(typeof(AppIcons), "List")]
        public string GroupSettlement => _TX("Rozliczenia");
        /// <summary>
        /// Set once in Initialize from the online state, so it does not follow later connection
        /// changes.
        /// </summary>
        public bool GroupSettlementCanRead { get; private set; }

        [UIGroup(nameof(GroupGeneral))]
        [UILayout(38)]
        [UILabel(Show = false)]
        [System.ComponentModel.DisplayName("Nagłówek")]
        public CashRegisterHeaderVM Header { get; private set; }

        [UIGroup(nameof(GroupSettlement))]
        [UILayout(44)]
        [UILabel(Show = false)]
        [System.ComponentModel.DisplayName("Rozliczenia")]
        public SettlementsVM Settlement => GetOrCreateChild(ref _cashRegisterSettlement, () => new SettlementsVM(this, Model.Id, null));



        [System.Obsolete("Initalize using AllarenAsyncClassFactory", true)]
        public CashRegisterVM()
        {
            Initialize();
        }

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            // The header gets a function returning Model rather than the model itself, so it reads
            // whatever Model currently is.
            Header = await AllarenAsyncClassFactory.Create<CashRegisterHeaderVM>(x => x.SetInitializationParameters(() => Model));
            SetChild(Header, true);
        }

        public override string ToString()
        {
            // The document number is used once present; before that the label follows the type,
            // empty for any other type.
            if (!string.IsNullOrEmpty(Model.Number))
                return Model.Number;

            switch (Model.EType)
            {
                case eCashRegisterType.Draw:
                    return _TX("Wypłata");
                case eCashRegisterType.Contribution:
                    return _TX("Wpłata");
                default:
                    return "";
            }
        }

        public override void Validate(DataStateBuilder stateBuilder)
        {
            try
            {
                // Registry 0 means no register chosen, including a chosen register that had no id.
                if (Header.Registry == 0)
                    stateBuilder.Add("Registry", DataStateType.Invalid, _TX("Proszę wybrać rejestr."));
                // A zero amount is marked invalid on the Amount field.
                if (Header.Amount == 0)
                    stateBuilder.Add("Amount", DataStateType.Invalid, _TX("Kwota musi być większa od 0."));

                base.Validate(stateBuilder);
            }
            catch (System.Exception exception)
            {
                // Any exception, including one from a Header that is not yet created, is shown to
                // the user instead of propagating, leaving the state built so far.
                AllarenUIManager.TryShowException(this, exception);
            }
        }

        public void Initialize()
        {
            GroupSettlementCanRead = AllarenAppContext.IsOnline;
            SupportsPrinting = true;
        }
    }
}
