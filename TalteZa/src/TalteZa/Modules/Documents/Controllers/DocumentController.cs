/*
 * Commands for the document editing view, most paired with a Can… method that returns whether the
 * command is enabled. Add and DeleteSelectedItems dispatch on the active tab name to position,
 * attachment or payment handling. Adding positions first makes sure the document has a client
 * (asking for one otherwise) and is saved, then opens an article picker or the scanner, creates
 * the position and opens its card, refreshing the document afterwards. Other commands print, set
 * status, delete, close with optional signature capture, add payments and open generation and
 * report dialogs, and several save pending changes before acting.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using ELMEVEX.Collections.ObjectModel;
using ELMEVEX.ComponentModel;
using ELMEVEX.Data;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Vendo.API.DTO;
using Vendo.API.DTO.Pracownicy.Uprawnienia;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Device.Helpers;
using TalteZa.Entities;
using TalteZa.Models.Documents;
using TalteZa.Modules.Articles.ViewModels;
using TalteZa.Modules.CashRegisters.Controllers;
using TalteZa.Modules.CashRegisters.ViewModels;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.Modules.Media;
using TalteZa.Modules.Media.Controllers;
using TalteZa.Modules.Media.Logic;
using TalteZa.Modules.Statuses.Logic;
using TalteZa.Printing;
using TalteZa.Resources;
using TalteZa.UI;
using TalteZa.UI.Controllers;
using TalteZa.UI.Lists;
using TalteZa.UI.ViewModels;
using Allaren.UI;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.Documents.Controllers
{
    /// <summary>
    /// Kontroler faktury.
    /// </summary>
    [UINavigationMenu("Ok", "Apply", "AddFromScanner")]
    [UIHotMenu("Add", "DeleteSelectedItems")]
    public class DocumentController : EntityEditableController<DocumentVM, Document>
    {
        /// <inheritdoc />
        protected override bool CanSynchronizeInner(DocumentVM vm)
        {
            // Draft documents are never synchronized.
            return !vm.IsDraft;
        }

        #region Subtowary

        /// <summary>
        /// Metoda obsługująca pozycje docelowe - wybór subtowaru ze skanera.
        /// </summary>
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Scanner))]
        public void AddFromScanner(DocumentVM vm)
        {
            // Declared before assignment so the dialog callback in addPosition can call scan; the
            // lambda captures the variable, so it sees the value set below.
            Action scan = null;
            Action<int> addPosition = id =>
                {
                    // Saved on every scanned article, unlike AddPosition, which saves only when
                    // ShouldInvokeSaveOnDocument allows.
                    Save(vm);

                    // A non-null dialog result starts the scanner again for the next article and
                    // refreshes the model; a null result ends the scan loop.
                    VendoUIManager.ShowDialog(new DocumentPositionVM(DocumentHelper.CreatePosition(vm.Model, id)), null, obj =>
                        {
                            if (obj != null)
                            {
                                scan();
                                vm.RefreshModel();
                            }
                        });
                };

            // A barcode with no matching article shows a warning and does not restart scanning, so
            // the loop ends there too.
            scan = () => VendoScannerHelper.FindArticle(
                (barcode, article) =>
                    {
                        if (article != null)
                        {
                            addPosition(article.Id.Value);
                        }
                        else
                        {
                            UIManager.ShowMessage(this, DataStateType.Warning, "Nie odnaleziono towaru dla kodu: \n" + barcode);
                        }
                    },
                x => UIManager.ShowException(this, x), false);

            // AddPositionBase handles the client choice and first save, then starts the first
            // scan.
            this.AddPositionBase(vm, scan);
        }

        /// <summary>
        /// UI: Wybór towaru ze skanera.
        /// </summary>
        public IUICommandStatus CanAddFromScanner(DocumentVM vm)
        {
            // Uses the same rule as the article picker.
            return this.CreateStatus(this.CanAddPositionCore(vm));
        }

        #endregion

        #region Domyślny

        /// <summary>
        /// Metoda domyślna aktywna w zależności od aktualnej zawartości.
        /// </summary>
        [UIBrowsable(false)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Add))]
        [UIStyle(BackgroundColor = "Red")]
        public void Add(DocumentVM vm)
        {
            // The general tab is treated like the positions tab, so Add there adds a position.
            if (vm.GroupTabsActiveTab == "GroupPositions" || vm.GroupTabsActiveTab == "GroupGeneral")
            {
                this.AddPosition(vm);
            }
            else if (vm.GroupTabsActiveTab == "GroupAttachmentsObjectFiles")
            {
                this.AddMedia(vm);
            }
            else if (vm.GroupTabsActiveTab == "GroupPayments")
            {
                this.AddPayment(vm);
            }
            else
            {
                // Other tabs throw; CanAdd returns false for them.
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// UI: Metoda domyślna aktywna w zależności od aktualnej zawartości.
        /// </summary>
        public IUICommandStatus CanAdd(DocumentVM vm)
        {
            if ((vm.GroupTabsActiveTab == "GroupPositions" || vm.GroupTabsActiveTab == "GroupGeneral") && this.CanAddPositionCore(vm))
            {
                return this.CreateStatus(true);
            }

            // Attachments need no permission check beyond being on that tab.
            if (vm.GroupTabsActiveTab == "GroupAttachmentsObjectFiles")
            {
                return this.CreateStatus(true);
            }

            if (vm.GroupTabsActiveTab == "GroupPayments" && this.CanAddPaymentCore(vm))
            {
                return this.CreateStatus(true);
            }

            return this.CreateStatus(false);
        }

        /// <summary>
        /// Metoda domyślna aktywna w zależności od aktualnej zawartości.
        /// </summary>
        [UIBrowsable(false)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Minus))]
        [UIStyle(BackgroundColor = "Red")]
        public void DeleteSelectedItems(DocumentVM vm)
        {
            // Unlike Add, the general tab is not handled here and throws.
            if (vm.GroupTabsActiveTab == "GroupPositions")
            {
                this.DeletePositions(vm);
            }
            else if (vm.GroupTabsActiveTab == "GroupAttachmentsObjectFiles")
            {
                this.DeleteSelectedAttachments(vm);
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// UI: Metoda domyślna aktywna w zależności od aktualnej zawartości.
        /// </summary>
        public IUICommandStatus CanDeleteSelectedItems(DocumentVM vm)
        {
            if (vm.GroupTabsActiveTab == "GroupPositions" && this.CanDeletePositionsCore(vm))
            {
                return this.CreateStatus(true);
            }

            if (vm.GroupTabsActiveTab == "GroupAttachmentsObjectFiles" && this.CanDeleteSelectedAttachmentsCore(vm))
            {
                return this.CreateStatus(true);
            }

            return this.CreateStatus(false);
        }
        #endregion

        #region Pozycje

        /// <summary>
        /// Metoda dodająca pozycję danych
        /// </summary>
        [UIBrowsable(false)]
        public void AddPosition(DocumentVM vm)
        {
            // The early save happens only when clients are already set; otherwise AddPositionBase
            // saves after a client is picked.
            if (vm.Model.AreClientsSet && this.ShouldInvokeSaveOnDocument(vm))
            {
                this.Save(vm);
            }

            // Built on first use and kept in the closure, so repeated picks reuse the same list
            // and its title and search state.
            ListVM report = null;

            Func<ListVM> getArticleList = () =>
                {
                    if (report == null)
                    {
                        // An unsaved document passes id 0; the list is scoped to the document and
                        // both warehouses.
                        report = new ArticlesVM(
                            (vm.Model.Id.GetValueOrDefault(), (EDocumentKind)vm.Model.GetKind().GetValueOrDefault()),
                            null,
                            vm.Model.WarehouseId,
                            vm.Model.Warehouse2Id);
                    }

                    return report;
                };

            this.AddPositionBase(vm, () =>
                VendoListManager.ShowSelectListDialog(getArticleList(), null, false, async articleId =>
                {
                    try
                    {
                        // Saved again for each picked article, under the same Cost-document rule.
                        if (this.ShouldInvokeSaveOnDocument(vm))
                        {
                            this.Save(vm);
                        }

                        // The duplicate check runs only when the positions source is a
                        // ReportSource, and only against the rows it has loaded, matching by
                        // article id.
                        if (vm.Positions.Items is ReportSource<DocumentPositionListItemModel, DocumentPositionsItemVM> itemSource)
                        {
                            var existingPosition = itemSource.FirstOrDefault(x => x.Model.ArticleID == articleId);
                            if (existingPosition != null)
                            {
                                // Confirming opens the existing position's card instead of
                                // creating one; declining falls through and adds a second position
                                // for the same article.
                                if (await VendoUIManager.ShowConfirmation(null, "Wskazany towar już został dodany. Czy zsumować pozycję?"))
                                {
                                    CardManager.ShowCard(TypDanychRekordu.DokSPoz, existingPosition.Id);
                                    return;
                                }
                            }
                        }

                        DocumentPosition position = null;

                        // Creation runs inside the progress action; on success the new position's
                        // card opens, and on error a generic message is shown without the
                        // exception text.
                        VendoUIManager.ShowQuickApiActionProgress(
                            this,
                            "Tworzenie pozycji",
                            () => position = DocumentHelper.CreatePosition(vm.Model, articleId),
                            () => CardManager.ShowCard(position, y =>
                                {
                                    // When the card closes, the document and its positions list
                                    // are refreshed whatever the result.
                                    vm.RefreshModel();

                                    var articleList = getArticleList();

                                    (vm.Positions.Items as FenraNix.UI.Components.IRefreshableDataSource)?.Refresh();

                                    // An accepted card retitles the still-open article list and
                                    // focuses its search so the next article can be picked.
                                    if (y != null)
                                    {
                                        articleList.Title = "Wybór kolejnego towaru";

                                        articleList.FocusSearch();
                                    }
                                }),
                            (e) => UIManager.ShowMessage(this, DataStateType.Error, "Wystąpił błąd podczas tworzenia pozycji"));
                    }
                    catch (Exception exc)
                    {
                        UIManager.ShowException(this, exc);
                    }
                },
                () => vm.RefreshModel()));
        }

        /// <summary>
        /// Metoda reprezentuje logikę wyboru towaru bądź dodania pozycji
        /// </summary>
        public bool CanAddPositionCore(DocumentVM vm)
        {
            // A draft needs only write access; a non-draft also needs the add-position permission
            // for its document kind.
            return
                vm.CanWrite &&
                (vm.IsDraft ||
                 (vm.CanWrite && VendoPermissionManager.HasPermission(UprawnienieTyp.Dokumenty_DodawaniePozycji, vm.Model.KindId)));
        }

        /// <summary>
        /// Metoda dodająca pozycję danych
        /// </summary>
        private void AddPositionBase(DocumentVM vm, Action selectArticle)
        {
            // The listed internal kinds skip the client requirement.
            if (vm.Model.AreClientsSet
                || vm.Model.EKindId.In(EDocumentKind.Receipt, EDocumentKind.InterWarehouseShift, EDocumentKind.InternalOrderMinus, EDocumentKind.InternalReception, EDocumentKind.InternalIssue))
            {
                // Reached only for those kinds without clients; an unsaved one is saved first.
                // With clients set, no save happens here.
                if (!vm.Model.AreClientsSet && vm.Model.EKindId.In(EDocumentKind.Receipt, EDocumentKind.InterWarehouseShift, EDocumentKind.InternalOrderMinus, EDocumentKind.InternalReception, EDocumentKind.InternalIssue))
                {
                    if (!vm.Model.IsCreated())
                    {
                        this.Save(vm);
                    }
                }

                selectArticle();
            }
            else
            {
                // No client yet: the chosen client fills payment info, the document is saved when
                // allowed, the view refreshed, and only then is the article selection started.
                VendoListManager.ShowSelectListDialog(VendoListType.Clients, clientId =>
                    {
                        DocumentHelper.UpdateDocumentPaymentInfo(vm.Model, clientId, true);
                        if (this.ShouldInvokeSaveOnDocument(vm))
                        {
                            this.Save(vm);
                        }

                        vm.RefreshView();

                        selectArticle();
                    });
            }
        }

        /// <summary>
        /// Metoda ustalająca, czy należy wykonać operację zapisywania danych dokumentu przed operacjami dodawania lub edycji jego pozycji. Tworzone pozycje korekt są zapisywane w takim przypadku.
        /// </summary>
        private bool ShouldInvokeSaveOnDocument(DocumentVM vm)
        {
            // True for any unsaved document and for saved documents of any kind but Cost, so a
            // saved Cost document is not re-saved before position changes.
            return !vm.Model.IsCreated() || vm.Model.GetKind() != (int)EDocumentKind.Cost;
        }

        #endregion

        #region Dokumenty laboratoryjne

        /// <summary>
        /// Metoda do usuwania pozycji.
        /// </summary>
        [UIBrowsable(false)]
        public void DeletePositions(DocumentVM vm)
        {
            // One progress step deletes the selected rows one by one.
            var plan = new ExecutionPlan();

            // Holds the first failure and its row for the Completed handler.
            Tuple<Exception, DocumentPositionsItemVM> exception = null;

            plan.Steps.Add(
                "Usuwanie pozycji",
                (n, ct) =>
                {
                    int i = 0;
                    foreach (var pos in vm.Positions.SelectedRows.Cast<DocumentPositionsItemVM>())
                    {
                        try
                        {
                            if (n != null)
                            {
                                // Reports the total count and a zero-based index: with 3 rows the
                                // calls get 0, 1, 2.
                                n(null, vm.Positions.SelectedRows.Count, i++);
                            }

                            UnitOfWork.Instance.DocumentPositionRepository.Delete(new DocumentPosition { Id = pos.Id });
                        }
                        catch (Exception exc)
                        {
                            exception = Tuple.Create(exc, pos);
                            // The first failure stops the loop: earlier rows stay deleted, later
                            // ones are not tried.
                            return;
                        }
                    }
                });

            // The error message and the list refresh are both posted through UIManager.Post; the
            // list refreshes even after a failure so already deleted rows disappear.
            plan.Completed += (sender, args) =>
                {
                    if (exception != null)
                    {
                        UIManager.Post(this, () => UIManager.ShowMessage(this, DataStateType.Error, exception.Item1.Message + " (" + exception.Item2.DisplayName + ")"));
                    }

                    UIManager.Post(this, () => vm.Positions.Refresh());
                };

            VendoUIManager.ShowProgressWindow(this, plan, null, null, false);
        }

        /// <summary>
        /// Metoda określająca dostęp do kasowania pozycji danych
        /// </summary>
        public bool CanDeletePositionsCore(DocumentVM vm)
        {
            // Closed documents never allow position deletion.
            if (vm.Model.IsClosed)
            {
                return false;
            }

            var tab = this.GetActiveTab(vm);

            // An unknown tab falls back to General in GetActiveTab, so it also fails here.
            if (tab == null || tab.Item2 != "GroupPositions")
            {
                return false;
            }

            if (vm.Positions.SelectedRows == null || vm.Positions.SelectedRows.Count == 0)
            {
                return false;
            }

            // Needs write access and all three position permissions (delete, edit, add) for the
            // document kind.
            return
                vm.CanWrite &&
                VendoPermissionManager.HasPermission(UprawnienieTyp.Dokumenty_PozycjeKasowanie, vm.Model.KindId) &&
                VendoPermissionManager.HasPermission(UprawnienieTyp.Dokumenty_PozycjeEdycja, vm.Model.KindId) &&
                VendoPermissionManager.HasPermission(UprawnienieTyp.Dokumenty_DodawaniePozycji, vm.Model.KindId);
        }
        #endregion

        #region Domyślne

        /// <summary>
        /// Otwiera podgląd.
        /// </summary>
        public void Print(DocumentVM vm)
        {
            // Pending changes are saved so the printed entity includes them.
            if (vm.IsChanged)
            {
                this.Save(vm);
            }

            PrintingManager.PrintEntity(vm.Model);
        }

        /// <summary>
        /// Określa dostęp do metody "Print".
        /// </summary>
        public IUICommandStatus CanPrint(DocumentVM vm)
        {
            return this.CreateStatus(PrintingManager.CanPrintEntityBase(vm.Model) && VendoPermissionManager.HasPermission(UprawnienieTyp.Dokumenty_Druk, vm.Model.KindId));
        }

        /// <summary>
        /// Ustawianie statusu dokumentu.
        /// </summary>
        public void SetStatus(DocumentVM vm)
        {
            StatusManager.SetStatus(vm, this);
        }

        /// <summary>
        /// Określa możliwość ustawienia statusu dokumentu.
        /// </summary>
        public IUICommandStatus CanSetStatus(DocumentVM vm)
        {
            // Needs write access, an online connection, status-editing permission and the basic
            // reference permission for documents.
            return this.CreateStatus(vm.CanWrite
                                     && AppContext.IsOnline
                                     && VendoPermissionManager.HasPermission(UprawnienieTyp.Dokumenty_EdycjaStatusu)
                                     && VendoPermissionManager.HasPermission(UprawnienieTyp.Odwolywanie_DostepPodstawowyMozliwePodlaczone, EOdwolywanieType.Dokument));
        }

        /// <summary>
        /// Zapis i zamknięcie
        /// </summary>
        public IUICommandStatus CanOk(DocumentVM vm)
        {
            return this.CreateStatus(vm.CanWrite);
        }

        /// <summary>
        /// Zapis i zamknięcie
        /// </summary>
        public IUICommandStatus CanApply(DocumentVM vm)
        {
            return this.CreateStatus(vm.CanWrite);
        }

        /// <summary>
        /// Usuwa dokument po potwierdzeniu.
        /// </summary>
        public async void Delete(DocumentVM vm)
        {
            // Cancelling the confirmation ends the command without deleting.
            if (!await VendoUIManager.ShowConfirmation(null, "Czy na pewno usunąć dokument?"))
            {
                return;
            }

            // On success the view closes and a success message is shown.
            VendoUIManager.ShowProgressWindow(
                this,
                Names.Delete,
                () => UnitOfWork.Instance.DocumentRepository.Delete(vm.Model),
                () =>
                    {
                        VendoUIManager.Close(this, true);

                        UIManager.ShowMessage(this, DataStateType.Success, "Usunięto");
                    });
        }

        /// <summary>
        /// Określa możliwość usunięcia dokumentu.
        /// </summary>
        public IUICommandStatus CanDelete(DocumentVM vm)
        {
            return this.CreateStatus(vm.CanWrite);
        }

        /// <summary>
        /// Metoda dodająca zapłatę do zapisu kasowego/bankowego
        /// </summary>
        public void AddPayment(DocumentVM vm)
        {
            if (vm.IsChanged)
            {
                this.Save(vm);
            }

            // Prefills a cash contribution from the document: with gross 100 and paid 30, the
            // amount and the settlement's remaining value are both 70.
            var newItem = new TalteZa.Entities.CashRegister();
            newItem.CurrencyID = vm.Model.CurrencyId;
            newItem.Amount = vm.Model.GrossValue - vm.Model.PaidValue;
            newItem.ClientId = vm.Model.BuyerClientId;
            newItem.EntryDate = DateTime.Now;
            newItem.EType = eCashRegisterType.Contribution;
            newItem.DocumentId = vm.Model.Id;
            newItem.Settlements = new List<Settlement>
            {
                new Settlement
                {
                    DocumentId = vm.Model.Id.Value,
                    Remained = Math.Min(vm.Model.GrossValue - vm.Model.PaidValue, newItem.Amount)
                }
            };

            newItem.Description = "Zapłata za " + vm.Model.FullNumber;

            var addVM = new CashRegisterVM(newItem);

            // Register choice: the default from settings, else the first register offered by the
            // header, else RegistryId is left as it was.
            if (SettingsManager.Current.DefaultCashRegister != null)
            {
                newItem.RegistryId = SettingsManager.Current.DefaultCashRegister.Value;
            }
            else
            {
                var firstReg = addVM.Header.Registers.FirstOrDefault();
                var firstRegisterId = firstReg?.Id;
                if (firstRegisterId != null)
                {
                    newItem.RegistryId = firstRegisterId.Value;
                }
            }

            // Picks the cash-register payment form with the lowest id; none found leaves the
            // header's form unchanged.
            var plForm = DbDictionaries.GetPaymentForms()
                                       .Where(x => x.IsCashRegister)
                                       .OrderBy(x => x.Id)?.FirstOrDefault();

            if (plForm != null)
            {
                addVM.Header.PaymentFormId = plForm.Id;
            }

            // Currency is locked to the document's currency.
            addVM.Header.CurrencyCanWrite = false;

            // The document model is refreshed when the dialog closes, whatever its result.
            VendoUIManager.ShowDialog(addVM, null, x => { vm.RefreshModel(); });
        }

        /// <summary>
        /// Określa możliwość wykonania operacji "AddPayment".
        /// </summary>
        public IUICommandStatus CanAddPayment(DocumentVM vm)
        {
            // Enabled only while offline.
            return this.CreateStatus(!AppContext.IsOnline && this.CanAddPaymentCore(vm));
        }

        /// <summary>
        /// Określa możliwość dodawania zapłaty z poziomu faktury.
        /// </summary>
        public bool CanAddPaymentCore(DocumentVM vm)
        {
            // Only invoices and receipts with a positive outstanding amount (gross minus paid).
            return vm.Model.EKindId.In(EDocumentKind.Invoice, EDocumentKind.Receipt) && vm.Model.GrossValue - vm.Model.PaidValue > 0;
        }

        #endregion

        #region Załączniki i pliki obiektów

        /// <summary>
        /// Metoda dodająca załącznik.
        /// </summary>
        [UIBrowsable(false)]
        public void AddMedia(DocumentVM vm)
        {
            VendoUIManager.ShowSelectDialog<EnumDictionaryVM>(new EnumDictionaryVM(typeof(MediaOperationTypes)), x =>
            {
                // Proceeds only when the chosen item's key is a MediaOperationTypes value;
                // cancelling or any other selection does nothing.
                if (x != null && x.FocusedItem != null && x.FocusedItem is DisplayVM display && display.Key is MediaOperationTypes operationType)
                {
                    MediaManager.AddObjectFileToEntity(vm, operationType, vm.AttachmentsAndObjectFiles);
                }
            });
        }

        /// <summary>
        /// Metoda usuwająca załączniki.
        /// </summary>
        [UIBrowsable(false)]
        public void DeleteSelectedAttachments(DocumentVM vm)
        {
            var attachmentsAndObjectFilesVM = vm.AttachmentsAndObjectFiles as AttachmentsAndObjectFilesVM;
            // The selected rows are cast to attachment items; a null selection passes null.
            AttachmentsAndObjectFilesController.DeleteItems(attachmentsAndObjectFilesVM, vm.AttachmentsAndObjectFiles?.SelectedRows?.Cast<AttachmentsAndObjectFilesVM.AttachmentOrObjectFileItemVM>().ToList());
        }

        /// <summary>
        /// Określa czy jest możliwość wykonania operacji "DeleteSelected".
        /// </summary>
        public bool CanDeleteSelectedAttachmentsCore(DocumentVM vm)
        {
            return vm.GroupTabsActiveTab == "GroupAttachmentsObjectFiles" && vm.AttachmentsAndObjectFiles.SelectedRows?.Count > 0;
        }
        #endregion

        /// <summary>
        /// Operacja otwierająca okno "Raport realizacji".
        /// </summary>
        public void ShowRealizationReport(DocumentVM vm)
        {
            VendoUIManager.ShowDialog(new DocumentOrderInformationVM(vm.Model.Id.Value), null);
        }

        /// <summary>
        /// Określa możliwość wykonania operacji "ShowRealizationReport".
        /// </summary>
        public IUICommandStatus CanShowRealizationReport(DocumentVM vm)
        {
            return this.CreateStatus(AppContext.IsOnline && vm.Model.EKindId.In(EDocumentKind.Order, EDocumentKind.InternalOrderMinus, EDocumentKind.NotificationOfIssue, EDocumentKind.NotificationOfReception));
        }

        /// <summary>
        /// Operacja otwierająca okno generowania faktury z pozycji zamówienia.
        /// </summary>
        public async void GenerateInvoice(DocumentVM vm)
        {
            // The generating view model is created asynchronously, initialized with this document
            // and the invoice kind, then shown as a dialog.
            var generating = await Allaren.Framework.VendoAsyncClassFactory.Create<Allaren.Modules.Documents.UI.Controllers.DocumentGeneratingVM>(x => x.SetInitializationParameters(vm.Model, EDocumentKind.Invoice));
            await AllarenUIManager.ShowDialogAsync(generating);
        }

        /// <summary>
        /// Needs a saved order that has a buyer client.
        /// </summary>
        public IUICommandStatus CanGenerateInvoice(DocumentVM vm) => this.CreateStatus(vm.Model.IsCreated() && vm.Model.EKindId == EDocumentKind.Order && vm.Model.BuyerClientId.HasValue);

        /// <summary>
        /// Operacja otwierająca okno generowania zlecenia produkcyjnego z pozycji zamówienia (zlecenia są tylko online).
        /// </summary>
        public async void GenerateOrder(DocumentVM vm)
        {
            var generating = await Allaren.Framework.VendoAsyncClassFactory.Create<Allaren.Modules.Documents.UI.ViewModels.OrderGeneratingVM>(x => x.SetInitializationParameters(vm.Model, EOrderType.Production));
            await AllarenUIManager.ShowDialogAsync(generating);
        }

        /// <summary>
        /// Needs an online connection and a saved order.
        /// </summary>
        public IUICommandStatus CanGenerateOrder(DocumentVM vm) => this.CreateStatus(AppContext.IsOnline && vm.Model.IsCreated() && vm.Model.EKindId == EDocumentKind.Order);

        /// <summary>
        /// Operacja otwierająca okno "Dokumenty skojarzone".
        /// </summary>
        public async void RelatedDocuments(DocumentVM vm)
        {
            var related = await Allaren.Framework.VendoAsyncClassFactory.Create<Allaren.Modules.Documents.UI.ViewModels.DocumentsRelatedObjectsVM>(x => x.SetInitializationParameters(vm.Model.Id.Value));
            await AllarenUIManager.ShowDialogAsync(related);
        }

        public IUICommandStatus CanRelatedDocuments(DocumentVM vm) => this.CreateStatus(vm.Model.IsCreated());

        /// <summary>
        /// Zamyka dokument.
        /// </summary>
        /// <param name="vm">Dokument.</param>
        public async void CloseDocument(DocumentVM vm)
        {
            try
            {
                // Pending changes are saved before the close confirmation.
                if (vm.IsChanged)
                {
                    this.Save(vm);
                }

                // When the document can take payments, the confirmation warns that closing creates
                // cash/bank entries.
                if (vm.Model.CanAddPayment)
                {
                    if (!await VendoUIManager.ShowConfirmation(null, "Zamknięcie dokumentu spowoduje utworzenie zapisów kasowo/bankowych. Czy na pewno zamknąć dokument?"))
                    {
                        return;
                    }
                }
                else
                {
                    if (!await VendoUIManager.ShowConfirmation(null, "Czy na pewno zamknąć dokument?"))
                    {
                        return;
                    }
                }

                // Stays null when no signature is needed and is passed to Close as is.
                string signatureBase64 = null;

                //Czy ze względu na ustawienia możemy mieć podpis?
                //Podpisy tworzone są za pomocą SignaturePad.
                if (this.CanAddSignatureFileCore(vm))
                {
                    bool signatureRequired = false;

                    // Existing object files are checked inside a progress window; a signature is
                    // needed only when none has a signature-pad file name.
                    await VendoUIManager.ShowProgressWindowAsync(this, Names.Processing, () =>
                    {
                        //Czy dokument ma już załączony plik ze zapisaną sygnaturą z SignaturePad?
                        var objectFilesList = UnitOfWork.Instance.ObjectFileRepository.GetObjectFileListByOwner(TypDanychRekordu.Document, vm.Model.Id.Value);

                        signatureRequired = !objectFilesList.Any(x => SignaturePadManager.IsSignatureFileName(x.Name));
                    });

                    if (signatureRequired)
                    {
                        //Wywołujemy okno do wykonania podpisu za pomocą SignaturePad.
                        var vmSign = await VendoUIManager.ShowDialogAsync(new SignaturePadVM());
                        signatureBase64 = vmSign?.SignatureBase64;

                        // A cancelled or empty signature throws; the catch below shows it and the
                        // document is not closed.
                        if (string.IsNullOrEmpty(signatureBase64))
                        {
                            throw new Exception("Ten rodzaj dokumentu wymaga podpisania przed zamknięciem");
                        }
                    }
                }

                // Closes by id with the optional signature; on success the view closes and a
                // message is shown.
                VendoUIManager.ShowProgressWindow(
                    this,
                    Names.Closing,
                    () => UnitOfWork.Instance.DocumentRepository.Close(vm.Model.Id.GetValueOrDefault(), signatureBase64),
                    () =>
                        {
                            VendoUIManager.Close(this, true);

                            UIManager.ShowMessage(this, DataStateType.Success, "Zamknięto");
                        });
            }
            catch (Exception ex)
            {
                VendoUIManager.TryShowException(this, ex);
            }
        }

        /// <summary>
        /// Określa możliwość zamknięcia dokumentu.
        /// </summary>
        /// <param name="vm"><see cref="DocumentVM"/>.</param>
        /// <returns><see cref="IUICommandStatus"/>.</returns>
        public IUICommandStatus CanCloseDocument(DocumentVM vm)
        {
            return this.CreateStatus(vm.CanWrite);
        }

        /// <summary>
        /// Dodaje podpis do dokumentu.
        /// </summary>
        /// <param name="vm"><see cref="DocumentVM"/>.</param>
        public async void AddSignatureFile(DocumentVM vm)
        {
            try
            {
                //Jeżeli nowy dokument, to najpierw go zapisujemy.
                if (!vm.Model.IsCreated())
                {
                    this.Save(vm);
                }

                // The document is saved first when new, so the signature attaches to a stored
                // object.
                await SignaturePadManager.AddSignatureToObject(vm);
            }
            catch (Exception ex)
            {
                VendoUIManager.TryShowException(this, ex);
            }
        }

        /// <summary>
        /// Określa możliwość wykonania metody "AddSignatureFile".
        /// </summary>
        /// <param name="vm"><see cref="DocumentVM"/>.</param>
        /// <returns><see cref="IUICommandStatus"/>.</returns>
        public IUICommandStatus CanAddSignatureFile(DocumentVM vm)
        {
            return this.CreateStatus(this.CanAddSignatureFileCore(vm));
        }

        /// <summary>
        /// Określa możliwość wykonania dodania podpisu do dokumentu.
        /// </summary>
        /// <param name="vm">Dokument.</param>
        /// <returns>Wynik.</returns>
        private bool CanAddSignatureFileCore(DocumentVM vm)
        {
            //Jeszcze niezamknięty.
            if (!vm.Model.IsClosed)
            {
                //Ustawienia dokumentu wymagają tego podpisu.
                if (SettingsManager.Current.DocumentsRequireUsingSignaturePadOnClosing)
                {
                    // Looks up the kind's settings; no entry or a false flag gives false.
                    var settings = SettingsManager.Current.SupportedDocumentsSettings
                                                  .FirstOrDefault(x => x.Kind == vm.Model.EKindId);

                    return settings?.RequiresUsingSignaturePadOnClosing == true;
                }
            }

            return false;
        }

        /// <inheritdoc />
        protected override void OnAccept(DocumentVM vm)
        {
            base.OnAccept(vm);
            // The view is refreshed after the base accept handling.
            vm.RefreshView();
        }

        /// <summary>
        /// Zwraca aktywną zakładkę dokumentu wraz z jej nazwą.
        /// </summary>
        private Tuple<TreeRelationModel, string> GetActiveTab(DocumentVM vm)
        {
            // Any unknown tab name falls back to the general tab.
            switch (vm.GroupTabsActiveTab)
            {
                case "GroupGeneral":
                    return Tuple.Create((TreeRelationModel)vm.General, "GroupGeneral");
                case "GroupPositions":
                    return Tuple.Create((TreeRelationModel)vm.Positions, "GroupPositions");
                case "GroupAttachmentsObjectFiles":
                    return Tuple.Create((TreeRelationModel)vm.AttachmentsAndObjectFiles, "GroupAttachmentsObjectFiles");
                default:
                    return Tuple.Create((TreeRelationModel)vm.General, "GroupGeneral");
            }
        }
    }
}
