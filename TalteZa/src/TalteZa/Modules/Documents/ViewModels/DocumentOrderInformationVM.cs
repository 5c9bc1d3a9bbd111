/*
 * Shows order information for one document as a list. The rows come from the Vendo API order
 * information query for that document id, are mapped into list models and are wrapped in item view
 * models. The constructor does not start loading, because autoLoad is false.
 */
using TalteZa.UI.Controllers;
using ELMEVEX.UI.Attributes;
using Allaren.Collections.ObjectModel;
using Allaren.Data.Integration;
using TalteZa.Data.Integration;
using Vendo.API.DTO;
using Vendo.API.DTO.Dokumenty;
using TalteZa.Models.Documents;
using Allaren.Logic;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.Documents.ViewModels
{
    [UIController(typeof(DocumentOrderInformationController))]
    public sealed class DocumentOrderInformationVM : ListVM
    {
        public DocumentOrderInformationVM(int documentId)
            : base(autoLoad: false)
        {
            // The query names the document by ID only; rows are fetched through the user's API
            // context, converted by VendoMapper.ReadDocumentOrderInformationModel and capped at
            // 100.
            Items = new ReportSource<DocumentOrderInformationListItemModel, DocumentOrderInformationItemVM>(
                x => VendoApiLazyArray.Create<DocumentOrderInformationListItemModel, ZamowienieInfoDTO, ZamowienieInfoZapytanieDTO>(
                    new ZamowienieInfoZapytanieDTO()
                    {
                        Dokumenty = new[] { new SzukanyRekordDTO() { ID = documentId } }
                    },
                    ProfileManager.Instance.Api.VendoUserContext.DokumentyDokumenty.InformacjeORealizacjiZamowien,
                    VendoMapper.ReadDocumentOrderInformationModel),
                x => new DocumentOrderInformationItemVM(x),
                maxDataLimit: 100);
        }

        public override string ToString() => "Raport realizacji";
    }
}
