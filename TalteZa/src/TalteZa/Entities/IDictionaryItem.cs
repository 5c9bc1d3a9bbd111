/*
 * Base contract for dictionary entries, holding a numeric Id and a Name, which many interfaces
 * here extend.
 */
namespace TalteZa.Entities
{
    /// <summary>
    /// Słownikowa 
    /// </summary>
    public interface IDictionaryItem
    {
        int Id { get; }
        string Name { get; }
    }
}
