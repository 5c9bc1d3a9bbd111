/*
 * Xamarin.Forms application base that sets up app-wide services when constructed, picks the first
 * page on start and runs the startup flow once a profile exists. The constructor installs the link
 * resolver and window provider and registers themes; an online-mode change rebuilds the window
 * list and starts chat when no subscriber is set. OnStart shows a login for a profile named at
 * startup or opens a profile list, and NavigateToStartupPage then handles a pending startup link,
 * a first offline synchronization or a normal login before base navigation, whose start window
 * comes from GetStartAppPageDefinition. Platform subclasses supply push notifications, store
 * opening and closing.
 */
using System.Threading.Tasks;
using ELMEVEX.App;
using ELMEVEX.App.Windows;
using ELMEVEX.UI.XamForms.App;
using TalteZa.Logic;
using Allaren.UI;
using Allaren;
using Allaren.Logic;
using TalteZa.Data.Settings;
using TalteZa.Services;
using Xamarin.Forms;
using System.Linq;

using EventArgs = System.EventArgs;
using EventsWindow = TalteZa.Modules.CRM.Events.EventsWindow;

using Vendo.API.DTO.Program.TalteZa;
using TalteZa.Data;


using ELMEVEX.UI;
using Allaren.Collector.Windows;
using TalteZa.Modules.States;
using Allaren.Data.Repositories;
using Allaren.Data;

using Allaren.Modules.Profiles;
using TalteZa.Data.Integration;
using ApplicationShortcutsWindow = TalteZa.Modules.ApplicationShortcuts.ApplicationShortcutsWindow;

namespace TalteZa.XamForms
{
    /// <summary>
    /// Abstract because push-notification setup, store opening and closing the app depend on the
    /// platform.
    /// </summary>
    public abstract class VendoXamApp : XamApplication, IVendoAppMainWindow
    {
        private static int s_navigatedToStartupPageCount;

        /// <summary>
        /// Latest chat setup closure; the profile handlers call through this field so they always
        /// run the most recent one.
        /// </summary>
        private System.Action _chatProfileAction;
        /// <summary>
        /// Keeps the profile events subscribed once, although InitializeChat can run many times.
        /// </summary>
        private bool _chatProfileHandlersAttached;

        protected VendoXamApp() : base(AppComponentsManager.ExportManager)
        {
            LinkResolver = new DefaultLinkResolver();
            // Later casts of WindowsProvider to AppWindowsProvider depend on this assignment.
            WindowsProvider = new AppWindowsProvider(AppComponentsManager.ExportManager);          
            ActiveViewChanged += (s, e) => VendoAppPlatformCore.Current?.OnActiveViewChanged();
            
            // the app's themes, one for each mode (AppContext.RefreshTheme picks one)
            foreach (var theme in new FenraNix.UI.Styles.UITheme[] { new Allaren.Styles.BlueTheme(), new Allaren.Styles.BlueLightTheme(), new Allaren.Styles.IndigoTheme(), new Allaren.Styles.BlueGreyTheme(), new Allaren.Styles.GreyTheme(),
                new Allaren.Styles.DarkBlueTheme(), new Allaren.Styles.DarkBlueLightTheme(), new Allaren.Styles.DarkIndigoTheme(), new Allaren.Styles.DarkBlueGreyTheme(), new Allaren.Styles.DarkGreyTheme() })
                FenraNix.UI.UIPlatform.Current.ThemeManager.RegisterTheme(theme);
            // Runs after every theme is registered, so the choice is made from the full set.
            AppContext.RefreshTheme();
            AppContext.OnlineModeChanged += (s, e) => {
                ((AppWindowsProvider)WindowsProvider).RefreshWindows();
                // a profile that goes online after its start page opened (the collector's window turns it online) starts its chat then
                if (AppContext.IsOnline && AppContext.Chat?.SubscriberId == null)
                    InitializeChat();
            };
        }

 

        /// <summary>
        /// Null when the running application is not a VendoXamApp.
        /// </summary>
        public static VendoXamApp Current => Application.Current as VendoXamApp;
        

