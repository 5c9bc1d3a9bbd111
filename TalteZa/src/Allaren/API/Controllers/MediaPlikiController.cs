/*
 * Wraps object-file operations: adding a file, listing files, deleting one and reading its
 * content. Each forwards its operation name and argument to the inherited Call<T>. The delete and
 * content operations take a bare int as their argument instead of a DTO.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class MediaPlikiController : ApiController
    {
        public MediaPlikiController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// Returns an int from Call&lt;int&gt;, not a UtworzonyRekordDTO. Note that it takes
        /// PlikObiektuNowyDTO_v2, the same type as DodajPlikObiektu_v2.
        /// </summary>
        public int DodajPlikObiektu(PlikObiektuNowyDTO_v2 dto, string requestId)
        {
            return Call<int>("DodajPlikObiektu", dto, requestId, null);
        }

        public int DodajPlikObiektu(PlikObiektuNowyDTO_v2 dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<int>("DodajPlikObiektu", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Same argument type and return type as DodajPlikObiektu; only the operation name sent to
        /// Call differs.
        /// </summary>
        public int DodajPlikObiektu_v2(PlikObiektuNowyDTO_v2 dto, string requestId)
        {
            return Call<int>("DodajPlikObiektu_v2", dto, requestId, null);
        }

        public int DodajPlikObiektu_v2(PlikObiektuNowyDTO_v2 dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<int>("DodajPlikObiektu_v2", dto, requestId, cancellationToken);
        }

        public PlikObiektuDTO[] PlikiObiektu(PlikObiektuZapytanieDTO dto, string requestId)
        {
            return Call<PlikObiektuDTO[]>("PlikiObiektu", dto, requestId, null);
        }

        public PlikObiektuDTO[] PlikiObiektu(PlikObiektuZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<PlikObiektuDTO[]>("PlikiObiektu", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// The int is passed as the DTO argument, and the value from Call&lt;object&gt; is
        /// discarded.
        /// </summary>
        public void UsunPlikObiektu(int dto, string requestId)
        {
            Call<object>("UsunPlikObiektu", dto, requestId, null);
        }

        public void UsunPlikObiektu(int dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("UsunPlikObiektu", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Returns the content as a string, exactly as Call&lt;string&gt; gives it.
        /// </summary>
        public string ZawartoscPlikuObiektu(int dto, string requestId)
        {
            return Call<string>("ZawartoscPlikuObiektu", dto, requestId, null);
        }

        public string ZawartoscPlikuObiektu(int dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<string>("ZawartoscPlikuObiektu", dto, requestId, cancellationToken);
        }
    }
}
