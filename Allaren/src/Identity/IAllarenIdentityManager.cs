/*
 * Declares lookup of users and groups by integer id, plus the current user, all users, active
 * users and all groups.
 */
using JetBrains.Annotations;

namespace Allaren.Identity
{
    [PublicAPI]
    public interface IAllarenIdentityManager
    {
        IUser CurrentUser { get; }

        System.Collections.Generic.IList<IUser> Users { get; }
        System.Collections.Generic.IList<IUser> ActiveUsers { get; }
        System.Collections.Generic.IList<IUserGroup> Groups { get; }

        IUser GetUser(int userId);
        IUserGroup GetGroup(int groupId);
    }
}
