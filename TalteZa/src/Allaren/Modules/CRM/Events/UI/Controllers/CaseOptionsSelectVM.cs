/*
 * Turns a procedure-stage DTO into a selection list: each answer becomes a display item keyed by
 * its ID and labelled with its text, while the stage question is shown as text above the choices.
 */
using System;
using System.Linq;
using FenraNix.UI.Annotations;
using Vendo.API;
using Vendo.API.DTO.CRM;
using Allaren.Modules.CRM.CaseProcedures.Data.Entities;
using Allaren.Modules.CRM.Events.Data.Entities;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.Modules.CRM.Events.UI.Controllers
{
    public class CaseOptionDisplayVM : DisplayVM
    {
        /// <summary>
        /// The key is read back with "as", so ResponseId is null when the key is not a string.
        /// </summary>
        public string ResponseId => Key as string;

        public CaseOptionDisplayVM(EtapProceduryOdpowiedzDTO dto)
            : base(dto.ID, dto.Tresc)
        { }
    }


    public class CaseOptionsSelectVM : SelectDisplayVM<CaseOptionDisplayVM>
    {
        [UIText]
        [UILayout(0)]
        public string QuestionText { get; }

        public CaseOptionsSelectVM(EtapProceduryDTO dto)
            : base(false, false)
        {
            // Rejected only when there is neither a question nor any answer; a question without
            // answers, or answers under an empty question, is accepted.
            if (string.IsNullOrEmpty(dto.Pytanie) && !dto.Odpowiedzi.Any())
                throw new Exception(FX._T("Etap nie zawiera pytania ani odpowiedzi"));

            QuestionText = dto.Pytanie;
            Items.AddRange(dto.Odpowiedzi.Select(x => new CaseOptionDisplayVM(x)));
        }
    }
}
