/*
 * A link controller at "/hash" that asks the API service to look up a shared link by hash. If the
 * result has a non-empty link string, it resolves that string as an application link and awaits
 * the resulting action.
 */
using System.Threading.Tasks;
using Allaren.API.DTO;
using Allaren.Logic;
using Allaren.Standards;

namespace Allaren.Links.LinkControllers
{
    [LinkController("/hash")]
    public class HashLinkController : ILinkController
    {
        public async Task Show(string hash)
        {
            var link = await TalteZaStaticServices.TalteZaApiService.PomocniczeUdostepnioneLinki.Rozwiaz(hash);
            if (link == null)
                return;

            if (string.IsNullOrEmpty(link.Link))
                return;

            await ApplicationLinkManager.Resolve(link.Link)();
        }
    }
}
