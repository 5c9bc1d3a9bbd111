/*
 * Repository of questionnaire templates whose List returns list items and takes an optional array
 * of template ids to leave out, null by default.
 */
using System.Collections.Generic;
using Allaren.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Models.CRM;

namespace TalteZa.Data.Repositories.CRM
{
    /// <summary>
    /// Repozytorium szablonów kwestionariuszy.
    /// </summary>    
    public interface IQuestionnaireTemplateRepository : IRepository<QuestionnaireTemplate>
    {

        List<QuestionnaireTemplateListItemModel> List(int[] excludedTemplatesIds = null);
    }
}
