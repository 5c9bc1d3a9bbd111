/*
 * Reports the app version installed on the device and the newest version the server offers for
 * this platform and the Stable branch, and works out from the two whether an update is available
 * or required. The server answer is cached in s_availableVersion once a response with a version
 * number arrives. Until then, every read of AvailableVersion repeats the request. The device
 * version service is resolved lazily from AllarenDependencyManager.
 */
using System;
using System.Linq;
using Allaren.API.DTO.Program.TalteZa;
using TalteZa.Device;
using Allaren.Logic;

namespace TalteZa.Data.Helpers
{
    public static class AppVersionHelper
    {
        private static object s_locker = new object();

        private static IAppVersion s_appVersionService;

        /// <summary>Serwis informujący o wersji aplikacji zainstalowanej na urządzeniu</summary>
        private static IAppVersion AppVersionService => s_appVersionService
            ?? (s_appVersionService = AllarenDependencyManager.Get<IAppVersion>());

        /// <summary>Tworem wersji, która została pozyskana z serwera</summary>
        private static Tuple<Version, bool> s_availableVersion;

        /// <summary>Gałąź bieżącej wersji</summary>
        internal static TalteZaWersja CurrentBranch => TalteZaWersja.Stable;

        /// <summary>Aktualna (zainstalowana na urządzeniu) wersja aplikacji</summary>
        public static Version CurrentVersion => new Version(AppVersionService.GetVersion());

        /// <summary>Na serwerze dostępna wersja aplikacji</summary>
        public static Tuple<Version, bool> AvailableVersion
        {
            get
            {
                bool newVersionRequired;
                // The cache is checked under the lock, but the server call below runs outside it,
                // so the lock is not held during the request.
                lock (s_locker)
                    newVersionRequired = s_availableVersion == null;
                if (newVersionRequired)
                {
                    TalteZaWersjaPlatforma? platform;
                    if (AppContext.IsIos)
                        platform = TalteZaWersjaPlatforma.Ios;
                    else if (AppContext.IsAndroid)
                        platform = TalteZaWersjaPlatforma.Android;
                    else
                        platform = null;

                    // On platforms other than iOS and Android nothing is queried, and the property
                    // returns whatever is cached, which is null at first.
                    if (platform != null) //zapytanie nie wykonuje się dla innych platform
                    {
                        var controller = ProfileManager.Instance.Api.AllarenUserContext.ProgramTalteZa;
                        // The query asks for one platform and the current branch, and only the
                        // first entry of the response is used.
                        TalteZaWersjaInformacjeDTO availableVersion = controller.WersjeAplikacji(
                            new TalteZaWersjaInformacjeZapytanieDTO
                            {
                                Platformy = new TalteZaWersjaPlatforma[] { platform.Value },
                                Wersje = new TalteZaWersja[] { CurrentBranch }
                            }).FirstOrDefault();

                        // A missing response or empty version number leaves the cache null, so the
                        // next read asks the server again.
                        if (availableVersion != null && !string.IsNullOrEmpty(availableVersion.NumerWersji))
                        {
                            lock (s_locker)
                                s_availableVersion = Tuple.Create(new Version(availableVersion.NumerWersji), availableVersion.CzyWymagana);
                        }
                    }
                }
                return s_availableVersion;
            }
        }

        /// <summary>
        /// When no server version is known the comparison is false, because Version ranks any
        /// version above null. For example, installed 1.4.0 against server 1.5.0 gives true, and
        /// against server 1.4.0 gives false.
        /// </summary>
        public static bool UpdateAvailable => CurrentVersion < AvailableVersion?.Item1;

        /// <summary>
        /// The server's required flag counts only when the server version is newer, so a required
        /// 1.4.0 against installed 1.4.0 gives false.
        /// </summary>
        public static bool UpdateRequired => UpdateAvailable
            ? (AvailableVersion?.Item2 ?? false)
            : false;

        /// <summary>
        /// Only the device version service is dropped, so the next use of CurrentVersion resolves
        /// it again from AllarenDependencyManager.
        /// </summary>
        public static void Reset()
        {
            lock (s_locker)
                s_appVersionService = null;
        }
    }
}
