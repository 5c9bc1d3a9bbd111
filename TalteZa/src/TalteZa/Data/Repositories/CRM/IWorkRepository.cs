using Vendo.API.DTO;
using Allaren.Data.Repositories;
using TalteZa.Entities;

namespace TalteZa.Data.Repositories.CRM
{
    /// <summary>
    /// Repozytorium "pracy" użytkownika.
    /// </summary>
    public interface IWorkRepository : IRepository<Work>
    {
        /// <summary>
        /// Rozpoczyna pracę nad wskazanym obiektem. Praca zatrzymuje wcześniej rozpoczętą pracę.
        /// </summary>
        /// <param name="dataType">Typ danych.</param>
        /// <param name="id">Identyfikator obiektu.</param>
        void StartWork(TypDanychRekordu dataType, int id);

        /// <summary>
        /// Zatrzymuje pracę nad obiektem. Operacja nie ma wpływu jeżeli praca nie jest aktywna.
        /// </summary>
        void StopWork();

        /// <summary>
        /// Pobiera obiekt na którym aktywna jest praca.
        /// </summary>
        /// <returns>Obiekt identyfikacji lub wartość null.</returns>
        TIDDTO GetCurrentWork();

        /// <summary>
        /// Pobiera prace wykonane nad wskazanymi obiektami (wszystkie, gdy brak obiektów), ograniczone filtrem.
        /// </summary>
        System.Collections.Generic.IList<Work> List(TypDanychRekordu connectedObjectType, int[] connectedObjectsIds, Allaren.Modules.CRM.Events.Data.Models.WorkListFilter filter);
    }
}
