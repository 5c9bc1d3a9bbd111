// Goes with the stand-in for the product's token service (VendoTokenManager.cs): the profile data that service hands out
// for a code. The stand-in knows no code and hands out no token, so ProfileVM never holds one. Decrypt does not use the
// password: it answers IsDecrypted, as the stand-in's tokens hold no locked data. Nothing is decoded here.
namespace Allaren.Modules.Profiles
{
    /// <summary>
    /// The profile data the token service hands out for a code: the company and the user it names,
    /// the API address and the credentials ProfileVM fills the profile with.
    /// </summary>
    public class VendoToken
    {
        public string CompanyName { get; set; }
        public string UserFullName { get; set; }
        public string Url { get; set; }
        public int Port { get; set; }
        public string ApiUserName { get; set; }
        public string ApiUserPassword { get; set; }
        public string VendoUserName { get; set; }
        public string VendoUserPassword { get; set; }
        public bool IsDecrypted { get; set; }

        /// <summary>Whether the token is open (IsDecrypted); the password is not used: the stand-in's tokens hold no locked data.</summary>
        public bool Decrypt(string password)
        {
            return IsDecrypted;
        }
    }
}
