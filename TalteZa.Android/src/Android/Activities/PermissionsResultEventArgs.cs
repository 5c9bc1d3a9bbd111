/*
 * Requested permissions and their grant results, plus the inherited request id.
 */
using Android.Content.PM;

namespace TalteZa.Android.Activities
{
    public class PermissionsResultEventArgs : ResultEventArgs
    {
        public string[] Permissions { get; set; }

        public Permission[] GrantResults { get; set; }
    }
}
