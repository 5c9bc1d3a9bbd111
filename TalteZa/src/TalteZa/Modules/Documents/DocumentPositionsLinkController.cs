/*
 * Handles links under the /documentpositions route by opening the DocumentPosition card for the id
 * in the link.
 */
using TalteZa.Entities;
using TalteZa.Modules.Documents.Logic;
using Allaren.Logic;

namespace TalteZa.Modules.Documents
{
    [LinkController("/documentpositions")]
    public class DocumentPositionsLinkController : ILinkController
    {
        public void Show(int id)
        {
            CardManager.ShowCard<DocumentPosition>(id);
        }
    }
}
