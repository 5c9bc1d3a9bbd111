/*
 * Distinguishes whether an identity is a single user or a group.
 */
using JetBrains.Annotations;

namespace Allaren.Identity
{
    [PublicAPI]
    public enum IdentityType
    {
        User,
        Group
    }
}
