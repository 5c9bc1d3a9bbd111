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

        /// <summary>Unlocks the token with the user's password; this build holds no locked token data, so it only tells whether the token is open.</summary>
        public bool Decrypt(string password)
        {
            return IsDecrypted;
        }
    }
}
