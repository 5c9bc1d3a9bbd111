/*
 * Stores and reads shortcut groups through the current profile's remote program API, not a local
 * store. Upsert chooses a create call or an edit call for each entity. Get and GetDisplays fetch
 * single groups by numeric id, and List fetches the signed-in user's groups. Every call goes
 * through ProfileManager.Instance, so a profile and its API context must already be set up.
 */
using System.Collections.Generic;
using System.Linq;
using Allaren.API.DTO.Program.TalteZa;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using TalteZa.Models.ApplicationShortcuts;
using Allaren.Logic;

namespace TalteZa.Data.Repositories
{
    public class ApplicationShortcutGroupOnlineRepository : Repository<ApplicationShortcutGroup>, IApplicationShortcutGroupRepository, IDisplayRepository<ApplicationShortcutGroup>
    {
        /// <summary>
        /// Makes one Get call per key and drops any key that returns no group, so the result can be
        /// shorter than keys.
        /// </summary>
        public ApplicationShortcutGroup[] GetDisplays(params object[] keys) => keys.Select(x => Get(x)).Where(x => x != null).ToArray();

        #region IRepository

        public override int Upsert(IEnumerable<ApplicationShortcutGroup> entities)
        {
            foreach (var obj in entities)
            {
                if (!obj.IsCreated())
                {
                    // A missing user ID becomes 0 here instead of throwing.
                    obj.EmployeeId = (ProfileManager.Instance.Profile.AllarenUserID).GetValueOrDefault();
                    // The id returned by the create call is written back onto the entity.
                    obj.Id = ProfileManager.Instance.Api.AllarenUserContext.ProgramTalteZa.SkrotGrupaDodaj(AllarenMapper.CreateShortcutGroup(obj), null);
                }
                else
                {
                    ProfileManager.Instance.Api.AllarenUserContext.ProgramTalteZa.SkrotGrupaEdycja(AllarenMapper.UpdateShortcutGroup(obj), null);
                }
            }

            // Returns the number of input entities, not a count confirmed by the server.
            return entities.Count();
        }

        public override bool Delete(ApplicationShortcutGroup entity)
        {
            // A null Id is sent as 0, and the method returns true without checking what the call
            // did.
            ProfileManager.Instance.Api.AllarenUserContext.ProgramTalteZa.SkrotGrupaUsun(new[] { entity.Id.GetValueOrDefault() }, null);
            return true;
        }

        public override ApplicationShortcutGroup Get(params object[] key)
        {
            // Only the first key is used, and it must be a boxed int or the cast throws.
            var shortcutGroupId = (int)key[0];
            TalteZaSkrotAplikacjiGrupaDTO result = ProfileManager.Instance.Api.AllarenUserContext.ProgramTalteZa.SkrotyGrupyLista(AllarenQueryHelper.GetApplicationShortcutGroupOnlineCardQuery(shortcutGroupId)).Rekordy.FirstOrDefault();
            if (result == null)
                return null;
            else
                return AllarenMapper.ReadShortcutGroup(result);
        }

        #endregion

        #region IApplicationShortcutGroupRepository

        public IList<ApplicationShortcutGroupListItemModel> List()
        {
            // Filters by the current user's ID, which becomes 0 when the profile has none.
            return ProfileManager.Instance.Api.AllarenUserContext.ProgramTalteZa.SkrotyGrupyLista(
                AllarenQueryHelper.GetApplicationShortcutGroupOnlineListQuery(ProfileManager.Instance.Profile.AllarenUserID.GetValueOrDefault())).Rekordy.Select(
                    AllarenMapper.ReadShortcutGroupListItem)
                .ToList();
        }

        #endregion
    }
}
