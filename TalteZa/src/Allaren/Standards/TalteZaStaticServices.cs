using Allaren.API;

namespace Allaren.Standards
{
    /// <summary>
    /// The services of the current profile: its API at the user's level.
    /// </summary>
    public static class TalteZaStaticServices
    {
        public static UserContext TalteZaApiService => AllarenApi.Manager.AllarenUserContext;
    }
}
