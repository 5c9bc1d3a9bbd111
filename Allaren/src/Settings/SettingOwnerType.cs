/*
 * Kinds of setting owner; numbering starts at 1, so the default zero value names no member.
 */
using JetBrains.Annotations;

namespace Allaren.Settings
{
    [PublicAPI]
    public enum SettingOwnerType
    {
        Database = 1,
        Company = 2,
        Department = 3,
        User = 4,
        UserLocal = 5,
        Local = 6,
        Custom = 7,
        CompanyUser = 8
    }
}
