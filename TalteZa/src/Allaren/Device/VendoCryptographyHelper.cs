/*
 * Computes an MD5 hash of a string, on the web platform through an ICryptographyHelper resolved
 * from the dependency manager and elsewhere locally with HashManager.
 */
using System.Threading.Tasks;
using Allaren.Utils;
using ELMEVEX.Cryptography;

namespace Allaren.Device
{
    public static class VendoCryptographyHelper
    {
        public static async Task<string> MD5(string input)
        {
            if (VendoAppPlatform.Current.PlatformType == VendoAppPlatformTypes.Web)
            {
                var helper = Allaren.Framework.VendoDependencyManager.Get<ICryptographyHelper>();

                // Without a registered helper, web hashing fails outright instead of falling back
                // to HashManager.
                if (helper == null)
                    throw new System.NotSupportedException();

                return await helper.MD5(input);
            }
            else
            {
                return new HashManager(HashAlgorithmType.MD5).Hash(input, null);
            }
        }
    }
}
