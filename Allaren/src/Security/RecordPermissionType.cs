/*
 * Flags for record rights that combine bitwise, so Access | Edit equals 3.
 */
using JetBrains.Annotations;
using System;

namespace Allaren.Security
{
    [PublicAPI]
    [Flags]
    public enum RecordPermissionType
    {
        Access = 1,
        Edit = 2
    }
}
