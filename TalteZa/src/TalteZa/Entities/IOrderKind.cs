/*
 * Order kind dictionary entry whose order type is a settable int rather than EOrderType.
 */
namespace TalteZa.Entities
{
    public interface IOrderKind : IDictionaryItem 
    {
        int OrderType { get; set; }
    }
}
