/*
 * Lists the kinds of user group that IUserGroup.Type can report.
 */
using JetBrains.Annotations;

namespace Allaren.Identity
{
    [PublicAPI]
    public enum UserGroupType
    {
        Standard,
        Department,
        Role,
        DepartmentRoleConnection
    }
}
