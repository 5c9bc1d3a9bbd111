using System.Linq;
using Allaren.API.DTO.Pracownicy.Uprawnienia;

namespace Allaren.Modules.Documents.Logic
{
    /// <summary>
    /// What the documents page knows of a document kind: whether the user reads documents of the kind (the kind is among the profile's
    /// supported documents and the user has the read permission for it) and the group (sale, purchase, warehouse) it belongs to.
    /// </summary>
    public class DocumentKindInfo
    {
        public bool HasReadPermission { get; }

        public EDocumentKindGroup DocumentKindGroup { get; }

        public DocumentKindInfo(EDocumentKind kind)
        {
            HasReadPermission = VendoSettingsManager.Current.SupportedDocuments.Any(x => x == kind)
                && VendoPermissionManager.HasPermission(UprawnienieTyp.Odczyt, (int)kind);
            DocumentKindGroup = TalteZa.Entities.Document.GetDocumentKindGroup(kind);
        }
    }
}
