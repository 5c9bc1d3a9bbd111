using Allaren.UI.ViewModels;

using Vendo.API.DTO.CRM;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    /// <summary>
    /// viewModel used to represent a CaseProcedureResponse in ui.
    /// </summary>
    public class CaseOptionDisplayVM : DisplayVM
    {
        public string ResponseId => Key as string;

        public CaseOptionDisplayVM(EtapProceduryOdpowiedzDTO dto) : base(dto.ID, dto.Tresc)
        {
        }
    }

}
