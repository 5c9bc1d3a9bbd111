/*
 * Describes a user identity: login, name parts, an active flag, one department group and the list
 * of groups it belongs to.
 */
using JetBrains.Annotations;

namespace Allaren.Identity
{
    [PublicAPI]
    public interface IUser : IIdentity
    {
        string Login { get; }
        string FirstName { get; }
        string Surname { get; }
        bool IsActive { get; }
        IUserGroup Department { get; }

        System.Collections.Generic.IList<IUserGroup> Groups { get; }
    }
}
