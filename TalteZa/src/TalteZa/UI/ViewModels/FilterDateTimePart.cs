/*
 * Byte-backed date parts declared in reverse order, so the values grow from Year as 0 to Day as 3.
 */
using System.Linq.Expressions;

namespace TalteZa.UI.ViewModels
{
    public enum FilterDateTimePart : byte
    {
        Day = 3,
        Week = 2,
        Month = 1,
        Year = 0
    }
}
