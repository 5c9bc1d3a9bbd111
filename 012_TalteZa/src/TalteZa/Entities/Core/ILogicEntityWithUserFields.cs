using System.Collections.Generic;

namespace TalteZa.Entities.Core
{
    public interface ILogicEntityWithUserFields
    {
        IList<UserFieldValue> UserFields { get; set; }
    }
}
