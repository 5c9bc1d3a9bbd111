/*
 * Builds a selection list of the answers for one procedure stage, with the stage's question text
 * shown above the options. The constructor rejects a stage that has neither a question nor any
 * answers.
 */
using System;
using System.Linq;
using FenraNix.UI.Annotations;
using Vendo.API.DTO.CRM;
using Allaren.Utils;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    public class CaseOptionsSelectVM : SelectDisplayVM<CaseOptionDisplayVM>
    {
        [UIText]
        [UILayout(0)]
        public string QuestionText { get; }

        public CaseOptionsSelectVM(EtapProceduryDTO dto) : base(false, false)
        {
            // A stage with only a question, or only answers, is accepted; Odpowiedzi must be
            // non-null for Any to run.
            if (String.IsNullOrEmpty(dto.Pytanie) && !dto.Odpowiedzi.Any())
                throw new Exception("Etap nie zawiera pytania ani odpowiedzi".TX());
            
            this.QuestionText = dto.Pytanie;
            this.Items.AddRange(dto.Odpowiedzi.Select(x => new CaseOptionDisplayVM(x)));
            
        }
    }
}
