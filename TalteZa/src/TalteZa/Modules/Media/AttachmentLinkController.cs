/*
 * Handles links under the /media/attachments path: Show opens the card of the Attachment record
 * with the given id, passing null as the second argument.
 */
using ELMEVEX.Utils;
using Vendo.API;
using Vendo.API.DTO;
using Vendo.API.DTO.Media;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.Documents.Logic;
using Allaren.Logic;
using Vendo.Services;

namespace TalteZa.Modules.Media;

[LinkController("/media/attachments")]
public class AttachmentLinkController : ILinkController
{
    public void Show(int id)
    {
        CardManager.ShowCard<Attachment>(id, null);
    }
}
