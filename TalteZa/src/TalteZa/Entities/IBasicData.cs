/*
 * Dictionary entry with a code and a numeric data type.
 */
namespace TalteZa.Entities
{
    public interface IBasicData : IDictionaryItem
    {
        int DataType { get; }
        string Code { get; }
    }
}
