/*
 * Initialization requests read and write external-storage permissions together and succeeds only
 * when the combined result is Granted; any other status returns false.
 */
using System.Threading.Tasks;
using Allaren.Helpers;
using Allaren.Helpers.Logs;

namespace TalteZa.XamAndroid.Helpers.Logs
{
	public class AndroidExceptionDumpFileLoggerOutput : ExceptionDumpFileLoggerOutput
	{
		public override async Task<bool> Initialize()
		{
			var ps = await PermissionsHelper.Current.RequestPermissions
			(
				SystemPermissions.ReadExternalStorage,
				SystemPermissions.WriteExternalStorage
			);

			return ps.Status == PermissionsResultStatus.Granted;
		}
	}
}
