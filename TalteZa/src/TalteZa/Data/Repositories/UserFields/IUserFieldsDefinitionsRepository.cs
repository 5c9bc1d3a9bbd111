/*
 * Data access contract for UserFieldDefinition records, listing the definitions that belong to one
 * record data type.
 */
using System.Collections.Generic;
using Vendo.API.DTO;
using Allaren.Data.Repositories;
using TalteZa.Entities;

namespace TalteZa.Data.Repositories.UserFields
{
    public interface IUserFieldsDefinitionsRepository : IRepository<UserFieldDefinition>
    {
        IList<UserFieldDefinition> List(TypDanychRekordu dataType);
    }
}
