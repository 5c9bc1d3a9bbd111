using Allaren.Data.Repositories;
using TalteZa.Entities;

namespace TalteZa.Data.Repositories.Articles
{
    /// <summary>
    /// Repozytorium jednostek pomocniczych.
    /// </summary>
    public interface IAlternativeUnitRepository : IRepository<AlternativeUnit>
    {
    }
}
