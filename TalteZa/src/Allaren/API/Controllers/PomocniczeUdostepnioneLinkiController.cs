/*
 * Resolves a shared-link hash by calling the inherited Call on a thread-pool task.
 */
using System.Threading.Tasks;
using Allaren.API.DTO;

namespace Allaren.API.Controllers
{
    public class PomocniczeUdostepnioneLinkiController : ApiController
    {
        public PomocniczeUdostepnioneLinkiController(ApiContext context) : base(context)
        {
        }

        /// <summary>The link a shared link's hash stands for.</summary>
        public Task<UdostepnionyLinkDTO> Rozwiaz(string hash)
        {
            // Task.Run moves the synchronous Call off the caller's thread. No request id or token
            // is passed, and any exception from Call surfaces when the task is awaited.
            return Task.Run(() => Call<UdostepnionyLinkDTO>("Rozwiaz", hash, null, null));
        }
    }
}
