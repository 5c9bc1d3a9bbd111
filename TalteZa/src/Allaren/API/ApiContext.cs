/*
 * Base of the call contexts: Call wraps the model into an ApiRequest tagged with Kind, lets the
 * subclass add credentials, then CallCore sends it. Send posts the JSON to BaseAddress plus the
 * method path through the replaceable AllarenApiManager.HttpPost, and ParseResult turns the reply
 * into T or an ApiException.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using Allaren.Api;
using Newtonsoft.Json.Linq;
using Vendo.API.Service;

namespace Allaren.API
{
    /// <summary>
    /// Kontekst wywołań API: buduje adres metody i żądanie z poświadczeniami kontekstu, wysyła je i czyta odpowiedź.
    /// </summary>
    public abstract class ApiContext
    {
        protected ApiContext(AllarenApiManager manager, string kind)
        {
            Manager = manager;
            Kind = kind;
            Test = new Controllers.TestController(this);
        }

        public AllarenApiManager Manager { get; }

        /// <summary>Public, Secure albo User.</summary>
        public string Kind { get; }

        public Controllers.TestController Test { get; }

        protected virtual void FillCredentials(ApiRequest request)
        {
        }

        internal T Call<T>(string url, object model, string requestId, CancellationToken? cancellationToken)
        {
            // A null model is sent as a null Model; otherwise it becomes a JToken through the
            // shared serializer, so its settings shape the request body.
            var request = new ApiRequest { Kontekst = Kind, RequestId = requestId, Model = model == null ? null : JToken.FromObject(model, Serializer.JsonSerializer) };
            FillCredentials(request);
            return CallCore<T>(url, request, cancellationToken);
        }

        /// <summary>
        /// Subclasses may override this to change how a prepared request is sent; the default goes
        /// straight to Send.
        /// </summary>
        internal virtual T CallCore<T>(string url, ApiRequest request, CancellationToken? cancellationToken)
        {
            return Send<T>(url, request, cancellationToken);
        }

        protected T Send<T>(string url, ApiRequest request, CancellationToken? cancellationToken)
        {
            var address = Manager.BaseAddress + url;
            var json = Serializer.ToJson(request);
            var result = AllarenApiManager.HttpPost(address, json, (status, stream) => ParseResult(status, stream, typeof(T)), cancellationToken);
            // A null result, as for Call<object> or a parseResult returning nothing, gives
            // default(T).
            return result == null ? default(T) : (T)result;
        }

        private static object ParseResult(HttpStatusCode status, Stream stream, Type type)
        {
            // Any 2xx status counts as success; for T = object the body is not read and null is
            // returned.
            if ((int)status >= 200 && (int)status < 300)
                return type == typeof(object) ? null : Serializer.FromStream(stream, type);

            // Reading the error body is best-effort: if it is not a WebExceptionResponse, the
            // message falls back to the status name, for example NotFound for 404.
            WebExceptionResponse error = null;
            try
            {
                error = (WebExceptionResponse)Serializer.FromStream(stream, typeof(WebExceptionResponse));
            }
            catch (Exception)
            {
            }
            throw new ApiException((int)status, error?.ResponseStatus?.ErrorCode, error?.ResponseStatus?.Message ?? status.ToString());
        }
    }
}
