/*
 * Card view model for one cash register document. It holds a tab group with a header tab and a
 * settlement tab; the settlement tab is readable only online. The header and settlement child view
 * models are created lazily on first access. ToString shows the document number, or the document
 * type while there is no number. Validate requires a registry and a non-zero amount before running
 * the base checks.
 */
using System;
using System.Collections.Generic;
using ELMEVEX.Data;
using Allaren.Data;
using TalteZa.Entities;
using TalteZa.Helpers;
using TalteZa.Modules.CashRegisters.Controllers;
using TalteZa.UI.ViewModels;
using Allaren.UI;
using Allaren.UI.ViewModels;
using ELMEVEX.UI.Attributes;
using TalteZa.Resources;

namespace TalteZa.Modules.CashRegisters.ViewModels
{
    [UIController(typeof(CashRegisterController))]
    public class CashRegisterVM : LogicEntityVM<CashRegister>
    {
        #region Atrybuty prywatne

        private CashRegisterHeaderVM _cashRegisterHeader;
        private SettlementsVM _cashRegisterSettlement;

        #endregion Atrybuty prywatne

        #region Grupy

        #region Informacje

        [UIGroup(ActiveGroupProperty = nameof(GroupTabsActiveTab))]
        public string GroupTabs => "Tabs";

        [UIBrowsable(false)]
        public string GroupTabsActiveTab { get; set; }

        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(0)]
        [UIIcon(typeof(AppIcons), "ThList")]
        public string GroupGeneral => Names.Header;

        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(1)]
        [UIIcon(typeof(AppIcons), "List")]
        public string GroupSettlement => Names.Settlement;

        public bool GroupSettlementCanRead => AppContext.IsOnline;

        #endregion Informacje

        [UIGroup(nameof(GroupGeneral))]
        [UILayout]
        [UILabel(Show = false)]
        public CashRegisterHeaderVM Header => GetOrCreateChild(ref _cashRegisterHeader);

        [UIGroup(nameof(GroupSettlement))]
        [UILayout]
        [UILabel(Show = false)]
        public SettlementsVM Settlement => GetOrCreateChild(ref _cashRegisterSettlement,
            () => new SettlementsVM(() => Model.Id));

        #endregion Grupy

        public CashRegisterVM(CashRegister model) :
            base(model)
        {
            
        }

        public override string ToString()
        {
            // A document without a number is titled by its type; any type other than Draw or
            // Contribution yields an empty title.
            if (string.IsNullOrEmpty(Model.Number))
            {
                switch (Model.EType)
                {
                    case eCashRegisterType.Draw:
                        return TalteZa.Resources.Names.Draw;

                    case eCashRegisterType.Contribution:
                        return TalteZa.Resources.Names.Contribution;
                }

                return "";
            }

            return Model.Number;
        }

        public override void Validate(IModelStateBuilder stateBuilder)
        {
            try
            {
                // A registry of 0 means none was chosen, because registry dictionary ids default
                // to 0.
                if (Header.Registry == 0)
                {
                    stateBuilder.AddError(nameof(Header.Registry), "Proszę wybrać rejestr.");
                }

                // Only an exact zero is rejected here.
                if (Header.Amount == 0)
                {
                    stateBuilder.AddError(nameof(Header.Amount), "Kwota musi być większa od 0.");
                }
                
                // Exceptions are shown instead of propagated, so errors added before a failure
                // remain in the state builder.
                base.Validate(stateBuilder);
            }
            catch (Exception exception)
            {
                AllarenUIManager.TryShowException(this, exception);
            }
        }
    }
}
