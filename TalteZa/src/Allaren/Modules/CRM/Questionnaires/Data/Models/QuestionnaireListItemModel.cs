/*
 * Questionnaire list row that loads the full Questionnaire from the repository on first request
 * and keeps it for later calls. The async method never awaits, so it runs synchronously.
 */
using System;
using System.Threading.Tasks;
using Allaren.Data;
using Allaren.Data.Entities.Core;
using Allaren.Modules.CRM.Questionnaires.Data.Entities;
using Allaren.Modules.CRM.Questionnaires.Data.Repositories;

namespace Allaren.Modules.CRM.Questionnaires.Data.Models
{
    public class QuestionnaireListItemModel : IEntityContainer<Questionnaire>
    {
        Questionnaire _model;

        public int Id { get; set; }
        public int TemplateId { get; set; }
        public string Name { get; set; }

        public async Task<Questionnaire> GetModel()
        {
            // Id must be set first. Later Id changes don't refresh the cache, and a null result is
            // fetched again.
            if (_model == null)
                _model = AllarenUnitOfWork.Instance.GetRepository<IQuestionnaireRepository>().Get(Id);

            return _model;
        }
    }
}
