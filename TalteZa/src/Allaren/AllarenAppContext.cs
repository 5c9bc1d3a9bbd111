/*
 * Holds process-wide app state in static members: run and API modes, startup link and profile
 * arguments, chat objects, and an online flag that lives on the current profile and is saved
 * through the profile repository. SetOnlineMode and SetOfflineMode also call RefreshTheme, which
 * picks a colour scheme from dark mode, the example-profile flag, the online flag and whether work
 * is in progress. ExecuteDataMethodDependingOnMode uses these switches to run a data call offline
 * first and online as a fallback, then puts the earlier mode back.
 */
namespace Allaren
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;

    using FenraNix.UI;
    using FenraNix.UI.Styles;

    using Allaren.App;
    using Allaren.Data;
    using Allaren.Data.Settings;
    using TalteZa.Data.Settings;
    using Allaren.Device;
    using Allaren.Framework;
    using Allaren.Helpers.UserModeManager;
    using Allaren.Modules.Chat.Logic;
    using Allaren.Modules.Chat.Logic.VPhone;
    using Allaren.Modules.CRM.Events.Logic;
    using Allaren.Modules.Profiles.Logic;
    using Allaren.Styles;
    using Allaren.UI.ViewModels;

    public static class AllarenAppContext
    {
        private static AllarenChat s_newChat;

        public const string StartupLinkString = "StartupLink";
        public const string StartupProfileString = "StartupProfile";

        public static ApiRunMode ApiRunMode { get; private set; } = ApiRunMode.Remote;
        public static ApplicationRunMode RunMode { get; private set; } = ApplicationRunMode.Normal;
        public static AllarenStatistics Statistics { get; } = new AllarenStatistics();

        public static event EventHandler OnlineModeChanged;

        /// <summary>
        /// Reads false when no profile is loaded. The setter reads Profile directly, so a profile
        /// must be loaded first. Each set saves the whole profile with Upsert and then raises
        /// OnlineModeChanged with a null sender, even when the value is unchanged.
        /// </summary>
        public static bool IsOnline
        {
            get
            {
                return ProfileManager.Instance.Profile?.IsOnline ?? false;
            }
            set
            {
                ProfileManager.Instance.Profile.IsOnline = value;
                CentralUnitOfWork.ProfileRepository.Upsert(ProfileManager.Instance.Profile);
                OnlineModeChanged?.Invoke(null, EventArgs.Empty);
            }
        }
        public static bool IsOfflineSupported => ProfileManager.Instance.Profile?.IsOfflineSupported ?? false;
        public static bool IsOnlineSupported => ProfileManager.Instance.Profile?.IsOnlineSupported ?? false;
        public static bool IsWorking => WorkManager.IsWorkingNow;
        public static string StartupLink { get; private set; }
        public static int? StartupLinkProfile { get; private set; }
        public static int? StartupProfile { get; private set; }
        public static AllarenChat Chat { get; set; }
        public static ChatNotifier ChatNotifier { get; set; }
        public static bool IsAppInitialized => AllarenAppPlatform.Current != null;
        public static bool ServiceModeEnabled => AllarenUserModeManager.ServiceModeEnabled;
        public static bool DeveloperModeEnabled => AllarenUserModeManager.DeveloperModeEnabled;
        public static bool DesignModeEnabled => AllarenUserModeManager.DesignModeEnabled;
        public static bool IsApiConnectionSlowOrUnstable { get; set; }
        public static bool IsCollectorDevice { get; private set; }

        /// <summary>
        /// Both IDs fall back to 0 when the manager or its profile is null.
        /// </summary>
        public static int UserID => ProfileManager.Instance?.Profile?.AllarenUserID ?? default;

        public static int CompanyID => ProfileManager.Instance?.Profile?.AllarenCompanyId ?? default;

        public static FiltersDisplayModes AppDefaultFiltersMode => FiltersDisplayModes.Panel;

        public static void SetIsCollectorDevice(bool value) => IsCollectorDevice = value;

        /// <summary>
        /// Clears the link and its profile together. StartupProfile is kept separately and needs
        /// ClearStartupProfile.
        /// </summary>
        public static void ClearStartupLink()
        {
            StartupLink = null;
            StartupLinkProfile = null;
        }
        public static void ClearStartupProfile()
        {
            StartupProfile = null;
        }

        /// <summary>
        /// Only flips the flag. Unlike SetOnlineMode and SetOfflineMode, it does not call
        /// RefreshTheme.
        /// </summary>
        public static void SwitchOnlineOffline()
        {
            IsOnline = !IsOnline;
        }

        public static void SetOnlineMode()
        {
            IsOnline = true;
            RefreshTheme();
        }
        public static void SetOfflineMode()
        {
            IsOnline = false;
            RefreshTheme();
        }

        /// <summary>
        /// Picks a theme by dark mode, then example profile, then online state, then IsWorking, and
        /// example profiles ignore the online flag. For example, light mode with a normal profile,
        /// offline and working gives BlueGreyTheme, and the same case while not working gives
        /// GreyTheme. If no registered theme matches, the current theme is left unchanged.
        /// </summary>
        public static void RefreshTheme()
        {
            UIThemeManager uiThemeManager = UIPlatform.Current.ThemeManager;
            UITheme theme = null;
            if (CentralSettingsManager.IsDarkMode)
            {
                theme = ProfileManager.Instance.Profile?.IsExample == true
                    ? IsWorking
                        ? uiThemeManager.Themes.FirstOrDefault(x => x is DarkIndigoTheme)
                        : uiThemeManager.Themes.FirstOrDefault(x => x is DarkBlueLightTheme)
                    : IsOnline
                        ? IsWorking
                            ? uiThemeManager.Themes.FirstOrDefault(x => x is DarkIndigoTheme)
                            : uiThemeManager.Themes.FirstOrDefault(x => x is DarkBlueTheme)
                        : IsWorking
                            ? uiThemeManager.Themes.FirstOrDefault(x => x is DarkBlueGreyTheme)
                            : uiThemeManager.Themes.FirstOrDefault(x => x is DarkGreyTheme);
            }
            else
            {
                theme = ProfileManager.Instance.Profile?.IsExample == true
                    ? IsWorking
                        ? uiThemeManager.Themes.FirstOrDefault(x => x is IndigoTheme)
                        : uiThemeManager.Themes.FirstOrDefault(x => x is BlueLightTheme)
                    : IsOnline
                        ? IsWorking
                            ? uiThemeManager.Themes.FirstOrDefault(x => x is IndigoTheme)
                            : uiThemeManager.Themes.FirstOrDefault(x => x is BlueTheme)
                        : IsWorking
                            ? uiThemeManager.Themes.FirstOrDefault(x => x is BlueGreyTheme)
                            : uiThemeManager.Themes.FirstOrDefault(x => x is GreyTheme);
            }
            if (theme != null)
                uiThemeManager.CurrentTheme = theme;
        }

        public static void ChangeAppRunMode(ApplicationRunMode mode) => RunMode = mode;

        public static void ChangeApiMode(ApiRunMode mode) => ApiRunMode = mode;

        /// <summary>
        /// The synchronous method only runs when the wrapping lambda is invoked, so its exceptions
        /// reach the catch blocks of the async overload.
        /// </summary>
        public static Task<TResult> ExecuteDataMethodDependingOnMode<TResult>(Func<TResult> method) => ExecuteDataMethodDependingOnMode(() => Task.FromResult(method()));

        /// <summary>
        /// Once the platform is initialized, the call runs once in the current mode. Otherwise it
        /// tries offline, then online, and restores the mode seen on entry.
        /// </summary>
        public static async Task<TResult> ExecuteDataMethodDependingOnMode<TResult>(Func<Task<TResult>> method)
        {
            if (IsAppInitialized)
                return await method();

            var wasOnline = IsOnline;
            TResult result = default;
            IList<Exception> exceptions = new List<Exception>();

            if (IsOfflineSupported)
            {
                try
                {
                    SetOfflineMode();
                    result = await method();
                }
                catch (Exception e)
                {
                    exceptions.Add(e);
                }
            }

            // A null result or an empty IList counts as no data and triggers the online attempt. A
            // result that is not a list triggers it only when null.
            var collection = result as IList;
            if (result == null || collection?.Count == 0)
            {
                try
                {
                    // Without a network the online try is skipped and no error is recorded.
                    if (AllarenDependencyManager.Get<IDeviceHelper>().IsNetworkAvailable())
                    {
                        SetOnlineMode();
                        result = await method();
                    }
                }
                catch (Exception e)
                {
                    exceptions.Add(e);
                }
            }

            if (wasOnline)
                SetOnlineMode();
            else
                SetOfflineMode();

            // A non-null result wins over recorded errors. For example, if offline returns an
            // empty list and the online call throws, the empty list is returned and the exception
            // is dropped.
            if (result != null)
                return result;

            // Errors surface only when no result was obtained, wrapped as an AggregateException
            // inside an outer exception.
            if (exceptions.Count > 0)
                throw new Exception("Błąd pobierania danych".TX(), new AggregateException(exceptions));

            // With no result and no errors, such as offline unsupported and no network, the caller
            // gets default.
            return default;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static class Initializer
        {
            public static void SetStartupArguments(string startupLink, string startupProfile)
            {
                // StartupLinkProfile gets its own copy of the parsed profile, so ClearStartupLink
                // and ClearStartupProfile can reset them independently.
                StartupProfile = DataHelper.TryParseDefault<int?>(startupProfile);
                StartupLink = startupLink;
                StartupLinkProfile = StartupProfile;
            }
        }
    }
}
