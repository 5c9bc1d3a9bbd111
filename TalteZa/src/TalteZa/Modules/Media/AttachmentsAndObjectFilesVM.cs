/*
 * Shows one list that mixes a record's attachments and object files, sorted by name, opens the
 * focused entry and deletes selected entries. The report source reloads both repositories for the
 * owner id returned by the provider. It wraps each row in AttachmentOrObjectFileItemVM, which
 * keeps whichever model it was built from. The enter action branches on that model: record-type
 * attachments open the record's card, other attachments open an attachment card that refreshes the
 * list when it returns a result, and object files open their own card. DeleteItems runs removals
 * inside a progress window, raises DeletingItem before each removal, collects failures and
 * refreshes at the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ELMEVEX.App.Mobile;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Vendo.API;
using Vendo.API.DTO;
using Vendo.API.DTO.Media;
using Allaren.Collections;
using Allaren.Data;
using Allaren.Data.Repositories;
using Vendo.Entities;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Models.Media;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Media.Controllers;
using TalteZa.Resources;
using Allaren.Logic;
using Vendo.Services;
using Allaren.UI;
using Allaren.UI.Attributes;
using Allaren.UI.ViewModels;
using ELMEVEX.Utils;
using Allaren.Framework;
using Allaren.Collections.ObjectModel;

namespace TalteZa.Modules.Media;

[UIController(typeof(AttachmentsAndObjectFilesController))]
public class AttachmentsAndObjectFilesVM : ListVM
{
    public AttachmentsAndObjectFilesVM(Func<int> objectIdProvider, TypDanychRekordu dataType) : base(online: false)
    {
        // The provider is kept and called on every load rather than read once, so each refresh
        // queries whatever owner id is current at that moment.
        Guard.ArgumentNotNull(objectIdProvider, nameof(objectIdProvider));
        this.Items = new ReportSource<IEntityContainer<LogicEntity>, AttachmentOrObjectFileItemVM>(x =>
        {
            var attachments = UnitOfWork.Instance.AttachmentRepository.GetAttachmentListByOwner(dataType, objectIdProvider());
            // This query calls the provider a second time, so both queries read the id separately.
            var objectFiles = UnitOfWork.Instance.ObjectFileRepository.GetObjectFileListByOwner(dataType, objectIdProvider());
            var aList = attachments?.Cast<IEntityContainer<LogicEntity>>();
            // If the attachment query returns null, the whole result is null and the object files
            // are dropped with it. Otherwise the two lists are joined and ordered with the name
            // comparer below.
            return aList?.Concat(objectFiles).OrderBy(e => e, new Comparer()).ToList();
        }, x =>
        {
            if (x is ObjectFileListItemModel o)
                return new AttachmentOrObjectFileItemVM(o);
            if (x is AttachmentListItemModel a)
                return new AttachmentOrObjectFileItemVM(a);
            // Any row that is neither an object file nor an attachment model makes the load fail.
            throw new InvalidOperationException();
        });
        this.EnterAction = () =>
        {
            // Model returns the object file model when present, else the attachment model, so the
            // type checks below pick the branch.
            var obj = (FocusedItem as AttachmentOrObjectFileItemVM).Model;
            var na = obj as AttachmentListItemModel;
            if (na != null)
            {
                // Pobieranie danych za³¹cznika na podstawie modelu.
                var attachment = new Attachment
                {
                    Id = na.Id,
                    Name = na.Name,
                    EType = na.Type,
                    OwnerId = na.OwnerId,
                    EOwnerDataType = na.OwnerDataType,
                    ObjectDataType = (int)na.ObjectDataType,
                    ObjectId = na.ObjectId
                };
                // Podegl¹d za³¹cznika dla typu TypDanychRekordu
                if (attachment.EType == ZalacznikTyp.kRekordDanych)
                {
                    // Attachments that point at a data record open that record's card by data type
                    // and id. The return skips the attachment card entirely.
                    CardManager.ShowCard(attachment.EObjectDataType, attachment.ObjectId);
                    return;
                }
                CardManager.ShowAttachmentCard(attachment, (x) =>
                {
                    // The list reloads only when the card's callback hands back a non-null result.
                    if (x != null)
                        Refresh();
                });
            }
            else
            {
                var obm = obj as ObjectFileListItemModel;
                if (obm != null)
                {
                    // When offline, an object file whose content was not loaded cannot be shown,
                    // so the action throws instead of opening the card.
                    if (!AppContext.IsOnline && string.IsNullOrEmpty(obm.Model.Content))
                        throw new Exception("Zawartość pliku jest dostępna tylko w trybie online");
                    CardManager.ShowObjectFileCard(obm.Model);
                }
            }
        };
    }

    /// <summary>
    /// Orders mixed entries by Name with the current culture's comparison rules; an entry of any
    /// other type contributes a null name.
    /// </summary>
    private class Comparer : IComparer<IEntityContainer<LogicEntity>>
    {
        public int Compare(IEntityContainer<LogicEntity> x, IEntityContainer<LogicEntity> y)
        {
            var compare = System.Globalization.CultureInfo.CurrentCulture.CompareInfo;
            var xName = (x as ObjectFileListItemModel)?.Name ?? (x as AttachmentListItemModel)?.Name;
            var yName = (y as ObjectFileListItemModel)?.Name ?? (y as AttachmentListItemModel)?.Name;
            return compare.Compare(xName, yName);
        }
    }

    /// <summary>
    /// async void, so the outer catch is the only place that reports a failure of the confirmation
    /// dialog or of building the progress window.
    /// </summary>
    public async void DeleteItems(List<AttachmentOrObjectFileItemVM> selectedRows)
    {
        try
        {
            if (await VendoUIManager.ShowConfirmation(Names.ObjectFilesController_DeleteItems_Czy_na_pewno_usunac))
            {
                // Each entry pairs the row with its exception; Error stays null when the
                // repository returned false without throwing.
                IList<(AttachmentOrObjectFileItemVM VM, Exception Error)> fails =
                    new List<(AttachmentOrObjectFileItemVM, Exception)>();
                var p = new ExecutionPlan();
                p.Steps.Add(Names.ObjectFilesController_DeleteItems_Usuwanie, (ipd) =>
                {
                    int i = 0;
                    foreach (var item in selectedRows)
                    {
                        // _i captures this pass's index before the increment, so progress shows a
                        // 1-based position. Example: with 3 rows, the second pass reports "2 of 3"
                        // at progress 1.
                        var _i = i++;
                        ipd?.Invoke(
                            string.Format(Names.ObjectFilesController_DeleteItems_Usuwanie_0_z_1, _i + 1, selectedRows.Count),
                            selectedRows.Count, _i);
                        var r = true;
                        Exception ex = null;
                        try
                        {
                            // A null row, or one whose model has no id, throws here so it lands in
                            // the failure list through the catch below.
                            if (item == null)
                                throw new Exception();
                            var im = item.ObjectFileModel?.Id ?? item.AttachmentModel?.Id;
                            if (im == null)
                                throw new Exception();

                            // The event fires before the repository call, so handlers see every
                            // item about to be deleted even if the delete then fails.
                            DeletingItem?.Invoke(this, new AttachmentOrObjectFileDeletingEventArgs(item));
                            if (item.ObjectFileModel != null)
                            {
                                // Only the id is filled in on the entity passed to Delete.
                                r = UnitOfWork.Instance.ObjectFileRepository.Delete(new ObjectFile()
                                {
                                    Id = item.ObjectFileModel.Id
                                });
                            }
                            else if (item.AttachmentModel != null)
                            { 
                                r = UnitOfWork.Instance.AttachmentRepository.Delete(new Attachment()
                                {
                                    Id = item.AttachmentModel.Id
                                });
                            }
                        }
                        catch (Exception e)
                        {
                            // A thrown exception counts as a failure just like a false return, and
                            // the exception is kept for reporting.
                            r = false;
                            ex = e;
                        }
                        if (!r)
                        {
                            ipd?.Invoke(
                                string.Format(
                                    Names.ObjectFilesController_DeleteItems_Blad_podczas_usuwania_0_z_1, _i + 1,
                                    selectedRows.Count), selectedRows.Count, _i);
                            fails.Add((item, ex));
                        }
                    }
                });
                VendoUIManager.ShowProgressWindow(this, p, () =>
                {
                    // Exactly one failure that carries an exception shows that exception. One
                    // failure from a false return, or several failures, shows a count message
                    // instead. Example: two failed rows give the message with 2.
                    if (fails.Count == 1 && fails.FirstOrDefault().Error != null)
                        UIManager.ShowException(this, fails.FirstOrDefault().Error);
                    else if (fails.Count > 0)
                        UIManager.ShowMessage(this, DataStateType.Information,
                            string.Format(Names.ObjectFilesController_DeleteItems_Blad_podczas_usuwania_0_pozycji,
                                fails.Count));
                    // The list is refreshed after reporting, even when every delete failed.
                    this.Refresh();
                }, ex => { VendoUIManager.TryShowException(this, ex); });
            }
        }
        catch (Exception ex)
        {
            VendoUIManager.TryShowException(this, ex);
        }
    }

    public class AttachmentOrObjectFileItemVM : ListItemVM
    {
        /// <summary>
        /// Shared by all item instances. Each item takes the next value the first time its Id is
        /// read, so ids are unique within the process but follow read order, not the model's id.
        /// </summary>
        private static int s_counter;
        private int? _id;

        public ObjectFileListItemModel ObjectFileModel { get; }
        public AttachmentListItemModel AttachmentModel { get; }

        /// <summary>
        /// Exactly one of the two models is set, chosen by the constructor used.
        /// </summary>
        public object Model => ObjectFileModel ?? (object)AttachmentModel;

        public override int Id
        {
            get
            {
                if (!this._id.HasValue)
                    this._id = s_counter++;
                return this._id.Value;
            }
        }

        public override string DisplayName => this.Name;

        [Browsable(false)]
        public int ModelId
        {
            get
            {
                var o = Model as ObjectFileListItemModel;
                if (o != null)
                    return o.Id;
                // Returns 0 when neither model is present.
                return (Model as AttachmentListItemModel)?.Id ?? 0;
            }
        }

        [UIListColumn]
        [UILayout(0)]
        [DisplayName("Nazwa")]
        public string Name => (Model as ObjectFileListItemModel)?.Name ?? (Model as AttachmentListItemModel)?.Name;

        public AttachmentOrObjectFileItemVM(AttachmentListItemModel model)
        {
            this.AttachmentModel = model;
        }

        public AttachmentOrObjectFileItemVM(ObjectFileListItemModel model)
        {
            this.ObjectFileModel = model;
        }
    }

    public class AttachmentOrObjectFileDeletingEventArgs : EventArgs
    {
        public AttachmentOrObjectFileItemVM Item { get; }

        public AttachmentOrObjectFileDeletingEventArgs(AttachmentOrObjectFileItemVM item)
        {
            this.Item = item;
        }
    }

    /// <summary>
    /// Raised from DeleteItems once per item that has an id, before its repository delete.
    /// </summary>
    public event EventHandler<AttachmentOrObjectFileDeletingEventArgs> DeletingItem;
}
