/*
 * Permission request, check and rationale calls that an activity exposes, plus an event reporting
 * permission request results.
 */
using Android.App;
using Android.Content.PM;
using System;

namespace TalteZa.Android.Activities
{
    public interface IPermissionResultActivity
    {
        event EventHandler<PermissionsResultEventArgs> RequestPermissionResult;

        void RequestPermissions(string[] permissions, int requestCode);

        Permission CheckSelfPermission(string permission);
        bool ShouldShowRequestPermissionRationale(string permission);
    }
}
