/*
 * Three-way setting: yes, no, or taken from the database type.
 */
namespace TalteZa.UI.Attributes
{
    public enum SupportsDbDictionarySearchFilter
    {
        Yes,
        No,
        FromDbType
    }
}
