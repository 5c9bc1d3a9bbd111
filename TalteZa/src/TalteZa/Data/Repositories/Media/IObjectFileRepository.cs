/*
 * Data access contract for ObjectFile records. On top of the generic repository, it finds files by
 * owner, given as a record data type plus an id, either as list models or as entities, and reads
 * one file's content as a string.
 */
using System.Linq.Expressions;
using Vendo.API.DTO;
using Allaren.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Models.Media;

namespace TalteZa.Data.Repositories.Media
{
    public interface IObjectFileRepository : IRepository<ObjectFile>
    {
        System.Collections.Generic.IEnumerable<ObjectFileListItemModel> GetObjectFileListByOwner(TypDanychRekordu ownerDataType, int ownerId);
        System.Collections.Generic.IEnumerable<ObjectFile> GetByOwner(TypDanychRekordu ownerDataType, int ownerId);
        string GetContent(int objectFileId);
    }
}
