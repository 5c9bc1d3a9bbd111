/*
 * Commands for the card of a single cash register document. Apply and Ok are allowed only before
 * the document is created. AddSettlement lets the user pick one settlement of the header's
 * contractor and pairs it with the document's own settlement through the payments API. Storno
 * reverses the payment after a confirmation. Print saves pending edits before printing. Each
 * command X has a matching CanX that wraps a condition on the view model with CreateStatus.
 */
using System;
using System.Linq;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using TalteZa;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.CashRegisters.ViewModels;
using TalteZa.Printing;
using TalteZa.UI.Controllers;
using Allaren.UI;

namespace TalteZa.Modules.CashRegisters.Controllers
{
    [UIHotMenu("AddSettlement")]
    public class CashRegisterController : EntityEditableController<CashRegisterVM, CashRegister>
    {
      /// <summary>
      /// Once the model is created, the header fields stop being writable, so there is nothing left
      /// to apply.
      /// </summary>
      public IUICommandStatus CanApply(CashRegisterVM vm)
      {
        return CreateStatus(!vm.Model.IsCreated());
      }

      public IUICommandStatus CanOk(CashRegisterVM vm)
      {
        return CreateStatus(!vm.Model.IsCreated());
      }

        [UIBrowsable(false), UIIcon(typeof(AppIcons), "Add"), UIStyle(BackgroundColor = "Red")]
        public void AddSettlement(CashRegisterVM vm)
        {
            // Sends a settlement request that pairs the header's settlement (left) with the
            // selected one (right). It then refreshes the settlement list and the model so the
            // card shows the new remainders.
            Action<int?> Save = selected =>
            {
                Allaren.Logic.ProfileManager.Instance.Api.VendoUserContext.PlatnosciPlatnosci.DodajRozliczenieMaksymalne(new Vendo.API.DTO.Platnosci.PlatnoscRozliczenieMaksimumNoweDTO()
                {
                    MetodaRozliczenia = MetodaRozliczeniaMaksymalnego.NajdluzszaWaluta,
                    RozrachunekLewy = new Vendo.API.DTO.SzukanyRekordDTO { ID = vm.Header.Model.SettlementID },
                    RozrachunekPrawy = new Vendo.API.DTO.SzukanyRekordDTO { ID = selected }
                }, null);

                vm.Settlement.Refresh();
                vm.RefreshModel();
            };

            // The dialog lists settlements of the header's contractor. A null result is ignored.
            // With zero selected items the callback returns, with exactly one it saves, and with
            // more than one nothing happens.
            VendoUIManager.ShowSelectDialog(new SettlementsSelectVM(vm.Header.Contractor), (SettlementsSelectVM s) =>
            {
                try
                {
                    if (s != null)
                    {
                        var items = s.SelectedFocusedItems.Select(x => ((object)x.Key, x.Model)).ToArray();

                        if (items.Length == 0)
                        {
                            return;
                        }
                        else if (items.Length == 1)
                        {
                            // Item2 is the selected item's model, and its possibly null Id becomes
                            // the right-hand settlement.
                            Save(items?.FirstOrDefault().Item2?.Id);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors from the API call surface here, because they are raised inside the
                    // dialog callback.
                    UIManager.ShowException(this, ex);
                }
            });
        }

        public IUICommandStatus CanAddSettlement(CashRegisterVM vm)
        {
            // Settling requires an online connection and a saved document that is not cancelled
            // (Anulowana).
            return CreateStatus(AppContext.IsOnline && vm.Model.IsCreated() && vm.Model.EState != StanPlatnosci.Anulowana);
        }

        public async void Storno(CashRegisterVM vm)
        {
            // A document that has not been saved has no Id to reverse.
            if (!vm.Model.Id.HasValue) { return; }

            try
            {
                if (await VendoUIManager.ShowConfirmation("Czy na pewno wykonać StorNo płatności?", ""))
                {
                    UnitOfWork.Instance.CashRegisterRepository.Storno(vm.Model.Id.Value);
                    // The settlement list is refreshed only when its tab is readable, which means
                    // online.
                    if (vm.GroupSettlementCanRead) vm.Settlement.Refresh();
                    vm.RefreshModel();
                }
            }
            catch (Exception ex)
            {
                VendoUIManager.TryShowException(this, ex);
            }
        }

        public IUICommandStatus CanStorno(CashRegisterVM vm)
        {
            // Reversal is blocked for posted and for cancelled payments.
            return CreateStatus(!vm.Model.IsPosted && vm.Model.EState != StanPlatnosci.Anulowana);
        }

        public void Print(CashRegisterVM vm)
        {
            // Saves first so that the printout matches the edited card.
            if (vm.IsChanged)
            {
                Save(vm);
            }

            PrintingManager.PrintEntity(vm.Model);
        }

        public IUICommandStatus CanPrint(CashRegisterVM vm)
        {
            return CreateStatus(PrintingManager.CanPrintEntityBase(vm.Model));
        }

        protected override void OnAccept(CashRegisterVM vm)
        {
            // Refreshes after saving so the view model reflects the state the repository stored.
            Save(vm);
            vm.RefreshModel();
        }
    }
}
