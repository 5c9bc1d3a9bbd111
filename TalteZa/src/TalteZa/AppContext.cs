/*
 * Holds app-wide static state: online/offline mode, startup arguments, platform checks, the main
 * window and the colour theme. Mode is stored on the current profile, and the IsOnline setter
 * persists it and raises OnlineModeChanged. SetOnlineMode and SetOfflineMode change the mode,
 * re-pick the theme and try to load the profile's current work into WorkManager. The static
 * constructor keeps the theme in step with work changes and clears work on logout.
 * ExecuteDataMethodDependingOnMode runs a data call offline first, then online, and restores the
 * mode afterwards. Initializer sets MainWindow and the startup link and profile, which are
 * otherwise read-only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using ELMEVEX;
using ELMEVEX.Data;
using ELMEVEX.UI;
using ELMEVEX.App.Mobile;

using Allaren.Data;
using Allaren.Data.Repositories;
using Allaren.Device;
using Allaren.Framework;
using Allaren.Logic;

namespace TalteZa
{
    public static class AppContext
    {
        public const string VersionName = "TalteZa Beta 2017";

        public const string StartupLinkString = "StartupLink";

        public const string StartupProfileString = "StartupProfile";

        public static event EventHandler OnlineModeChanged;

        public static IAppMainWindow MainWindow { get; private set; }

        public static bool IsOnline
        {
            // When no profile is loaded, the getter reports offline instead of throwing.
            get { return ProfileManager.Instance.Profile?.IsOnline ?? false; }
            set
            {
                // Unlike the getter, the setter needs a loaded profile, because Profile is
                // dereferenced with no null check.
                ProfileManager.Instance.Profile.IsOnline = value;
                CentralUnitOfWork.ProfileRepository.Upsert(ProfileManager.Instance.Profile);
                // The event is raised only after the profile is saved, so handlers see the
                // persisted mode. The sender is always null.
                OnlineModeChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        public static bool IsOfflineSupported
        {
            get { return ProfileManager.Instance.Profile?.IsOfflineSupported ?? false; }
        }

        public static bool IsOnlineSupported
        {
            get { return ProfileManager.Instance.Profile?.IsOnlineSupported ?? false; }
        }

        public static bool IsWorking
        {
            get { return TalteZa.Modules.CRM.Events.Data.WorkManager.IsWorkingNow; }
        }

        public static string StartupLink { get; private set; }

        public static int? StartupProfile { get; private set; }

        public static Services.Chat Chat { get; set; }

        public static bool IsAppInitialized { get; set; }

        public static bool IsIos
        {
            get { return Xamarin.Forms.Device.RuntimePlatform == "iOS"; }
        }

        public static bool IsAndroid
        {
            get { return Xamarin.Forms.Device.RuntimePlatform == "Android"; }
        }

        public static bool IsApiConnectionSlowOrUnstable { get; set; }

        public static void ClearStartupLink()
        {
            StartupLink = null;
        }

        public static void ClearStartupProfile()
        {
            StartupProfile = null;
        }

        public static void SwitchOnlineOffline()
        {
            // This goes through the IsOnline setter, so the mode is saved and the event raised.
            // The theme is not refreshed and work is not initialized, unlike SetOnlineMode and
            // SetOfflineMode.
            IsOnline = !IsOnline;
        }

        public static void SetOnlineMode()
        {
            IsOnline = true;
            RefreshTheme();
            // Removing before adding keeps exactly one handler attached, however often this runs.
            // Removing a handler that is not attached does nothing.
            ProfileManager.Instance.ProfileInitialized -= Instance_ProfileInitialized;
            ProfileManager.Instance.ProfileInitialized += Instance_ProfileInitialized;
            InitializeWork();
        }

        public static void SetOfflineMode()
        {
            IsOnline = false;
            RefreshTheme();
            // Work is loaded offline only for a synchronized profile with a user ID.
            // InitializeWork checks these conditions again.
            if (ProfileManager.Instance.Profile.IsSynchronized)
            {
                if (ProfileManager.Instance.Profile.VendoUserID.HasValue)
                {
                    InitializeWork();
                }
            }
        }

        public static void RefreshTheme()
        {
            // The theme depends on dark mode, then the profile kind, then whether work is active.
            // An example profile takes precedence over online or offline. For instance, dark mode,
            // online, non-example and working gives DarkIndigoTheme, while light mode, offline and
            // not working gives GreyTheme.
            var manager = UIPlatform.Current.ThemeManager;
            UITheme theme;
            if (Data.Settings.CentralSettingsManager.IsDarkMode)
            {
                if (ProfileManager.Instance.Profile?.IsExample ?? false)
                {
                    if (IsWorking)
                        theme = manager.Themes.FirstOrDefault(x => x is Allaren.Styles.DarkIndigoTheme);
                    else
                        theme = manager.Themes.FirstOrDefault(x => x is Allaren.Styles.DarkBlueLightTheme);
                }
                else if (IsOnline)
                {
                    if (IsWorking)
                        theme = manager.Themes.FirstOrDefault(x => x is Allaren.Styles.DarkIndigoTheme);
                    else
                        theme = manager.Themes.FirstOrDefault(x => x is Allaren.Styles.DarkBlueTheme);
                }
                else
                {
                    if (IsWorking)
                        theme = manager.Themes.FirstOrDefault(x => x is Allaren.Styles.DarkBlueGreyTheme);
                    else
                        theme = manager.Themes.FirstOrDefault(x => x is Allaren.Styles.DarkGreyTheme);
                }
            }
            else
            {
                if (ProfileManager.Instance.Profile?.IsExample ?? false)
                {
                    if (IsWorking)
                        theme = manager.Themes.FirstOrDefault(x => x is Allaren.Styles.IndigoTheme);
                    else
                        theme = manager.Themes.FirstOrDefault(x => x is Allaren.Styles.BlueLightTheme);
                }
                else if (IsOnline)
                {
                    if (IsWorking)
                        theme = manager.Themes.FirstOrDefault(x => x is Allaren.Styles.IndigoTheme);
                    else
                        theme = manager.Themes.FirstOrDefault(x => x is Allaren.Styles.BlueTheme);
                }
                else
                {
                    if (IsWorking)
                        theme = manager.Themes.FirstOrDefault(x => x is Allaren.Styles.BlueGreyTheme);
                    else
                        theme = manager.Themes.FirstOrDefault(x => x is Allaren.Styles.GreyTheme);
                }
            }

            // If the manager has no theme of the chosen type, the current theme stays unchanged.
            if (theme != null)
            {
                manager.CurrentTheme = theme;
            }
        }

        /// <summary>
        /// The subscriptions are made once, on first use of AppContext.
        /// </summary>
        static AppContext()
        {
            // RefreshTheme is queued through UIManager.Post rather than called inside the
            // WorkChanged handler.
            TalteZa.Modules.CRM.Events.Data.WorkManager.WorkChanged += (s, e) => UIManager.Post(null, RefreshTheme);
            ProfileManager.Instance.ProfileLoggedOut += (s, e) =>
            {
                TalteZa.Modules.CRM.Events.Data.WorkManager.SetCurrentWork(null);
            };
        }

        /// Metoda wywołana ze zdarzenia <seealso cref="ProfileManager.ProfileInitialized"/>
        public static void Instance_ProfileInitialized(object sender, (int, bool) e)
        {
            // The tuple argument is ignored. Any profile initialization simply retries work
            // loading.
            InitializeWork();
        }

        /// Metoda stara się zainicjalizować pracę podpiętą do profilu użytkownika
        public static void InitializeWork()
        {
            var profile = ProfileManager.Instance.Profile;
            // Nothing happens without a profile, a user ID and a logged-in state.
            if (profile != null && ProfileManager.Instance.Profile.VendoUserID.HasValue && profile.IsLogin)
            {
                // This reduces to online or synchronized, because the !IsOnline part is redundant.
                if (profile.IsOnline || (!profile.IsOnline && ProfileManager.Instance.Profile.IsSynchronized))
                {
                    try
                    {
                        // Only this repository call runs inside the try. The posted SetCurrentWork
                        // actions run later, outside it, so their failures are not caught here.
                        var praca = Data.UnitOfWork.Instance.WorkRepository.GetCurrentWork();
                        if (praca != null)
                        {
                            // WorkManager receives a (DataType, ID) pair, or null when no work is
                            // current.
                            UIManager.Post(null, () => TalteZa.Modules.CRM.Events.Data.WorkManager.SetCurrentWork((praca.DataType, praca.ID)));
                        }
                        else
                        {
                            UIManager.Post(null, () => TalteZa.Modules.CRM.Events.Data.WorkManager.SetCurrentWork(null));
                        }
                    }
                    catch (Exception)
                    {
                        // A failed lookup shows an error message and leaves the current work
                        // unchanged.
                        UIManager.Post(null, () => UIManager.ShowMessage(null, DataStateType.Error, "Nie udało się zainicjować prac", null));
                    }
                }
            }
        }

        /// <summary>
        /// Once IsAppInitialized is true, the method runs once in the current mode. Before that, it
        /// runs offline, if supported. It runs online when the result is null or an empty IList and
        /// the network is available. Each mode switch also persists the profile, raises the event,
        /// refreshes the theme and may initialize work. Example: offline returns an empty list,
        /// then the online call throws. The empty list is non-null, so it is returned and both
        /// exceptions are dropped.
        /// </summary>
        public static TResult ExecuteDataMethodDependingOnMode<TResult>(Func<TResult> method)
        {
            if (IsAppInitialized)
            {
                return method.Invoke();
            }

            var callOnline = IsOnline;
            var result = default(TResult);
            var exceptions = new List<Exception>();
            if (IsOfflineSupported)
            {
                try
                {
                    SetOfflineMode();
                    result = method.Invoke();
                }
                catch (Exception e)
                {
                    exceptions.Add(e);
                }
            }

            // For a non-nullable value type, result never equals null, so the online attempt
            // happens only if the boxed value is an empty IList.
            if (result == null || (result as IList)?.Count == 0)
            {
                try
                {
                    if (VendoDependencyManager.Get<IDeviceHelper>().IsNetworkAvailable())
                    {
                        SetOnlineMode();
                        result = method.Invoke();
                    }
                }
                catch (Exception e)
                {
                    exceptions.Add(e);
                }
            }

            // The mode saved at entry is restored, with all the side effects of the Set methods.
            if (callOnline) SetOnlineMode(); else SetOfflineMode();
            if (result != null)
            {
                return result;
            }
            if (exceptions.Count > 0)
            {
                // The exception is thrown only when no call produced a non-null result. For
                // instance, offline throws and there is no network.
                throw new Exception("Błąd pobierania danych", new AggregateException(exceptions));
            }
            return default(TResult);
        }

        /// Klasa służaca inicjalizacji parametrów wczytywanych przy starcie aplikacji
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static class Initializer
        {
            /// Metoda ustawia <seealso cref="MainWindow"/>
            public static void SetMainWindow(IAppMainWindow mainWindow)
            {
                AppContext.MainWindow = mainWindow;
            }

            public static void SetStartupArguments(string startupLink, string startupProfile)
            {
                AppContext.StartupLink = startupLink;
                // Null is given as the default for a profile argument that does not parse as an
                // integer.
                AppContext.StartupProfile = DataHelper.TryParseDefault<int?>(startupProfile, null);
            }
        }
    }
}
