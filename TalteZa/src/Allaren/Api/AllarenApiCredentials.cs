/*
 * Holds the API key, the API login and password, and the user's login and password.
 */
namespace Allaren.Api
{
    internal class AllarenApiCredentials
    {
        public string ApiKey { get; set; }
        public string ApiLogin { get; set; }
        public string ApiPassword { get; set; }

        public string UserLogin { get; set; }
        public string UserPassword { get; set; }



    }
}