        /// <summary>
        /// Returns false when no profile is loaded; otherwise the result comes from
        /// InitializeInternal.
        /// </summary>
        public override bool NavigateToStartupPage()
        {
            var profile = ProfileManager.Instance.Profile;
            if (profile == null)
                return false;

            var isIos = AppContext.IsIos;

            // A local function so the synchronization error callback can re-run the whole flow
            // after switching the profile online.
            bool InitializeInternal()
            {
                AppContext.RefreshTheme();
                // The link branch applies only when the link's profile is the current one and the
                // resolver yields an action; otherwise it falls through to the normal flow.
                if (!string.IsNullOrEmpty(AppContext.StartupLink))
                {
                    if (AppContext.StartupProfile.HasValue)
                    {
                        // Jeżeli powiadomienie jest dla aktualnie zalogowanego użytkownika to jest to cała magia
                        if (AppContext.StartupProfile.Value == profile.Id)
                        {
                            var action = LinkResolver.Resolve(AppContext.StartupLink);
                            if (action != null)
                            {
                                // Push-notification failures are swallowed so they cannot stop
                                // startup.
                                Task.Run(async () => {
                                    try
                                    {
                                        await InitializePushNotifications();
                                    }
                                    catch
                                    {

                                    }
                                });
                                InitializeChat();
                                // The resolved action is queued through UIManager.Post from a
                                // background task instead of running inline before base
                                // navigation.
                                Task.Run(() => {
                                    UIManager.Post(this, () => {
                                        action.ExecuteAsync();
                                    });
                                });

                                // Cleared so a later call does not resolve the same link again.
                                AppContext.ClearStartupLink();
                                return base.NavigateToStartupPage();
                            }
                        }
                    }
                }

                // First offline synchronization: the profile is offline, logged in, supports
                // offline work and has never been synchronized; without a VendoUserID the normal
                // flow runs instead.
                if (!profile.IsOnline && profile.IsLogin && profile.IsOfflineSupported && !profile.IsSynchronized)
                {
                    if (profile.VendoUserID.HasValue)
                    {

                        ExecutionPlan plan = VendoSynchronizer.CreateSynchronizePlan(profile.IsSynchronized);

                        // On success this re-enters NavigateToStartupPage, which returns to this
                        // branch only if the profile still meets the condition above.
                        VendoUIManager.ShowProgressWindow(this, plan, () => {
                            NavigateToStartupPage(); // po synchronizacji za pierwszym razem otwiera startup page
                        }, delegate (System.Exception e) {
                            // A cancelled sync on a profile that can go online switches it online
                            // and re-runs InitializeInternal, which now skips this branch; any
                            // other error returns to the profile list and shows the exception.
                            if (e is System.OperationCanceledException && profile.IsOnlineSupported)
                            {
                                profile.IsOnline = true;
                                InitializeInternal();
                            }
                            else
                            {
                                Navigate(new ProfilesVM(true));
                                UIManager.ShowException(this, e);
                            }
                        }, true);
                        AppContext.ClearStartupProfile();

                        // Return TRUE to terminate startup process (the synchronization page will be opened after synchronization)
                        return true;
                    }
                }

                // start notification for current session
                if (profile.IsLogin)
                {
                    // Chat and push notifications start on a background task; push failures are
                    // swallowed.
                    Task.Run(async () =>
                    {
                        InitializeChat();
                        try
                        {
                            await InitializePushNotifications();
                        }
                        catch
                        {

                        }
                    });
                }

                // A profile that is not logged in returns false without base navigation.
                return profile.IsLogin && base.NavigateToStartupPage();
            }

            return InitializeInternal();

        }

        protected override void OnStart()
        {          
            var profile = ProfileManager.Instance.Profile;

            Profile startupProfile = null;
            // The startup profile is fetched inside the condition; if it is unknown the normal
            // branches below apply.
            if (AppContext.StartupProfile.HasValue
                && (startupProfile = CentralUnitOfWork.ProfileRepository.Get(AppContext.StartupProfile.Value)) != null)
            {
                // Both the success and the failure callback continue to NavigateToStartupPage, so
                // a failed login still reaches the startup flow.
                ProfileManager.Instance.ShowLoginWindow(startupProfile, () => {
                    VendoAppPlatform.Current.NavigateToStartupPage();
                }, (e) => {

                    UIManager.ShowException(this, e);
                    VendoAppPlatform.Current.NavigateToStartupPage();
                }); 
            }
            else if (profile == null)
            {
                // With stored profiles the list opens; with none, the single-profile view opens.
                if (CentralUnitOfWork.ProfileRepository.GetCount() > 0)
                    Navigate(new ProfilesVM(true));
                else
                    Navigate(new ProfileVM(true));
            }
            else
                Navigate(new ProfilesVM(false));

            // Called after the first page is chosen.
            base.OnStart();
        }

     

        void IVendoAppMainWindow.ShowContent(object content) => Navigate(content);

