/*
 * List rows for questionnaires and questionnaire templates. Each row passes its model's Id and
 * Name to the DisplayVM base and keeps the model. Each forwards GetModel to the model, so the full
 * entity is loaded only when asked for. The template row also shows the creation date as a list
 * column.
 */
using System;
using System.Threading.Tasks;
using Allaren.Data.Entities;
using Allaren.Data.Entities.Core;
using Allaren.Modules.CRM.Questionnaires.Data.Entities;
using Allaren.Modules.CRM.Questionnaires.Data.Models;
using Allaren.UI.ViewModels;
using FenraNix.UI.Annotations;
using System.ComponentModel;

namespace Allaren.Modules.CRM.Questionnaires.UI.ViewModels
{
    public class QuestionnaireListItemVM : DisplayVM, IEntityContainer<Questionnaire>
    {
        public QuestionnaireListItemModel Model { get; }
        public int Id => Model.Id;

        /// <summary>
        /// Reads model.Id before Model is set, so a null model throws here.
        /// </summary>
        public QuestionnaireListItemVM(QuestionnaireListItemModel model)
            : base(model.Id, model.Name)
        {
            Model = model;
        }
        public Task<Questionnaire> GetModel()
        {
            // QuestionnaireListItemModel.GetModel loads the entity once and reuses the first
            // non-null result.
            return Model.GetModel();
        }

    }

    public class QuestionnaireTemplateListItemVM : DisplayVM, IEntityContainer<QuestionnaireTemplate>
    {
        public QuestionnaireTemplateListItemModel Model { get; }
        public int Id => Model.Id;

        [UIListColumn(21)]
        [UILayout(0, 1)]
        [DisplayName("Data utworzenia")]
        public DateTime CreatedAt => Model.CreatedAt;

        public QuestionnaireTemplateListItemVM(QuestionnaireTemplateListItemModel model)
            : base(model.Id, model.Name)
        {
            Model = model;
        }
        public Task<QuestionnaireTemplate> GetModel()
        {
            return Model.GetModel();
        }
    }

}
