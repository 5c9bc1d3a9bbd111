using System.Collections.Generic;
using Allaren.Data.Repositories;
using Allaren.Modules.Production.Technologies.Data.Entities;

namespace Allaren.Modules.Production.Technologies.Data.Repositories
{
    public interface ITechnologyCooperantRepository : IRepository
    {
        /// <summary>The cooperants of the cooperation operations of the technology.</summary>
        IList<TechnologyOperationCooperant> GetList(int technologyId);
    }
}