        Task IVendoAppMainWindow.ReloadMenu()
        {
            ((AppWindowsProvider)WindowsProvider).RefreshWindows();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Goes to the start page when asked or when no view model is active; otherwise navigates
        /// to the current view model again.
        /// </summary>
        Task IVendoAppMainWindow.ReloadView(bool startPage)
        {
            if (startPage || ActiveViewModel == null)
                NavigateToStartupPage();
            else
                Navigate(ActiveViewModel);
            return Task.CompletedTask;
        }

        protected abstract void OpenStore();

        protected abstract void CloseApplication();
    
        protected abstract Task InitializePushNotifications();



        /// <summary>
        /// Sets the title, subtitle and menu icon from the current profile, then picks the start
        /// window; a missing profile throws here.
        /// </summary>
        protected override AppWindowIdentity GetStartAppPageDefinition()
        {

            // Tries each type in order and returns the first identity whose definition is
            // assignable to it, else the first identity overall, or null when there are none.
            AppWindowIdentity TryGetIdentityOrDefault(System.Type[] viewTypes)
            {
                foreach (var viewType in viewTypes)
                {
                    var identity = WindowsProvider.GetIdentities().FirstOrDefault(x => viewType.IsAssignableFrom(x.Definition.GetType()));
                    if (identity != null)
                        return identity;
                }

                return WindowsProvider.GetIdentities().FirstOrDefault();
            }





            var profile = ProfileManager.Instance.Profile;
            Title = profile.CompanyName;
            SubTitle = profile.VendoUserDisplayName;

            string icon = TalteZa.Data.Settings.CentralSettingsManager.IsDarkMode ? profile.CompanyDarkIcon : profile.CompanyIcon;
            // A blank icon string falls back to AppIcons.Logo.
            MenuIcon = !string.IsNullOrWhiteSpace(icon)
                ? VendoAppPlatform.Current.ImageFromBase64(icon)
                : (object)AppIcons.Logo;

            // Collector mode prefers CollectorWindow, then the ViewProcedureWindow with this menu
            // GUID, then the first identity.
            if (Allaren.Logic.ProfileManager.Instance.Profile.WorkMode == TalteZaMode.Collector)
            {
                var list = WindowsProvider.GetIdentities();
                return list.FirstOrDefault(x => x.Definition is CollectorWindow) ??
                    list.FirstOrDefault(x => x.Definition is ViewProcedureWindow vWindow && vWindow.MenuGuid == "F66B8398-5E0B-4234-892B-0EE1ACC4881E") ??
                    list.FirstOrDefault();
            }
            else if(Lite.Data.Settings.SettingsManager.Current.DefaultView == TalteZaWidokDomyslny.Kafelki && AppContext.IsOnline)
            {
                return TryGetIdentityOrDefault(new[] { typeof(ApplicationShortcutsWindow), typeof(EventsWindow) });
            }
            else if(Lite.Data.Settings.SettingsManager.Current.DefaultView == TalteZaWidokDomyslny.KalendarZdarzen)
            {
                // Same order as the final fallback, so the calendar setting changes nothing versus
                // the default.
                return TryGetIdentityOrDefault(new[] { typeof(EventsWindow), typeof(ApplicationShortcutsWindow) });
            }

            return TryGetIdentityOrDefault(new[] { typeof(EventsWindow), typeof(ApplicationShortcutsWindow) });         
        }

        protected override Page CreateMenuPage()
        {
            // Assumes the base page is a MenuPage; another type throws InvalidCastException.
            var menuPage = (MenuPage)base.CreateMenuPage();
            menuPage.IsDarkMode = CentralSettingsManager.IsDarkMode;
            // Dark mode is set before Refresh so the refreshed menu uses it.
            menuPage.Refresh();
            return menuPage;
        }

        private void InitializeChat()
        {
            // Chat is set up only online, outside Warehouseman mode and with chat permission;
            // otherwise nothing is created or subscribed.
            if (UnitOfWork.Instance.IsOnline && Allaren.Logic.ProfileManager.Instance.Profile.WorkMode != TalteZaMode.Warehouseman
                && VendoPermissionManager.CanAccessChat)
            {
                // Re-reads the current profile on each run: with a user id it stops the old
                // service and creates a fresh Chat bound to that user and profile; without one it
                // clears the subscriber and stops the existing chat.
                System.Action action = () => {
                    var vendoUserID = Allaren.Logic.ProfileManager.Instance.Profile?.VendoUserID;
                    if (vendoUserID.HasValue)
                    {
                        TalteZa.Services.Chat.ClearChatsForProfiles();

                        AppContext.Chat?.StopService();
                        AppContext.Chat = new TalteZa.Services.Chat();
                        AppContext.Chat.SubscriberId = vendoUserID.Value;
                        AppContext.Chat.ProfileId = ProfileManager.Instance.Profile.Id;

                        try
                        {
                            // Returning here leaves the new chat created but not started, with
                            // SubscriberId already set, so the online-mode handler will not set it
                            // up again.
                            if (CentralSettingsManager.CheckChatOnlyOnDemand)
                                return;

                            if (CentralSettingsManager.CheckChatOnlyOnDemandForSlowConnection)
                            {
                                if (AppContext.IsApiConnectionSlowOrUnstable)
                                    return;
                            }

                            AppContext.Chat.StartService();
                        }
                        catch (System.Exception e)
                        {

                            VendoUIManager.TryShowException(this, e);
                        }
                    }
                    else if (AppContext.Chat != null)
                    {
                        // Cleared before stopping so a later online-mode change calls
                        // InitializeChat again.
                        AppContext.Chat.SubscriberId = null;
                        try
                        {
                            AppContext.Chat.StopService();
                        }
                        catch (System.Exception e)
                        {
                            VendoUIManager.TryShowException(this, e);
                        }
                    }
                };



                // Runs now for the current profile and is kept for later profile removal or
                // logout.
                action();

                _chatProfileAction = action;
                if (!_chatProfileHandlersAttached)
                {
                    _chatProfileHandlersAttached = true;
                    // Each event calls the stored action, which stops the chat when the current
                    // profile has no user id.
                    ProfileManager.Instance.ProfileRemoved += (s, e) => _chatProfileAction?.Invoke();
                    ProfileManager.Instance.ProfileLoggedOut += (s, e) => _chatProfileAction?.Invoke();
                }
            }
        }
    }
}
