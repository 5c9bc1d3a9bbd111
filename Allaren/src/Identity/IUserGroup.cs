/*
 * Describes a group identity with a kind from UserGroupType, its user members, and parent and
 * child group lists, so a group can have several parents.
 */
using JetBrains.Annotations;

namespace Allaren.Identity
{
    [PublicAPI]
    public interface IUserGroup : IIdentity
    {
        UserGroupType Type { get; }

        System.Collections.Generic.IList<IUserGroup> Parents { get; }
        System.Collections.Generic.IList<IUserGroup> Children { get; }

        System.Collections.Generic.IList<IUser> Members { get; }
    }
}
