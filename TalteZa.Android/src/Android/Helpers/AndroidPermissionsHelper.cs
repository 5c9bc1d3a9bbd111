/*
 * Requests Android runtime permissions for the shared PermissionsHelper, translating between the
 * app's SystemPermissions values and manifest permission strings. SystemPermissions requests are
 * expanded into native strings by GetNativePermissions and passed to the string overloads.
 * RequestPermissions asks only for permissions not already granted, while RequestRawPermissions
 * always asks. The request goes through ResultService.StartActivityBase on the current context,
 * which must be an IPermissionResultActivity, using ids from a static counter, and each answer is
 * zipped back into PermissionResult entries.
 */
using Android.Content;
using Android.Content.PM;
using Android.OS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Vendo.Core.Helpers;
using TalteZa.Android.Activities;
using TalteZa.Android.Device;

namespace TalteZa.Android.Helpers
{
    public class AndroidPermissionsHelper : PermissionsHelper
    {
        /// <summary>
        /// Several manifest strings can map to one SystemPermissions value, so the native string is
        /// the key.
        /// </summary>
        private readonly IDictionary<string, SystemPermissions> m_permissionsMap;
        /// <summary>
        /// Filled lazily by GetNativePermissions with the inverse of m_permissionsMap for each
        /// value asked for.
        /// </summary>
        private IDictionary<SystemPermissions, List<string>> m_reversedPermissionsMap;

        /// <summary>
        /// Static, so request ids and the completion source are shared by all instances.
        /// </summary>
        private static int _requestId = 0;
        private static TaskCompletionSource<PermissionsResultEventArgs> _completionSource;

        protected Context Context
        {
            get { return VendoXamAndroidApp.Context; }
        }

        protected IPermissionResultActivity ResultContext
        {
            // The cast throws InvalidCastException when the current context does not implement
            // IPermissionResultActivity.
            get { return (IPermissionResultActivity)Context; }
        }


        public AndroidPermissionsHelper()
        {
            //https://developer.android.com/reference/android/Manifest.permission

            m_permissionsMap = new Dictionary<string, SystemPermissions>
            {
                { "android.permission.ACCESS_FINE_LOCATION", SystemPermissions.Location },
                { "android.permission.ACCESS_COARSE_LOCATION", SystemPermissions.Location },
                { "android.permission.ACCESS_LOCATION_EXTRA_COMMANDS", SystemPermissions.Location },
                { "android.permission.READ_CONTACTS", SystemPermissions.GetContacts },
                { "android.permission.WRITE_CONTACTS", SystemPermissions.AddContacts },
                { "android.permission.READ_EXTERNAL_STORAGE", SystemPermissions.GetAttachments },
                { "android.permission.WRITE_EXTERNAL_STORAGE", SystemPermissions.AddAttachments },
                { "android.permission.READ_PHONE_STATE", SystemPermissions.Phone },
                { "android.permission.PROCESS_OUTGOING_CALLS", SystemPermissions.Phone },
                { "android.permission.CAMERA", SystemPermissions.Camera },
                { "android.permission.BLUETOOTH", SystemPermissions.Bluetooth },
                { "android.permission.BLUETOOTH_ADMIN", SystemPermissions.Bluetooth },
            };

            m_reversedPermissionsMap = new Dictionary<SystemPermissions, List<string>>();
        }

        public override Task<PermissionsResult> RequestPermissions(params SystemPermissions[] permissions)
        {
            // Each SystemPermissions value expands to all of its manifest strings, e.g. Location
            // to the three location permissions; a value with no mapping adds none.
            return RequestPermissions(permissions.SelectMany(x => GetNativePermissions(x)).ToArray());
        }

        public override Task<PermissionResult[]> RequestRawPermissions(params SystemPermissions[] permissions)
        {
            return RequestRawPermissions(permissions.SelectMany(x => GetNativePermissions(x)).ToArray());
        }

        /// <summary>
        /// Returns the first entry of the combined result, which for a single permission is that
        /// permission's own result.
        /// </summary>
        public async Task<PermissionResult> RequestPermission(string permission)
        {
            return (await RequestPermissions(permission))?.Permissions.FirstOrDefault();
        }

