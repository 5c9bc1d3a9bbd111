namespace Allaren.API
{
    /// <summary>
    /// Poziom publiczny API: bez poświadczeń.
    /// </summary>
    public class PublicContext : ApiContext
    {
        public PublicContext(AllarenApiManager manager) : base(manager, "Public")
        {
        }
    }
}
