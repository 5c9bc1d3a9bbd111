/*
 * Handles links under the /documents route by opening the Document card for the id in the link.
 */
using TalteZa.Entities;
using TalteZa.Modules.Documents.Logic;
using Allaren.Logic;

namespace TalteZa.Modules.Documents
{
    [LinkController("/documents")]
    public class DocumentsLinkController : ILinkController
    {
        public void Show(int id)
        {
            CardManager.ShowCard<Document>(id);
        }
    }
}
