/*
 * Logic entity contract that also carries a settable list of user field values.
 */
using System.Collections.Generic;

namespace TalteZa.Entities.Core
{
    public interface ILogicEntityWithUserFields : ILogicEntity
    {
        IList<UserFieldValue> UserFields { get; set; }
    }
}
