/*
 * Handles single shortcuts the same way: writes and deletes go straight to the remote API, and
 * reads map the returned DTOs through AllarenMapper. List also passes each shortcut's group id and
 * name to ListLookupManager under the shortcut-group record type. GetByAddress looks up one of the
 * current user's shortcuts by its address and throws if more than one matches.
 */
using System.Collections.Generic;
using System.Linq;
using Allaren.API.DTO;
using Allaren.API.DTO.Program.TalteZa;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using TalteZa.Models.ApplicationShortcuts;
using Allaren.UI;
using Allaren.Logic;
using ELMEVEX.Utils;

namespace TalteZa.Data.Repositories
{
    public class ApplicationShortcutOnlineRepository : Repository<ApplicationShortcut>, IApplicationShortcutRepository
    {
        #region IRepository

        public override int Upsert(IEnumerable<ApplicationShortcut> entities)
        {
            foreach (var obj in entities)
            {
                if (!obj.IsCreated())
                {
                    obj.EmployeeId = (ProfileManager.Instance.Profile.AllarenUserID).GetValueOrDefault();
                    obj.Id = ProfileManager.Instance.Api.AllarenUserContext.ProgramTalteZa.SkrotDodaj(AllarenMapper.CreateShortcut(obj), null);
                }
                else
                {
                    ProfileManager.Instance.Api.AllarenUserContext.ProgramTalteZa.SkrotEdycja(AllarenMapper.UpdateShortcut(obj), null);
                }
            }

            // Returns the input count, not a count confirmed by the server.
            return entities.Count();
        }

        public override bool Delete(ApplicationShortcut entity)
        {
            // A null Id is sent as 0, and the method returns true without checking the outcome of
            // the call.
            ProfileManager.Instance.Api.AllarenUserContext.ProgramTalteZa.SkrotUsun(new[] { entity.Id.GetValueOrDefault() }, null);
            return true;
        }

        #endregion

        #region IApplicationShortcutRepository

        public IList<ApplicationShortcutListItemModel> List()
        {
            var res = ProfileManager.Instance.Api.AllarenUserContext.ProgramTalteZa.SkrotyLista(AllarenQueryHelper.GetApplicationShortcutOnlineListQuery(ProfileManager.Instance.Profile.AllarenUserID.GetValueOrDefault())).Rekordy.Select(AllarenMapper.ReadShortcutListItem).ToList();

            foreach (var item in res)
            {
                // Only shortcuts with both a group id and a non-empty group name are passed to the
                // lookup.
                if (item.GroupId != null && !string.IsNullOrEmpty(item.GroupName))
                {
                    ListLookupManager.Set(TypDanychRekordu.SkrotyGrupy, item.GroupId, item.GroupName);
                }
            }

            return res;
        }

        public override ApplicationShortcut Get(params object[] key)
        {
            // As in the group repository, only key[0] is used, and it must be a boxed int.
            var shortcutId = (int)key[0];
            TalteZaSkrotAplikacjiDTO result = ProfileManager.Instance.Api.AllarenUserContext.ProgramTalteZa.SkrotyLista(AllarenQueryHelper.GetApplicationShortcutOnlineCardQuery(shortcutId)).Rekordy.FirstOrDefault();
            if (result == null)
                return null;
            else
                return AllarenMapper.ReadShortcut(result);
        }

        public ApplicationShortcut GetByAddress(string address)
        {
            Guard.ArgumentNotNullOrEmpty(address, nameof(address));

            // A limit of 2 is the smallest page that can still show a duplicate address. Unlike
            // the other queries, this one reads the user ID with .Value, which throws if the
            // profile has no user ID.
            var rekordy = ProfileManager.Instance.Api.AllarenUserContext.ProgramTalteZa.SkrotyLista(
                new TalteZaSkrotAplikacjiZapytanieDTO()
                {
                    Limit = 2,
                    Adresy = new[] { address },
                    PracodnikID = new[] { ProfileManager.Instance.Profile.AllarenUserID.Value }
                }).Rekordy;

            // For example, two records with the same address raise an exception instead of
            // returning either one.
            if (rekordy != null && rekordy.Length > 1)
            {
                throw new System.Exception("Znaleziono więcej niż jeden rekord o adresie " + address);
            }

            // No match, or no record array at all, returns null.
            if (rekordy == null || rekordy.Length == 0)
            {
                return null;
            }

            return AllarenMapper.ReadShortcut(rekordy.FirstOrDefault());
        }

        #endregion
    }
}
