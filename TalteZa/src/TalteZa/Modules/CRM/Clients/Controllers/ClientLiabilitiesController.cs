/*
 * Turns selected client liabilities into a cash-register payment document and opens it in a dialog
 * for editing. AddPayments lets the settlement repository prepare one cash register covering all
 * selected documents. AddPayment builds one by hand for the focused document, with the unpaid
 * remainder as its amount. Both then choose a registry, preselect a payment form, lock the
 * currency and refresh the list when the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Modules.CashRegisters.Controllers;
using TalteZa.Modules.CashRegisters.ViewModels;
using TalteZa.Modules.CRM.Clients.ViewModels;
using TalteZa.UI.Controllers;
using Allaren.UI;

namespace TalteZa.Modules.CRM.Clients.Controllers
{
    [UIHotMenu(nameof(AddPayments))]
    public class ClientLiabilitiesController : ListController
    {
        [UIIcon(typeof(AppIcons), "Add")]
        [UIStyle(BackgroundColor = "Red")]
        [UIBrowsable(false)]
        public async void AddPayments(ClientLiabilitiesVM vm)
        {
            try
            {
                // Each selected row must be a ClientLiabialitiesItemVM whose document Id has a
                // value; otherwise Cast or Value throws, and the catch below reports it.
                var documentIds = vm.SelectedRows.Cast<ClientLiabialitiesItemVM>().Select(x => x.Model.Model.Id.Value).ToList();
                var cashRegister = UnitOfWork.Instance.SettlementRepository.PreparePayment(documentIds);
                var cashRegisterVM = new CashRegisterVM(cashRegister);
                // The buyer comes from the first selected row only. CanAddPayments requires a
                // selection, so First has a row to read.
                cashRegister.ClientId = vm.SelectedRows.Cast<ClientLiabialitiesItemVM>().First().Model.Model.BuyerClientId;

                // The default registry from settings wins. Otherwise the first register offered by
                // the header is used, and with none the prepared RegistryId is kept.
                if (SettingsManager.Current.DefaultCashRegister.HasValue)
                    cashRegister.RegistryId = SettingsManager.Current.DefaultCashRegister.Value;
                else
                {
                    var registry = cashRegisterVM.Header.Registers.FirstOrDefault();
                    if (registry != null)
                        cashRegister.RegistryId = registry.Id;
                }


                // Picks the cash-register payment form with the smallest Id. If there is no such
                // form, PaymentFormId keeps its current value.
                var firstPaymentId = DbDictionaries.GetPaymentForms().Where(x => x.IsCashRegister).OrderBy(x => x.Id)?.FirstOrDefault()?.Id;
                if (firstPaymentId.HasValue)
                    cashRegisterVM.Header.PaymentFormId = firstPaymentId.Value;

                // Rows numbered A/1 and A/2 give the text followed by "A/1, A/2". TrimEnd removes
                // only trailing commas.
                cashRegister.Description = $"Zapłata za {string.Join(", ", vm.SelectedRows.Cast<ClientLiabialitiesItemVM>().Select(x => x.FullNumber)).TrimEnd(',')}";

                var confirmed = await AllarenUIManager.ShowConfirmation(message: "Czy utworzyć dokument kasowy dla zaznaczonych dokumentów?");
                // Declining returns before any dialog opens, although the cash register has
                // already been prepared.
                if (!confirmed) return;

                // With several documents the amount becomes read-only. With one, its editability
                // is left as the view model set it; the currency is locked either way.
                if (vm.SelectedRows.Cast<ClientLiabialitiesItemVM>().Count() > 1)
                    cashRegisterVM.Header.AmountCanWrite = false;
                cashRegisterVM.Header.CurrencyCanWrite = false;

                AllarenUIManager.ShowDialog(cashRegisterVM, callback: x =>
                {
                    // Runs whatever result the dialog returns.
                    vm.Refresh();
                });
            }
            catch (Exception ex)
            {
                // Failures in building or showing the document are shown to the user here instead
                // of escaping the async void method.
                AllarenUIManager.TryShowException(this, ex);
            }
        }

        public IUICommandStatus CanAddPayments(ClientLiabilitiesVM vm)
        {
            // A null SelectedRows makes the lifted comparison false, so the command is disabled.
            return CreateStatus(AppContext.IsOnline && vm.SelectedRows?.Count > 0);
        }

        [UIIcon(typeof(AppIcons), "Edit")]
        [UIAction(ContextMember = nameof(ClientLiabilitiesVM.Items), IsPrimary = true)]
        [UIStyle(BackgroundColor = "Orange")]
        public async void AddPayment(ClientLiabilitiesVM vm)
        {
            try
            {
                var confirmed = await AllarenUIManager.ShowConfirmation(message: "Czy utworzyć dokument kasowy?");
                if (!confirmed) return;
                // This direct cast relies on CanAddPayment, which allows only a focused
                // ClientLiabialitiesItemVM.
                var document = ((ClientLiabialitiesItemVM)vm.FocusedItem).Model.Model;
                var cashRegister = new CashRegister();
                cashRegister.CurrencyID = document.CurrencyId;
                // Unpaid remainder: gross 1000 and paid 250 give 750.
                cashRegister.Amount = document.GrossValue - document.PaidValue;
                cashRegister.ClientId = document.BuyerClientId;
                cashRegister.EntryDate = DateTime.Now;
                // Purchase documents produce a Draw; every other kind group produces a
                // Contribution.
                cashRegister.EType = Document.GetDocumentKindGroup(document.EKindId) == EDocumentKindGroup.Purchase ? eCashRegisterType.Draw : eCashRegisterType.Contribution; ;
                cashRegister.DocumentId = document.Id;

                cashRegister.Settlements = new List<Settlement>()
                {
                    new Settlement { DocumentId = document.Id.Value, Remained = Math.Min(document.GrossValue - document.PaidValue, cashRegister.Amount) }
                };
                cashRegister.Description = $"Zapłata za {document.FullNumber}";

                var cashRegisterVM = new CashRegisterVM(cashRegister);

                if (SettingsManager.Current.DefaultCashRegister.HasValue)
                    cashRegister.RegistryId = SettingsManager.Current.DefaultCashRegister.Value;
                else
                {
                    var registry = cashRegisterVM.Header.Registers.FirstOrDefault();
                    if (registry != null)
                        cashRegister.RegistryId = registry.Id;
                }

                var firstPaymentId = DbDictionaries.GetPaymentForms().Where(x => x.IsCashRegister).OrderBy(x => x.Id)?.FirstOrDefault()?.Id;
                if (firstPaymentId.HasValue)
                    cashRegisterVM.Header.PaymentFormId = firstPaymentId.Value;

                // The single-document case keeps the amount editable, unlike AddPayments with
                // several documents.
                cashRegisterVM.Header.AmountCanWrite = true;
                cashRegisterVM.Header.CurrencyCanWrite = false;

                AllarenUIManager.ShowDialog(cashRegisterVM, callback: x =>
                {
                    vm.Refresh();
                });
            }
            catch (Exception ex)
            {
                AllarenUIManager.TryShowException(this, ex);
            }
        }

        public IUICommandStatus CanAddPayment(ClientLiabilitiesVM vm)
        {
            var item = vm.FocusedItem as ClientLiabialitiesItemVM;
            // Also requires that the document's EKindId is a defined EDocumentKind value.
            return CreateStatus(AppContext.IsOnline && item != null && Enum.IsDefined(typeof(EDocumentKind), item.Model.Model.EKindId));
        }
    }
}
