/*
 * Six statuses numbered 0 to 5 in declaration order; VendoApiException carries one of them in its
 * Status property.
 */
namespace Allaren.API
{
    public enum VendoApiExceptionStatus
    {
        NoNetworkConnection,
        ServerConnectionTimeout,
        ServerInternalException,
        Preprocess,
        InvalidApiLoginOrPassword,
        InvalidUserLoginOrPassword
    }
}
