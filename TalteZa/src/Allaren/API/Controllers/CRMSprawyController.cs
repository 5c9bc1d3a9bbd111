/*
 * Offers two operations, "ProcedurySpraw" and "PrzekazDalej", each sending its DTO, a request id
 * and an optional cancellation token to the inherited Call under a fixed name literal. Each comes
 * as two overloads reaching the same Call.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class CRMSprawyController : ApiController
    {
        public CRMSprawyController(ApiContext context) : base(context)
        {
        }

        public ListaRekordowDTO<ProceduraSprawyDTO> ProcedurySpraw(ProceduraSprawyZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<ProceduraSprawyDTO>>("ProcedurySpraw", dto, requestId, null);
        }

        public ListaRekordowDTO<ProceduraSprawyDTO> ProcedurySpraw(ProceduraSprawyZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<ProceduraSprawyDTO>>("ProcedurySpraw", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// PrzekazDalej returns the UtworzonyRekordDTO from Call, the same result type the Dodaj
        /// operations in these controllers return.
        /// </summary>
        public UtworzonyRekordDTO PrzekazDalej(ZdarzeniePrzekazDalejDTO dto, string requestId)
        {
            return Call<UtworzonyRekordDTO>("PrzekazDalej", dto, requestId, null);
        }

        public UtworzonyRekordDTO PrzekazDalej(ZdarzeniePrzekazDalejDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<UtworzonyRekordDTO>("PrzekazDalej", dto, requestId, cancellationToken);
        }
    }
}
