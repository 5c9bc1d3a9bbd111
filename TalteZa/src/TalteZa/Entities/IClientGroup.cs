/*
 * Client group dictionary entry with a code and an optional parent group id.
 */
namespace TalteZa.Entities
{
    public interface IClientGroup : IDictionaryItem
    {
        int? ParentId { get; }
        string Code { get; }
    }
}
