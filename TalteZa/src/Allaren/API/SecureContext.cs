/*
 * Fills a request's API key, login and password from the manager's credentials and builds a DB
 * controller bound to this context. The protected constructor lets a subclass pass its own kind in
 * place of Secure.
 */
namespace Allaren.API
{
    /// <summary>
    /// Poziom bezpieczny API: klucz, login i hasło API z profilu.
    /// </summary>
    public class SecureContext : ApiContext
    {
        public SecureContext(AllarenApiManager manager) : this(manager, "Secure")
        {
        }

        protected SecureContext(AllarenApiManager manager, string kind) : base(manager, kind)
        {
            DB = new Controllers.DBController(this);
        }

        public Controllers.DBController DB { get; }

        protected override void FillCredentials(ApiRequest request)
        {
            var c = Manager.Credentials;
            request.ApiKey = c.ApiKey;
            request.ApiLogin = c.ApiLogin;
            request.ApiPassword = c.ApiPassword;
        }
    }
}
