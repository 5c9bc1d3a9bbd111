namespace Allaren.Data.Integration
{
    /// <summary>
    /// The versions of the remote API that the app tells apart (ApiVersion of the API manager).
    /// </summary>
    public enum VendoApiVersion
    {
        Version20190418,
        Version20190703
    }
}
