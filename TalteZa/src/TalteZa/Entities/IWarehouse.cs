/*
 * Warehouse dictionary entry with a flag, code, description and availability.
 */
namespace TalteZa.Entities
{
    public interface IWarehouse : IDictionaryItem
    {
        int Flag { get; }
        string Code { get; }
        string Description { get; }
        bool IsAvailable { get; }
    }
}
