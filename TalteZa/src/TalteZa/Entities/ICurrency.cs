/*
 * Currency dictionary entry with a code and a decimal exchange value.
 */
namespace TalteZa.Entities
{
    public interface ICurrency: IDictionaryItem
    {
        string Code { get; }
        decimal Exchange { get; }
    }
}
