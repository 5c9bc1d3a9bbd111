/*
 * Passes a string to the Echo action through the inherited Call<T> and returns its string result,
 * with an overload that also accepts a CancellationToken.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class TestController : ApiController
    {
        public TestController(ApiContext context) : base(context)
        {
        }

        public string Echo(string dto, string requestId)
        {
            return Call<string>("Echo", dto, requestId, null);
        }

        public string Echo(string dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<string>("Echo", dto, requestId, cancellationToken);
        }
    }
}
