/*
 * Unit dictionary entry with a code and an optional accuracy.
 */
namespace TalteZa.Entities
{
    public interface IUnit : IDictionaryItem
    {
        string Code { get; }
        int? Accuracy { get; }
    }
}
