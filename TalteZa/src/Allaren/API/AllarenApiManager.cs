using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using Allaren.Api;

namespace Allaren.API
{
    /// <summary>
    /// Klient API serwera: adres profilu i poświadczenia oraz trzy konteksty wywołań
    /// (publiczny, bezpieczny - login API, użytkownika - token pracownika).
    /// </summary>
    public class AllarenApiManager
    {
        /// <summary>
        /// Transport: wysyła JSON metodą POST pod adres i czyta odpowiedź. Aplikacja podstawia tu HttpPost swojej platformy.
        /// </summary>
        public static Func<string, string, Func<HttpStatusCode, Stream, object>, CancellationToken?, object> HttpPost { get; set; } = DefaultHttpPost;

        public AllarenApiManager(string url) : this(url, 0, null, null, null, null, null)
        {
        }

        public AllarenApiManager(string url, int port, string apiUserName, string apiUserPassword, string userName, string userPassword)
            : this(url, port, null, apiUserName, apiUserPassword, userName, userPassword)
        {
        }

        public AllarenApiManager(string url, int port, string apiKey, string apiUserName, string apiUserPassword, string userName, string userPassword)
        {
            Url = url;
            Port = port;
            Credentials = new AllarenApiCredentials { ApiKey = apiKey, ApiLogin = apiUserName, ApiPassword = apiUserPassword, UserLogin = userName, UserPassword = userPassword };
            PublicContext = new PublicContext(this);
            SecureContext = new SecureContext(this);
            AllarenUserContext = new UserContext(this);
        }

        public string Url { get; }
        public int Port { get; }
        internal AllarenApiCredentials Credentials { get; }

        public PublicContext PublicContext { get; }
        public SecureContext SecureContext { get; }
        public UserContext AllarenUserContext { get; }
        public UserContext VendoUserContext => AllarenUserContext;

        /// <summary>
        /// Wersja API, którą mówi ten klient (najnowsza znana); moduły porównują ją z wersją, od której jest dana funkcja.
        /// </summary>
        public Allaren.Data.Integration.VendoApiVersion ApiVersion => Allaren.Data.Integration.VendoApiVersion.Version20190703;

        /// <summary>
        /// "{Url}:{Port}" - adres serwera API bez ścieżki; profil bez serwera (przykładowy) dostaje błąd połączenia z API.
        /// </summary>
        public string BaseAddress => string.IsNullOrEmpty(Url)
            ? throw new VendoApiException(VendoApiExceptionStatus.NoNetworkConnection, "Nie udało się nawiązać połączenia z API: profil nie ma adresu serwera.")
            : Port > 0 ? $"{Url.TrimEnd('/')}:{Port}" : Url.TrimEnd('/');

        private static object DefaultHttpPost(string address, string json, Func<HttpStatusCode, Stream, object> parseResult, CancellationToken? token)
        {
            using (var client = new HttpClient { Timeout = TimeSpan.FromMilliseconds(AllarenApiTimeoutContext.CurrentTimeout) })
            using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
            {
                try
                {
                    using (var result = client.PostAsync(address, content, token ?? CancellationToken.None).GetAwaiter().GetResult())
                    using (var stream = result.Content.ReadAsStreamAsync().GetAwaiter().GetResult())
                        return parseResult?.Invoke(result.StatusCode, stream);
                }
                catch (HttpRequestException ex)
                {
                    throw new VendoApiException(VendoApiExceptionStatus.NoNetworkConnection, "Nie udało się nawiązać połączenia z API: " + ex.Message);
                }
                catch (System.Threading.Tasks.TaskCanceledException) when (token?.IsCancellationRequested != true)
                {
                    throw new VendoApiException(VendoApiExceptionStatus.ServerConnectionTimeout, "Przekroczono czas oczekiwania na odpowiedź serwera.");
                }
            }
        }
    }
}