        public async Task<PermissionsResult> RequestPermissions(params string[] permissions)
        {
            var requestResult = await new Func<Task<PermissionsResult>>(async () =>
            {
                // Both checks together mean API level 23 and up, where permissions are granted at
                // run time. Below that the lambda returns null, and every permission is reported
                // Granted.
                if ((Int32)Build.VERSION.SdkInt > 21 && (Int32)Build.VERSION.SdkInt > 22)
                {
                    var toRequestPermissions = new List<string>();
                    foreach (var item in permissions)
                    {
                        if (ResultContext.CheckSelfPermission(item) != Permission.Granted)
                        {
                            toRequestPermissions.Add(item);
                        }
                    }

                    // When everything is already granted no dialog is shown; the null result makes
                    // the fallback below report every permission as Granted.
                    if (toRequestPermissions.Count == 0)
                    {
                        return null;
                    }

                    var results = await RequestRawPermissions(toRequestPermissions.ToArray());
                    // Results for the permissions just requested come first, followed by Granted
                    // entries for those already held. Asking for CAMERA and READ_CONTACTS while
                    // CAMERA is held requests only READ_CONTACTS, then returns its answer followed
                    // by CAMERA as Granted.
                    return new PermissionsResult(results.Concat((permissions.Except(toRequestPermissions)).Select(x => new PermissionResult
                    {
                        Permission = GetSystemPermission(x),
                        NativePermission = x,
                        Status = PermissionStatus.Granted,
                    })).ToArray());
                }

                return null;
            }).Invoke();

            return requestResult ?? new PermissionsResult(permissions.Select(x => new PermissionResult
            {
                Permission = GetSystemPermission(x),
                NativePermission = x,
                Status = PermissionStatus.Granted,
            }).ToArray());
        }
        public async Task<PermissionResult> RequestRawPermission(string permission)
        {
            PermissionResult[] result;
            result = await RequestRawPermissions(new string[] { permission });
            return result?.FirstOrDefault();
        }

        /// <summary>
        /// Always goes to Android, even for permissions already granted.
        /// </summary>
        public async Task<PermissionResult[]> RequestRawPermissions(params string[] permissions)
        {
            PermissionsResultEventArgs result;
            result = await StartActivity(permissions);

            // An answer that is missing, or whose permission and grant arrays differ in length,
            // cannot be paired up, so it is reported as an error.
            if (result == null || result.GrantResults == null || result.Permissions.Length != result.GrantResults.Length)
            {
                throw new InvalidOperationException("Incorrect response from Android");
            }

            // Permissions and grants are paired by position. Each grant value is cast directly to
            // PermissionStatus, so their numeric values must correspond.
            return result.Permissions.Zip(result.GrantResults, (x, y) =>
                new PermissionResult
                {
                    Permission = GetSystemPermission(x),
                    NativePermission = x,
                    Status = (PermissionStatus)y,
                }).ToArray();
        }


        private Task<PermissionsResultEventArgs> StartActivity(string[] permissions)
        {
            // The activity sends the request with the id from GetRequestId. The handler is
            // attached to RequestPermissionResult and detached again by the remove delegate, and
            // the task completes with the event args as they arrive.
            return ResultService.StartActivityBase<IPermissionResultActivity, PermissionsResultEventArgs, PermissionsResultEventArgs>(ResultContext,
                (ra, id) => ra.RequestPermissions(permissions, id),
                (ra, eh) => ra.RequestPermissionResult += eh,
                (ra, eh) => ra.RequestPermissionResult -= eh,
                (tcs, e, s) => tcs.SetResult(e),
                () => GetRequestId(),
                () => _completionSource,
                null);
        }

        /// <summary>
        /// Returns the current id and then advances the counter, going back to 0 after int.MaxValue
        /// is handed out instead of overflowing to a negative value.
        /// </summary>
        private static int GetRequestId()
        {
            int id = _requestId;
            if (_requestId == int.MaxValue)
            {
                _requestId = 0;
            }
            else
            {
                _requestId++;
            }
            return id;
        }

        /// <summary>
        /// The first call for a value scans m_permissionsMap and caches the list; later calls
        /// return a copy of the cached list, so callers cannot change the cache.
        /// </summary>
        private string[] GetNativePermissions(SystemPermissions permission)
        {
            if (m_reversedPermissionsMap.TryGetValue(permission, out List<string> outValue))
            {
                return outValue.ToArray();
            }

            var result = m_permissionsMap.Where(x => x.Value == permission).Select(x => x.Key).ToList();
            m_reversedPermissionsMap[permission] = result;
            return result.ToArray();
        }

        /// <summary>
        /// Strings outside the map, such as android.permission.RECORD_AUDIO, give null, which ends
        /// up as the result's Permission.
        /// </summary>
        private SystemPermissions? GetSystemPermission(string permission)
        {
            if (m_permissionsMap.TryGetValue(permission, out SystemPermissions outValue))
            {
                return outValue;
            }

            return null;
        }
    }
}
