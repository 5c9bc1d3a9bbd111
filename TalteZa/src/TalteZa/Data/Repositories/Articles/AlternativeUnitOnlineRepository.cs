using Allaren.Data.Repositories;
using TalteZa.Entities;

namespace TalteZa.Data.Repositories.Articles
{
    /// <summary>
    /// Implementacja repozytorium dla Jednostkek Pomocniczych działającego w trybie ONLINE.
    /// </summary>
    public class AlternativeUnitOnlineRepository : Repository<AlternativeUnit>, IAlternativeUnitRepository
    {        
    }
}
