/*
 * Manages files attached to records through the remote MediaPliki controller of the current
 * profile. GetObjectFileListByOwner and GetByOwner share GetByOwnerBase, which fetches an owner's
 * files and sorts them by name; the two differ only in the VendoMapper projection. GetContent
 * returns a file's content, Upsert sends entities through DodajPlikObiektu_v2, and Delete removes
 * a file by Id.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Zalledor.Internal.Enums;
using ELMEVEX.Data.DB;
using ELMEVEX.Sql;
using ELMEVEX.Utils;
using Vendo.API.Controllers.VendoUser.Media;
using Vendo.API.DTO;
using Vendo.API.DTO.Media;
using Allaren.Data.Repositories;
using Allaren.Helpers;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using TalteZa.Models.Media;
using Allaren.Logic;

namespace TalteZa.Data.Repositories.Media
{
    public class ObjectFileOnlineRepository : Repository<ObjectFile>, IObjectFileRepository
    {
        public IEnumerable<ObjectFileListItemModel> GetObjectFileListByOwner(
            TypDanychRekordu ownerDataType, int ownerId)
        {
            // The files are fetched eagerly in GetByOwnerBase, but sorting and mapping run only
            // when the caller enumerates the result.
            return GetByOwnerBase(ownerDataType, ownerId).Select(VendoMapper.ReadObjectFileListItemModel);
        }

        public IEnumerable<ObjectFile> GetByOwner(TypDanychRekordu ownerDataType, int ownerId)
        {
            // ReadObjectFile also receives the owner type and id, which the list item mapping does
            // not.
            return GetByOwnerBase(ownerDataType, ownerId)
                .Select(x => VendoMapper.ReadObjectFile(x, ownerDataType, ownerId));
        }

        public string GetContent(int objectFileId)
        {
            return ProfileManager.Instance.Api.VendoUserContext.MediaPliki.ZawartoscPlikuObiektu(objectFileId);
        } 

        public override int Upsert(IEnumerable<ObjectFile> entities)
        {
            foreach (var entity in entities)
            {
                if (entity.IsInVendo())
                {
                    throw new NotImplementedException();
                }
                
                ProfileManager.Instance.Api.VendoUserContext.MediaPliki.DodajPlikObiektu_v2(VendoMapper.CreateObjectFile(entity));

            }

            return entities.Count();
        }

        public override bool Delete(ObjectFile entity)
        {
            Guard.ArgumentNotNull(entity, nameof(entity));

            // A missing Id throws ArgumentException before any remote call. Any exception from
            // UsunPlikObiektu is caught and turned into false.
            if (entity.Id.HasValue == false)
            {
                throw new ArgumentException();
            }
            
            try
            {
                ProfileManager.Instance.Api.VendoUserContext.MediaPliki.UsunPlikObiektu(entity.Id.Value);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        
        
        private IEnumerable<PlikObiektuDTO> GetByOwnerBase(TypDanychRekordu ownerDataType, int ownerId)
        {
            // This local helper captures ownerDataType and ownerId, so only the ZnaczeniePlikow
            // value varies between calls.
            PlikObiektuDTO[] GetObjectFiles(ZnaczeniePlikow? meaning)
            {
                return ProfileManager.Instance.Api.VendoUserContext.MediaPliki.PlikiObiektu(
                    VendoQueryHelper.GetObjectFilesListQuery(ownerDataType, ownerId, meaning));
            }

            PlikObiektuDTO[] data = null;

            data = GetObjectFiles(ZnaczeniePlikow.Zalacznik).ToArray();

            // Kontrahent
            if (ownerDataType == TypDanychRekordu.Kontrahent)
            {
                // For a Kontrahent owner, a second request adds KontrahentLogo files to the
                // Zalacznik files. After sorting by Nazwa the two kinds are interleaved, so a logo
                // named B lands between attachments named A and C.
                data = data?.Concat(GetObjectFiles(ZnaczeniePlikow.KontrahentLogo)).ToArray();
            }

            return data?.OrderBy(x => x.Nazwa);
        }
        public override ObjectFile Get(params object[] key)
        {
            throw new NotImplementedException();
        }
    }
}
