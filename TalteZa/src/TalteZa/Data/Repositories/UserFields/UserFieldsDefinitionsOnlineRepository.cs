/*
 * Loads user field definitions for one record data type from the Vendo API database context. The
 * ProfileManager user context is queried, and each returned field is converted to a
 * UserFieldDefinition.
 */
using Allaren.Data.Repositories;
using TalteZa.Entities;
using Allaren.Logic;
using System.Collections.Generic;
using System.Linq;
using TalteZa.Data.Integration;
using Vendo.API.DTO;
using Vendo.API.DTO.PolaUzytkownika;
using System;

namespace TalteZa.Data.Repositories.UserFields {
    public class UserFieldsDefinitionsOnlineRepository : Repository<UserFieldDefinition>, IUserFieldsDefinitionsRepository {
        public IList<UserFieldDefinition> List(TypDanychRekordu dataType)
        {
            // The query DTO sets only TypDanych, so the result covers every user field defined for
            // that data type.
            var pola = ProfileManager.Instance.Api.VendoUserContext.DB
                .PolaUzytkownika(
                    new PoleUzytkownikaZapytanieDTO() { TypDanych = dataType }
                );

            // ToList builds the list immediately, so conversion happens once here and not each
            // time the result is enumerated.
            return pola.Select(p => p.ReadUserFieldDefinition()).ToList();
        }

        public override UserFieldDefinition Get(params object[] key) {
            throw new NotImplementedException();
        }

        public override int Upsert(IEnumerable<UserFieldDefinition> entities) {
            throw new NotImplementedException();
        }

        public override bool Delete(UserFieldDefinition entity) {
            throw new NotImplementedException();
        }
    }
}
