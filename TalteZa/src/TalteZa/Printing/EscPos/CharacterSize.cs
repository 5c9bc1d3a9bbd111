/*
 * Normal or large text; SetCharacterSize defaults to Normal, which is also 0.
 */
namespace TalteZa.Printing.EscPos
{
    public enum CharacterSize
    {
        Normal,
        Large
    }
}
