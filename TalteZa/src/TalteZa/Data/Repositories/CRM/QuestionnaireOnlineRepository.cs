/*
 * Manages questionnaires through the remote CRMAnkiety controller of the current profile. Get and
 * GetListForEvent build their queries with VendoQueryHelper and map answers with VendoMapper.
 * Upsert and UpsertReturning share UpsertCore, which picks the Dodaj or Aktualizuj call by
 * IsCreated and, when a result is requested, requires the API to return the saved record.
 */
using System;
using System.Collections.Generic;
using Allaren.Data.Repositories;
using TalteZa.Entities;
using System.Linq;
using Ankiety2Plugin.API.DTO;
using ELMEVEX.Sql;
using TalteZa.Data.Integration;
using TalteZa.Models.CRM;
using Allaren.Logic;

namespace TalteZa.Data.Repositories.CRM
{
    public class QuestionnaireOnlineRepository : Repository<Questionnaire>, IQuestionnaireRepository
    {
        public override Questionnaire Get(params object[] key)
        {
            // The first key is unboxed to int, so an empty key or a non-int value throws here. A
            // null answer from Ankieta yields null.
            var id = (int) key.FirstOrDefault();
            
            var dto = ProfileManager.Instance.Api.VendoUserContext.CRMAnkiety.Ankieta(VendoQueryHelper.GetQuestionnaireOnlineCardQuery(id));
            
            return dto is null ? null : VendoMapper.ReadQuestionnaire(dto);

        }
        
        public override int Upsert(IEnumerable<Questionnaire> entities)
        {
            foreach (var entity in entities)
            {
                // No result is requested, so a null answer from the API is accepted. The return
                // value is the number of entities given.
                UpsertCore(entity, false);
            }
            

            return entities.Count();
        }

        public override bool Delete(Questionnaire entity)
        {
            // A missing Id is sent as 0 through GetValueOrDefault. True is returned whenever Usun
            // completes without throwing.
            ProfileManager.Instance.Api.VendoUserContext.CRMAnkiety.Usun(new AnkietaUsunZapytanieDTO
            {
                ID = entity.Id.GetValueOrDefault()
            });
            
            return true;
        }
        
        public QuestionnaireListItemModel[] GetListForEvent(int eventId)
        {
            return ProfileManager.Instance.Api.VendoUserContext.CRMAnkiety.AnkietyDanePodstawowe(VendoQueryHelper.GetQuestionnaireOnlineListQuery(eventId)).Select(VendoMapper.ReadQuestionnaireListItemModel).ToArray();
        }
        
        public Questionnaire UpsertReturning(Questionnaire questionnaire)
        {
            return UpsertCore(questionnaire, true);
        }
        
        Questionnaire UpsertCore(Questionnaire questionnaire, bool returnResult)
        {
            AnkietaDTO result = null;
            
            if (questionnaire.IsCreated() == false)
            {   
                //Nowa
                AnkietaNowaZapytanieDTO commandData = VendoMapper.CreateQuestionnaire(questionnaire);
                commandData.ZwrocUtworzonyRekord = returnResult;
                
                result = ProfileManager.Instance.Api.VendoUserContext.CRMAnkiety.Dodaj(commandData);
            }
            else
            {   
                //Update
                AnkietaAktualizacjaZapytanieDTO commandData = VendoMapper.UpdateQuestionnaire(questionnaire);
                commandData.ZwrocZaktualizowanyRekord = returnResult;
                
                result = ProfileManager.Instance.Api.VendoUserContext.CRMAnkiety.Aktualizuj(commandData);
            }

            // ZwrocUtworzonyRekord and ZwrocZaktualizowanyRekord carry returnResult. A null answer
            // then throws, so UpsertReturning never returns null. A non-null answer is mapped even
            // when it was not requested.
            if (returnResult && result == null)
            {
                throw new InvalidOperationException();
            }

            return result == null ? null : VendoMapper.ReadQuestionnaire(result);
        }
 
    }
}
