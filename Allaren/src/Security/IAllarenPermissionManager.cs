/*
 * Resolves permissions asynchronously: a PermissionKey maps to an IdentitySet, and a record
 * identifier maps to its RecordPermissions.
 */
using JetBrains.Annotations;
using System.Threading.Tasks;
using Allaren.Data;
using Allaren.Identity;

namespace Allaren.Security
{
    [PublicAPI]
    public interface IAllarenPermissionManager
    {
        Task<IdentitySet> GetPermissionAsync(PermissionKey key);

        Task<RecordPermissions> GetRecordPermissionsAsync(IRecordIdentifier record);
    }
}
