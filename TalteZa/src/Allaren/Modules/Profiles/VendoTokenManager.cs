// Stand-in for the product's remote token (provisioning / sign-in) service, which can't be had here.
// It knows no code: GetTokenData returns null, so the profile screen says the code is invalid and the
// user fills in the profile by hand (ProfileVM's ManualGroup). Nothing is decoded here.
namespace Allaren.Modules.Profiles
{
    public static class VendoTokenManager
    {
        /// <summary>The token data the service holds for <paramref name="code"/>; null when it knows no such code.</summary>
        public static VendoToken GetTokenData(string code)
        {
            return null;
        }
    }
}
