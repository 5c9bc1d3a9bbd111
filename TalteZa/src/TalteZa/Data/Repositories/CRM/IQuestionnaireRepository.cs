/*
 * Repository of questionnaires with an array of list items for one event and an upsert that
 * returns the resulting Questionnaire entity.
 */
using Allaren.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Models.CRM;

namespace TalteZa.Data.Repositories.CRM
{
    /// <summary>
    /// Repozytorium kwestionariuszy.
    /// </summary>    
    public interface IQuestionnaireRepository : IRepository<Questionnaire>
    {
        QuestionnaireListItemModel[] GetListForEvent(int eventId);

        Questionnaire UpsertReturning(Questionnaire questionnaire);
    }
}
