/*
 * A user or group with a numeric Id; IdentitySet reads Id and Type to store it.
 */
using JetBrains.Annotations;

namespace Allaren.Identity
{
    [PublicAPI]
    public interface IIdentity
    {
        int Id { get; }
        string FullId { get; }
        IdentityType Type { get; }
        string Code { get; }
        string Name { get; }
    }
}
