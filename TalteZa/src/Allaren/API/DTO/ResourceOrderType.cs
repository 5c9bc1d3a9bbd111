namespace Allaren.API.DTO
{
    /// <summary>
    /// The order of a list of resources (ResourceListFilter.OrderByType).
    /// </summary>
    public enum ResourceOrderType
    {
    }
}
