/*
 * Repository of attachments found by owner data type and owner id, as entities or list items, plus
 * the content of one attachment returned as a string.
 */
using System.Collections.Generic;
using Vendo.API.DTO;
using Allaren.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Models.Media;

namespace TalteZa.Data.Repositories
{
    /// <summary>
    /// Repozytorium załączników.
    /// </summary>    
    public interface IAttachmentRepository : IRepository<Attachment>
    {
        IEnumerable<Attachment> GetByOwner(TypDanychRekordu ownerDataType, int ownerId);

        IList<AttachmentListItemModel> GetAttachmentListByOwner(TypDanychRekordu ownerDataType, int ownerId);

        string GetContent(int attachmentId);
    }
}
