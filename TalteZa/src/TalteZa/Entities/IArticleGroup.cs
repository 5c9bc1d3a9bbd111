/*
 * Article group dictionary entry with a kind id, a code and an optional parent id.
 */
namespace TalteZa.Entities
{
    public interface IArticleGroup: IDictionaryItem
    {
        int KindId { get; }
        string Code { get; }
        int? ParentId { get; }
    }
}
