/*
 * Reads questionnaire templates from the remote CRMAnkiety controller. Get and List both call
 * SzablonyLista with a query built by VendoQueryHelper and map the Rekordy with VendoMapper.
 */
using System;
using System.Collections.Generic;
using Allaren.Data.Repositories;
using TalteZa.Entities;
using System.Linq;
using System.Linq.Expressions;
using Ankiety2Plugin.API.DTO;
using ELMEVEX.Sql;
using TalteZa.Data.Integration;
using TalteZa.Models.CRM;
using Allaren.Logic;
using Allaren.Helpers;

namespace TalteZa.Data.Repositories.CRM
{
    public class QuestionnaireTemplateOnlineRepository : Repository<QuestionnaireTemplate>, IQuestionnaireTemplateRepository
    {
        public override QuestionnaireTemplate Get(params object[] key)
        {
            // Only key[0] is used and unboxed to int, so an empty key throws
            // IndexOutOfRangeException. When SzablonyLista returns no record the result is null.
            var templateId = (int) key[0];
            
            var query = VendoQueryHelper.GetQuestionnaireTemplateOnlineCardQuery(templateId);

            var contract = ProfileManager.Instance.Api.VendoUserContext.CRMAnkiety.SzablonyLista(query).Rekordy.FirstOrDefault();

            return contract == null ? null : VendoMapper.ReadQuestionnaireTemplate(contract);
        }

        public List<QuestionnaireTemplateListItemModel> List(int[] excludedTemplatesIds = null)
        { 
            // excludedTemplatesIds may be null and is passed as is to the query helper. The answer
            // is mapped into a new list.
            var query = VendoQueryHelper.GetQuestionnaireTemplateOnlineListQuery(excludedTemplatesIds);
            
            return ProfileManager.Instance.Api.VendoUserContext.CRMAnkiety.SzablonyLista(query).Rekordy.Select(VendoMapper.ReadQuestionnaireTemplateListItemModel).ToList();
        }
		
        public override int Upsert(IEnumerable<QuestionnaireTemplate> entities)
        {
            throw new NotImplementedException();
        }

        public override bool Delete(QuestionnaireTemplate entity)
        {
            throw new NotImplementedException();
        }
    }
}
