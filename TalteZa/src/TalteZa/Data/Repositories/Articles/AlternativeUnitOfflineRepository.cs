using ELMEVEX.Data.DB;
using TalteZa.Entities;

namespace TalteZa.Data.Repositories.Articles
{
    /// <summary>
    /// Implementacja repozytorium dla Jednostkek Pomocniczych działającego w trybie OFFLINE.
    /// </summary>
    internal class AlternativeUnitOfflineRepository : OfflineRepository<AlternativeUnit, AlternativeUnitTable>, IAlternativeUnitRepository
    {

    }
}
