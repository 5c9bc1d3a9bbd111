/*
 * Declares the offline user field definition repository on OfflineRepository, pairing the
 * UserFieldDefinition entity with UserFieldDefinitionTable under the
 * IUserFieldsDefinitionsRepository contract.
 */
using System;
using System.Collections.Generic;
using Vendo.API.DTO;
using TalteZa.Entities;

namespace TalteZa.Data.Repositories.UserFields
{
    public class UserFieldsDefinitionsOfflineRepository : OfflineRepository<UserFieldDefinition, UserFieldDefinitionTable>, IUserFieldsDefinitionsRepository
    {
        /// <summary>
        /// Callers get null here rather than a list, so any code that enumerates the result must
        /// check for null first.
        /// </summary>
        public IList<UserFieldDefinition> List(TypDanychRekordu dataType)
        {
            return null;
        }

        public override UserFieldDefinition Get(params object[] key)
        {
            throw new NotImplementedException();
        }

        public override int Upsert(IEnumerable<UserFieldDefinition> entities)
        {
            throw new NotImplementedException();
        }

        public override bool Delete(UserFieldDefinition entity)
        {
            throw new NotImplementedException();
        }
    }
}
