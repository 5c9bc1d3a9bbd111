/*
 * Contract for correcting column names and for building or splitting parent and child column
 * names; hidden from editor listings.
 */
using System.ComponentModel;

namespace FenraNix.UI.ComponentModel
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ICustomColumnNaming
    {
        string CorrectName(string columnName);

        string GetFullName(string parentColumn, string childColumn);
        string GetParentName(string columnName);
    }
}
