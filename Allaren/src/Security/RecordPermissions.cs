/*
 * Holds one record's access and edit identity sets, assigned once in the constructor without null
 * checks. GetPermission returns the set for a permission type and throws
 * ArgumentOutOfRangeException for any value other than Access or Edit.
 */
using JetBrains.Annotations;
using Allaren.Data;
using Allaren.Identity;

namespace Allaren.Security
{
    [PublicAPI]
    public class RecordPermissions
    {
        public RecordPermissions(IRecordIdentifier record, IdentitySet access, IdentitySet edit)
        {
            Record = record;
            Access = access;
            Edit = edit;
        }

        public IRecordIdentifier Record { get; }
        public IdentitySet Access { get; }
        public IdentitySet Edit { get; }

        public IdentitySet GetPermission(RecordPermissionType permissionType)
        {
            return permissionType switch
            {
                RecordPermissionType.Access => Access,
                RecordPermissionType.Edit => Edit,
                _ => throw new System.ArgumentOutOfRangeException(nameof(permissionType)),
            };
        }
    }
}
