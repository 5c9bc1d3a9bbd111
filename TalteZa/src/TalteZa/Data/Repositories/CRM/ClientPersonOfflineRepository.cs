/*
 * Reads client people from the local ClientPersonTable. The list query returns light rows for one
 * client. The overridden Get loads the full entity through the base offline repository and then
 * attaches its ClientPersonConnection from the same local database.
 */
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data.DB;
using ELMEVEX.Sql;
using Vendo.API.DTO;
using Vendo.API.DTO.CRM;
using Allaren.Data.Repositories;
using Allaren.Helpers;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using TalteZa.Models.CRM;
using Allaren.Logic;

namespace TalteZa.Data.Repositories.CRM
{
    public class ClientPersonOfflineRepository : OfflineRepository<ClientPerson, ClientPersonTable>, IClientPersonRepository
    {
        public IList<ClientPersonListItemModel> GetClientPersonList(int clientId, ClientPeopleListFilter filter = null)
        {
            var query = new SqlQuerySelect();

            var Ent1 = query.From.Add<ClientPersonTable>();

            // Each column is aliased with the matching ClientPersonListItemModel property name so
            // rows bind to the model by name. Only rows whose DefaultClientId equals clientId are
            // kept, sorted by Surname and then Forename.
            query.Select.Add(Ent1.Id, nameof(ClientPersonListItemModel.Id));
            query.Select.Add(Ent1.Forename, nameof(ClientPersonListItemModel.Forename));
            query.Select.Add(Ent1.Surname, nameof(ClientPersonListItemModel.Surname));
            query.Select.Add(Ent1.EmailAddress, nameof(ClientPersonListItemModel.EmailAddress));
            query.Select.Add(Ent1.PhoneNumber, nameof(ClientPersonListItemModel.PhoneNumber));

            query.Where.AddEquals(Ent1.DefaultClientId, SqlExpression.Argument(clientId));

            query.OrderBy.Add(Ent1.Surname);
            query.OrderBy.Add(Ent1.Forename);
            return new DbCursorList<ClientPersonListItemModel>(DbManager.CursorManager.CreateCursor(query));
        }

        public override ClientPerson Get(params object[] key)
        {
            var entity = base.Get(key);

            if (entity is null)
            {
                return null;
            }

            // Pobierz dodatkowe dane
            using (var link = DbManager.CreateLink())
            {
                // The connection must match both the person Id and its DefaultClientId.
                // FirstOrDefault runs inside the using block, before the link is disposed, and
                // leaves Connection null when no row matches.
                entity.Connection = link.EntityQuery<ClientPersonConnection>()
                    .FirstOrDefault(x => x.ClientPersonId == entity.Id.Value &&
                                         x.ClientId == entity.DefaultClientId.Value);
            }

            return entity;
        }
    }
}
