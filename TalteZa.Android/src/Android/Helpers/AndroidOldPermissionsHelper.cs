/*
 * Asks Android for runtime permissions and reports each one as a PermissionResult. App-level
 * SystemPermissions values expand through m_permissionsMap into manifest permission strings. The
 * request goes to the current activity's permission dialog through
 * ResultService.StartActivityBase, and the answer is matched by request id. RequestPermissions
 * asks only for what is not yet granted and adds Granted entries for the rest, while the raw
 * variants always show the dialog and pair each name with its grant result.
 */
using Android;
using Android.Content.PM;
using Android.OS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Allaren.Helpers;
using TalteZa.Android.Activities;
using TalteZa.Android.Device;
using Allaren.UI;

namespace TalteZa.Android.Helpers
{
	public class AndroidOldPermissionsHelper : PermissionsHelper
	{
		private static int _requestId;
		private static TaskCompletionSource<PermissionsResultEventArgs> _completionSource;

		/// <summary>
		/// Several native permissions map to one SystemPermissions value (three to Location, two
		/// each to Phone and Bluetooth), so a reverse lookup returns all of them.
		/// </summary>
		private readonly IDictionary<string, SystemPermissions> m_permissionsMap = new Dictionary<string, SystemPermissions>
		{
			{ Manifest.Permission.AccessFineLocation, SystemPermissions.Location },
			{ Manifest.Permission.AccessCoarseLocation, SystemPermissions.Location },
			{ Manifest.Permission.AccessLocationExtraCommands, SystemPermissions.Location },
			{ Manifest.Permission.ReadContacts, SystemPermissions.ReadContacts },
			{ Manifest.Permission.WriteContacts, SystemPermissions.WriteContacts },
			{ Manifest.Permission.ReadExternalStorage, SystemPermissions.ReadExternalStorage },
			{ Manifest.Permission.WriteExternalStorage, SystemPermissions.WriteExternalStorage },
			{ Manifest.Permission.ReadPhoneState, SystemPermissions.Phone },
			{ Manifest.Permission.ProcessOutgoingCalls, SystemPermissions.Phone },
			{ Manifest.Permission.Camera, SystemPermissions.Camera },
			{ Manifest.Permission.Bluetooth, SystemPermissions.Bluetooth },
			{ Manifest.Permission.BluetoothAdmin, SystemPermissions.Bluetooth }
		};
		/// <summary>
		/// Filled lazily by GetNativePermissions, with one list for each SystemPermissions value
		/// asked about.
		/// </summary>
		private IDictionary<SystemPermissions, List<string>> m_reversedPermissionsMap = new Dictionary<SystemPermissions, List<string>>();


		/// <summary>
		/// MainActivity.Current is cleared in its OnDestroy.
		/// </summary>
		protected global::Android.Content.Context Context => MainActivity.Current;

		protected IPermissionResultActivity ResultContext => (IPermissionResultActivity)Context;


		public override Task<PermissionsResult> RequestPermissions(params SystemPermissions[] permissions)
		{
			return RequestPermissions(permissions.SelectMany(x => GetNativePermissions(x)).ToArray());
		}
		public override Task<PermissionResult[]> RequestRawPermissions(params SystemPermissions[] permissions)
		{
			return RequestRawPermissions(permissions.SelectMany(x => GetNativePermissions(x)).ToArray());
		}

		public async Task<PermissionResult> RequestPermission(string permission)
		{
			var result = await RequestPermissions(permission);
			return result?.Permissions.FirstOrDefault();
		}

		public async Task<PermissionsResult> RequestPermissions(params string[] permissions)
		{
			// Both tests reduce to an SDK level above 22. Runtime permission checks exist from API
			// 23, so on older versions every permission is reported Granted without asking.
			if ((int)Build.VERSION.SdkInt > 21 && (int)Build.VERSION.SdkInt > 22)
			{
				var pNotGranted = new List<string>();
				foreach (var p in permissions)
					if (ResultContext.CheckSelfPermission(p) != Permission.Granted)
						pNotGranted.Add(p);

				if (pNotGranted.Count != 0)
				{
					var r = await RequestRawPermissions(pNotGranted.ToArray());
					// The dialog's answers come first, then the permissions already granted. For
					// example, asking for Camera and AccessFineLocation with Camera already
					// granted yields the answer for AccessFineLocation followed by Camera as
					// Granted.
					return new PermissionsResult(r.Concat(permissions.Except(pNotGranted).Select(x => new PermissionResult()
					{
						Permission = GetSystemPermission(x),
						NativePermission = x,
						Status = PermissionStatus.Granted
					})).ToArray());
				}
			}
			return new PermissionsResult(permissions.Select(x => new PermissionResult()
			{
				Permission = GetSystemPermission(x),
				NativePermission = x,
				Status = PermissionStatus.Granted
			}).ToArray());
		}

		public async Task<PermissionResult> RequestRawPermission(string permission)
		{
			var result = await RequestRawPermissions(permission);
			return result.FirstOrDefault();
		}
		public async Task<PermissionResult[]> RequestRawPermissions(params string[] permissions)
		{
			var result = await StartActivity(permissions);
			// The dialog's names and grant results must pair one to one; empty arrays pass this
			// check and give an empty result.
			if (result == null || result.GrantResults == null || result.Permissions.Length != result.GrantResults.Length)
			{
				throw new InvalidOperationException("Incorrect response from Android");
			}
			// Pairs each name with its grant result by position. Status takes the grant's numeric
			// value, and names that are not in the map get a null Permission.
			return result.Permissions.Zip(result.GrantResults, (x, y) => new PermissionResult()
			{
				Permission = GetSystemPermission(x),
				NativePermission = x,
				Status = (PermissionStatus)y
			}).ToArray();
		}


		private Task<PermissionsResultEventArgs> StartActivity(string[] permissions)
		{
			// The task's result is the raw event args; the request id comes from this class's own
			// counter, which is separate from ResultService<T>.
			return ResultService.StartActivityBase<IPermissionResultActivity, PermissionsResultEventArgs, PermissionsResultEventArgs>
			(
				ResultContext,
				(ra, id) => ra.RequestPermissions(permissions, id),
				(ra, eh) => ra.RequestPermissionResult += eh,
				(ra, eh) => ra.RequestPermissionResult -= eh,
				(tcs, e, s) => tcs.SetResult(e),
				GetRequestId,
				() => _completionSource,
				null
			);
		}

		private static int GetRequestId()
		{
			var requestId = _requestId;
			if (_requestId == int.MaxValue)
				_requestId = 0;
			else
				_requestId++;

			return requestId;
		}

		private string[] GetNativePermissions(SystemPermissions permission)
		{
			List<string> permissions;
			if (m_reversedPermissionsMap.TryGetValue(permission, out permissions))
				return permissions.ToArray();

			// A SystemPermissions value with no native strings caches an empty list and so expands
			// to nothing.
			var results = m_permissionsMap.Where(x => x.Value == permission).Select(x => x.Key).ToList();
			m_reversedPermissionsMap[permission] = results;
			return results.ToArray();
		}
		private SystemPermissions? GetSystemPermission(string permission)
		{
			if (m_permissionsMap.TryGetValue(permission, out SystemPermissions rezult))
				return rezult;

			return null;
		}
	}
}
