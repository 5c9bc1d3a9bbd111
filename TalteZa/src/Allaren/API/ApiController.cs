using System.Threading;
using Allaren.Api;

namespace Allaren.API
{
    /// <summary>
    /// Kontroler API: metoda M kontrolera XController woła "{adres}/X/M" w swoim kontekście.
    /// </summary>
    public abstract class ApiController
    {
        protected ApiController(ApiContext context)
        {
            Context = context;
        }

        public ApiContext Context { get; }

        protected T Call<T>(string method, object model, string requestId, CancellationToken? cancellationToken)
        {
            return Context.Call<T>(AllarenApiInfo.GetControllerUrl(GetType()) + "/" + method, model, requestId, cancellationToken);
        }
    }
}
