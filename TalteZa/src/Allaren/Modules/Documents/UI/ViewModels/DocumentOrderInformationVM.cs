/*
 * Shows an order realization report for one document in a content window. The outer view model
 * only holds the list view model and supplies the title. The list's report source sends a query
 * naming that document id to the documents API, then maps each returned record into a list item
 * model and then an item view model.
 */
using System.Linq;
using System.Threading.Tasks;
using Vendo.API;
using Vendo.API.DTO;
using Vendo.API.DTO.Dokumenty;
using Allaren.Collections.ObjectModel;
using Allaren.Framework;
using Allaren.Modules.Documents.Data;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Modules.Documents.Data.Models;
using Allaren.UI.ViewModels;
using FenraNix.UI;
using FenraNix.UI.Annotations;

namespace Allaren.Modules.Documents.UI.ViewModels
{
[UIWindow(UIWindowType.ContentWindow)]
public class DocumentOrderInformationVM : VendoBaseVM
{
    [UILabel(false)]
    public DocumentOrderInformationListVM Content { get; }


    #region Constructor / Initialization

    /// <summary>
    /// Each window is bound to one document id for its whole lifetime.
    /// </summary>
    public DocumentOrderInformationVM(int documentId)
    {
        Content = new DocumentOrderInformationListVM(documentId);
    }

    #endregion
    #region Object Type Helpers

    public override string ToString()
    {
        return _TX("Raport realizacji");
    }

    #endregion
}

[UIController(typeof(DocumentOrderInformationController))]
public sealed class DocumentOrderInformationListVM : ListVM
{
    public DocumentOrderInformationListVM(int documentId)
        : base(false)
    {
        // The loader wraps the result in Task.FromResult, an already-completed task, so it awaits
        // no I/O itself. The API is called inside the callback handed to the array helper, which
        // receives the query and a request id. Each record is mapped by
        // ReadDocumentOrderInformationModel, and each item becomes a
        // DocumentOrderInformationItemVM.
        Items = new ReportSource<DocumentOrderInformationListItemModel, DocumentOrderInformationItemVM>(
            async (x) =>
            {
                // The query names a single document, the one this list was built for.
                var query = new ZamowienieInfoZapytanieDTO
                            {
                                Dokumenty =
                                [
                                    new SzukanyRekordDTO
                                    {
                                        ID = documentId,
                                    },
                                ],
                            };

                return await Task.FromResult(
                    VendoApiLazyArray.Create(
                        query,
                        (query, requestId) =>
                        {
                            // The request id from the array helper is passed straight through to
                            // the API call.
                            return AllarenApi.DokumentyDokumenty.InformacjeORealizacjiZamowien(
                                query,
                                requestId).ToArray<ZamowienieInfoDTO>();
                        },
                        DocumentsModelMapper.ReadDocumentOrderInformationModel));
            },
            y => new DocumentOrderInformationItemVM(y),
            100,
            null);
    }
}
}
