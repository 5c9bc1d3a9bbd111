/*
 * Keeps one shared current profile and a matching API client, and runs the steps that bind them:
 * login with optional connection checks, server settings fetch, local state setup, logout and
 * reset. Login stores the profile and builds Api from its credentials. Initialize then depends on
 * that Api to fetch settings and fills the profile's server-side fields before local settings and
 * caches are reloaded. Logout and ResetProfile clear both shared properties and notify subscribers
 * with the profile that was active. A set of static helpers tests the API step by step, and the
 * wrapped exception tells which layer failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Components;
using Allaren.API;
using Allaren.API.DTO.Core;
using Allaren.API.DTO.Dbms;
using Allaren.API.DTO.Program.TalteZa;
using Allaren.Data;
using Allaren.Data.Settings;
using Allaren.Device.Helpers;
using Allaren.Modules.Profiles.Data.Entities;
using Allaren.Modules.UserActivities.Logic;
using Allaren.Modules.UserFields.Logic;
using Allaren.UI;
using Allaren.Utils;

namespace Allaren.Modules.Profiles.Logic
{
    public sealed class ProfileManager
    {
        #region Static

        /// <summary>
        /// Single shared instance; Profile and Api below are process-wide state read through it.
        /// </summary>
        public static ProfileManager Instance { get; } = new ProfileManager();

        #endregion

        #region Properties

        /// <summary>
        /// Set by LoginLocal or Login and cleared to null by Logout and ResetProfile; other members
        /// assume it is non-null between those calls.
        /// </summary>
        public Profile Profile { get; private set; }
        public AllarenApiManager Api { get; private set; }

        #endregion

        #region Events

        /// <summary>
        /// Raised by ResetProfile after state is cleared; handlers receive the profile that was
        /// current before the reset.
        /// </summary>
        public event AsyncEventHandler<ProfileEventArgs> ProfileRemoved;
        public event AsyncEventHandler<ProfileEventArgs> ProfileLoggedOut;

        #endregion

        #region Methods

        /// <summary>
        /// Sets the shared state without any connection test or persistence, and builds Api from
        /// the URL alone rather than the full credential set Login uses.
        /// </summary>
        public async Task LoginLocal(Profile profile)
        {
            this.Profile = profile;
            this.Api = new AllarenApiManager(profile.Url);
        }
        /// <summary>
        /// Binds the profile, optionally measures the API connection with repeated echoes, and
        /// always persists the profile, with IsLogin true only if every step succeeded.
        /// </summary>
        public async Task Login(Profile profile, bool checkApiConnection, CancellationToken? token = null, FenraNix.UI.Threading.IterateProgressDelegate ipd = null)
        {
            AllarenGuard.ArgumentNotNull(profile, nameof(profile));

            Profile = profile;
            Api = new AllarenApiManager(profile.Url, profile.Port, profile.ApiKey, profile.ApiUserName, profile.ApiUserPassword,
                profile.AllarenUserName, profile.AllarenUserPassword);
            // A new offline-capable profile (Id 0) is stored before the checks, so it exists in
            // the repository even if the login fails.
            if (Profile.IsOfflineSupported && Profile.Id == 0)
                await CentralUnitOfWork.ProfileRepository.Upsert(Profile).ConfigureAwait(false);

            try
            {

                // Stays false while checks run; on a failure or cancellation the finally block
                // persists it as false.
                Profile.IsLogin = false;
                if (checkApiConnection)
                {
                    // Cancellation is checked before each network step and surfaced as
                    // TaskCanceledException rather than returning quietly.
                    if (token?.IsCancellationRequested == true)
                        throw new TaskCanceledException();
                    await NetworkStatisticsHelper.Echo(profile, token);
                    var echoResults = new List<EchoReply>();
                    // Three timed echoes; the progress callback reports step i of total, giving 0,
                    // 1, 2 of 3.
                    var total = 3;
                    for (int i = 0; i < total; i++)
                    {
                        if (token?.IsCancellationRequested == true)
                            throw new TaskCanceledException();
                        ipd?.Invoke(NetTranslationsHelper._TX("Sprawdzanie połączenia z API"), total, i);
                        echoResults.Add(await NetworkStatisticsHelper.Echo(profile, token));
                    }

                    // Failing only when every echo failed also keeps the Average below from
                    // running on an empty sequence, which would throw.
                    if (echoResults.All(x => x.Exception != null))
                        throw new Exception(NetTranslationsHelper._TX("Nie można połączyć się z Allaren API."),
                            echoResults.FirstOrDefault(x => x.Exception != null)?.Exception);

                    var maxTimeouts = echoResults.Count(x => x.Exception != null);
                    var averageTime = echoResults.Where(x => x.Exception == null).Average(x => x.RoundtripTime);

                    // Any failed echo enters this branch: with 3 echoes and 1 failure, 3 / 1 = 3,
                    // which is above 0.3. The slow-time check is then skipped.
                    if (maxTimeouts > 0 && (float)echoResults.Count / maxTimeouts > 0.3)
                    {
                        // The global flag is set and the warning is posted through UIManager.Post;
                        // login still continues and succeeds.
                        AllarenAppContext.IsApiConnectionSlowOrUnstable = true;
                        UIManager.Post(this, () => AllarenUIManager.ShowMessage(this, DataStateType.Warning, NetTranslationsHelper._TX("Połączenie z Allaren API może być niestabilne")));
                    }
                    else if (CentralSettingsManager.SlowConnectionDefinition > 0 && averageTime > CentralSettingsManager.SlowConnectionDefinition)
                    {
                        AllarenAppContext.IsApiConnectionSlowOrUnstable = true;
                        UIManager.Post(this, () =>
                        {
                            AllarenUIManager.ShowMessage(this, DataStateType.Warning, NetTranslationsHelper._TX("Czas połączenia z Allaren API wynosi {0}. Praca w trybie online może nie być możliwa").SafeTranslationFormat(ToFriendlyRoundtripTimeString(averageTime)));
                        });
                    }

                    if (token?.IsCancellationRequested == true)
                        throw new TaskCanceledException();
                }



                Profile.IsLogin = true;

            }
            finally
            {
                // Runs on success, failure and cancellation, so the stored IsLogin always matches
                // the outcome.
                await CentralUnitOfWork.ProfileRepository.Upsert(Profile).ConfigureAwait(false);
            }

        }
        /// <summary>
        /// Formats a duration for the slow-connection warning: below 1000 the value is shown
        /// truncated to whole units. Otherwise it is cast to int and then integer-divided, so 2500
        /// becomes 2 and 1999.9 becomes 1.
        /// </summary>
        public string ToFriendlyRoundtripTimeString(double miliseconds)
        {
            if (miliseconds < 1000)
                return NetTranslationsHelper._TX("{0} milisekund").SafeTranslationFormat((long)miliseconds);

            return NetTranslationsHelper._TX("więcej niż {0} sekund(y)").SafeTranslationFormat((int)miliseconds / 1000);
        }
        /// <summary>
        /// Picks one of four paths from the IsOnline and IsSynchronized pair, then prepares the
        /// local database, settings, activities and lookup caches for the profile. It needs Api set
        /// by a prior login whenever the server is contacted.
        /// </summary>
        public async Task Initialize(Profile profile, Exception connectionException, CancellationToken? cancellationToken)
        {
            SettingsModel settingsModel = null;

            // Already synchronized and offline: no server call is made, settingsModel stays null
            // and that null is what Reload receives.
            if (!profile.IsOnline && profile.IsSynchronized)
            {
                ProcessProfileStatesWhenNoConnectionAvailable(profile);
            }
            else if (!profile.IsOnline && !profile.IsSynchronized)
            {
                // An unsynchronized profile has no local settings to fall back on, so a connection
                // error is rethrown here.
                if (connectionException != null)
                    throw connectionException;

                // GetSettings runs first because it overwrites IsOfflineSupported and
                // IsOnlineSupported, which the state processing then reads.
                settingsModel = await GetSettings(profile, cancellationToken).ConfigureAwait(false);
                ProcessProfileStatesWhenNoConnectionAvailable(profile);
            }
            else if (profile.IsOnline && profile.IsSynchronized)
            {
                if (connectionException != null)
                {
                    // An offline-capable profile degrades instead of failing: the error is shown
                    // through the UI and the profile is switched to offline with null settings.
                    if (profile.IsOfflineSupported)
                    {
                        AllarenUIManager.Post(this, () =>
                        {
                            AllarenUIManager.ShowException(this, connectionException);
                        });

                        profile.IsOnline = false;
                    }
                    else
                    {
                        throw connectionException;
                    }
                }
                else
                {
                    settingsModel = await GetSettings(profile, cancellationToken).ConfigureAwait(false);
                    ProcessProfileStatesWhenNoConnectionAvailable(profile);
                }
            }
            else if (profile.IsOnline && !profile.IsSynchronized)
            {
                if (connectionException != null)
                    throw connectionException;

                settingsModel = await GetSettings(profile, cancellationToken).ConfigureAwait(false);
                ProcessProfileStatesWhenNoConnectionAvailable(profile);
            }

            // The local database is set up on every platform type except WebServer, keyed by the
            // profile's Id and example flag.
            if (AllarenAppPlatform.Current.PlatformType != AllarenAppPlatformTypes.WebServer)
                DbManager.InitializeDatabase((int)profile.Id, profile.IsExample);

            // Reloaded after the database step; settingsModel may be null on the offline paths
            // above.
            await AllarenSettingsManager.Reload(settingsModel);

            var userActivitiesManager = UserActivitiesManager.Instance;
            if (userActivitiesManager != null)
                await userActivitiesManager?.Clear();

            // Cached lookups from any earlier profile are dropped so they are not reused for this
            // one.
            UserFieldsLookupManager.Clear();
        }
        /// <summary>
        /// Persists the profile as logged out, clears the shared state and then raises
        /// ProfileLoggedOut with the captured profile. Unlike ResetProfile, it writes to the
        /// repository.
        /// </summary>
        public async Task Logout()
        {
            var profile = Profile;
            Profile.IsLogin = false;
            await CentralUnitOfWork.ProfileRepository.Upsert(Profile).ConfigureAwait(false);
            Profile = null;
            Api = null;

            var e = ProfileLoggedOut;
            if (e != null)
                await e.Invoke(this, new ProfileEventArgs(profile)).ConfigureAwait(false);
        }
        /// <summary>
        /// Clears the shared state without persisting anything, then raises ProfileRemoved with the
        /// profile that was current.
        /// </summary>
        public async Task ResetProfile()
        {
            var profile = Profile;
            Profile = null;
            Api = null;

            var e = ProfileRemoved;
            if (e != null)
                await e.Invoke(this, new ProfileEventArgs(profile)).ConfigureAwait(false);
        }
        /// <summary>
        /// Rewrites every stored profile so that at most one has IsMain set. The matching Id gets
        /// isMain and all others get false, so isMain false clears the flag everywhere.
        /// </summary>
        public async Task SetIsMain(Profile profile, bool isMain)
        {
            var oldValue = profile.IsMain;

            try
            {
                var profiles = CentralUnitOfWork.ProfileRepository.List();
                foreach (var p in profiles)
                {
                    // Non-short-circuit & on two bools; it is true only for the profile with the
                    // same Id when isMain is true.
                    p.IsMain = (p.Id == profile.Id) & isMain;
                    await CentralUnitOfWork.ProfileRepository.Upsert(p);
                }

                profile.IsMain = isMain;
            }
            catch (Exception ex)
            {
                // On failure the error is shown and only the passed object's flag is restored;
                // profiles already upserted in the loop keep their new values.
                AllarenUIManager.ShowException(this, ex);
                profile.IsMain = oldValue;
            }
        }

        /// <summary>
        /// Derives IsOnline from the supported modes. Online-only becomes online and offline-only
        /// becomes offline. With both modes, a profile that is not logged in becomes online and a
        /// logged-in one keeps its current value.
        /// </summary>
        private void ProcessProfileStatesWhenNoConnectionAvailable(Profile profile)
        {
            if(profile.IsOnlineSupported)
            {
                if (!profile.IsLogin || !profile.IsOfflineSupported)
                    profile.IsOnline = true;
            }
            if(profile.IsOfflineSupported && !profile.IsOnlineSupported)
            {
                profile.IsOnline = false;
            }
        }

        /// <summary>
        /// Requests settings from the API, copies user, company, mode-support and database-hash
        /// data onto the profile, and returns the mapped settings. Groups and dictionaries stay
        /// null unless the run mode is Chat.
        /// </summary>
        private async Task<SettingsModel> GetSettings(Profile profile, CancellationToken? cancellationToken)
        {
            TalteZaUstawieniaZwracaneGrupy[] groups = null;
            string[] dicts = null;

            if (AllarenAppContext.RunMode == ApplicationRunMode.Chat)
            {
                groups = new[] { TalteZaUstawieniaZwracaneGrupy.Ogolne, TalteZaUstawieniaZwracaneGrupy.Slowniki, TalteZaUstawieniaZwracaneGrupy.Pluginy };
                dicts = new[] { "Pracownicy", "PracownicyGrupy", "Dzialy" };
            }

            var r = await Api.AllarenUserContext.ProgramTalteZa.Ustawienia(new TalteZaUstawieniaZapytanieDTO()
            {
                Wersja = "2017.1",
                TrybOnline = profile.IsOnline,
                ZwracaneGrupy = groups,
                ZwracaneSlowniki = dicts
            }, cancellationToken: cancellationToken).ConfigureAwait(false);
            // A response without Slowniki is treated as an outdated API version and stops
            // initialization.
            if (r.Slowniki == null)
                throw new Exception(NetTranslationsHelper._TX("Wersja API Allaren wymaga aktualizacji."));

            var p = r.Pracownik;
            profile.AllarenUserID = p.ID;
            profile.AllarenDepartmentId = p.DzialID;
            profile.AllarenUserDisplayName = p.ImieNazwisko;

            var f = r.Firma;
            profile.AllarenCompanyId = f.ID;
            profile.CompanyName = f.Nazwa;
            // Style-specific icons from the response take priority, and the company icon is the
            // fallback for both light and dark variants.
            profile.CompanyIcon = !string.IsNullOrEmpty(r.IkonaStylJasny) ? r.IkonaStylJasny : f.Ikona;
            profile.CompanyDarkIcon = !string.IsNullOrEmpty(r.IkonaStylCiemny) ? r.IkonaStylCiemny : f.Ikona;

            profile.IsOfflineSupported = r.TrybOffline;
            profile.IsOnlineSupported = r.TrybOnline;
            profile.WorkMode = TalteZaMode.Warehouseman;

            // The first successful fetch records the database hash. Later fetches must return the
            // same hash, so a profile cannot silently switch to another database.
            if (string.IsNullOrEmpty(profile.AllarenDatabaseHash))
                profile.AllarenDatabaseHash = r.AllarenDatabaseHash;
            else if (profile.AllarenDatabaseHash != r.AllarenDatabaseHash)
                throw new Exception("Nieprawidłowy hash bazy danych");

            return AllarenMapper.ReadSettings(r);
        }

        internal static async Task TestApiConnection(Profile profile, FenraNix.UI.Threading.IterateProgressDelegate ipd = null, CancellationToken? cancellationToken = null)
        {
            await TestApiConnection(new AllarenApiManager(profile.Url, profile.Port, profile.ApiKey, profile.ApiUserName, profile.ApiUserPassword, profile.AllarenUserName, profile.AllarenUserPassword), ipd, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// First tries a quick token refresh. If that throws anything, cancellation included, it
        /// retests public, secure and user contexts in order with progress 0, 1, 2 of 3, so the
        /// first layer that fails determines the exception.
        /// </summary>
        private static async Task TestApiConnection(AllarenApiManager apiManager, FenraNix.UI.Threading.IterateProgressDelegate ipd = null, CancellationToken? cancellationToken = default)
        {
            try
            {
                ipd?.Invoke("", 0, 0);
                await TestApiAllarenUserContext(apiManager, true, cancellationToken).ConfigureAwait(false);
                return;
            }
            catch
            {
                ipd?.Invoke("", 3, 0);
                await TestApiPublicContext(apiManager, cancellationToken).ConfigureAwait(false);
                ipd?.Invoke("", 3, 1);
                await TestApiSecureContext(apiManager, cancellationToken).ConfigureAwait(false);
                ipd?.Invoke("", 3, 2);
                await TestApiAllarenUserContext(apiManager, false, cancellationToken).ConfigureAwait(false);
            }
        }

        public static async Task TestApiPublicContext(Profile profile)
        {
            await TestApiPublicContext(GetApiManager(profile), null);
        }
        /// <summary>
        /// Echoes through the public context. Cancellation passes through unchanged, and any other
        /// error is wrapped in a message listing likely address, server, certificate or mixed
        /// http/https causes.
        /// </summary>
        public static async Task TestApiPublicContext(AllarenApiManager apiManager, CancellationToken? cancellationToken)
        {
            AllarenGuard.ArgumentNotNull(apiManager, nameof(apiManager));

            CheckNetworkAvailable();

            try
            {
                // The timeout context is scoped by using, so it covers only the echo call inside
                // it.
                using (new AllarenApiTimeoutContext(10000))
                    await apiManager.PublicContext.Test.Echo("Test", cancellationToken: cancellationToken).ConfigureAwait(false);
            }
            catch (TaskCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.GetType());
                throw new Exception(NetTranslationsHelper._TX("Nie można połączyć z serwerem API.\nKomunikat błędu: {0}.\n\nPrawdopodobne przyczyny to: \n- Nieprawidłowy adres serwera.\n- Serwer jest wyłączony.\n- Certyfikat serwera jest niepoprawny lub stracił ważność.\n- Aplikacja używa szyfrowanego protokołu https, natomiast API używa nieszyfrowanego połączenia http. Taka sytuacja jest niedozwolona ze względu na zasady bezpieczeństwa przeglądarki internetowej.").SafeTranslationFormat(ex.Message));
            }
        }
        /// <summary>
        /// Echoes through the secure context and maps any failure other than cancellation to
        /// InvalidApiLoginOrPassword.
        /// </summary>
        private static async Task TestApiSecureContext(AllarenApiManager apiManager, CancellationToken? cancellationToken = default)
        {
            AllarenGuard.ArgumentNotNull(apiManager, nameof(apiManager));
            CheckNetworkAvailable();

            try
            {
                using (new AllarenApiTimeoutContext(10000))
                    await apiManager.SecureContext.Test.Echo("Test", cancellationToken: cancellationToken).ConfigureAwait(false);
            }
            catch (TaskCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new AllarenApiException(AllarenApiExceptionStatus.InvalidApiLoginOrPassword, NetTranslationsHelper._TX("Nieprawidłowy login lub hasło api: {0}").SafeTranslationFormat(ex.Message));
            }
        }
        /// <summary>
        /// With tokenOnly it refreshes the user token under a 2000 timeout context, and otherwise
        /// it echoes under 10000. Any failure other than cancellation becomes
        /// InvalidUserLoginOrPassword.
        /// </summary>
        private static async Task TestApiAllarenUserContext(AllarenApiManager apiManager, bool tokenOnly = false, CancellationToken? cancellationToken = default)
        {
            AllarenGuard.ArgumentNotNull(apiManager, nameof(apiManager));
            CheckNetworkAvailable();

            try
            {
                if (tokenOnly)
                {
                    using (new AllarenApiTimeoutContext(2000))
                        await apiManager.AllarenUserContext.RefreshToken(cancellationToken).ConfigureAwait(false);
                }
                else
                {
                    using (new AllarenApiTimeoutContext(10000))
                    await apiManager.AllarenUserContext.Test.Echo("Test", cancellationToken: cancellationToken).ConfigureAwait(false);
                }
            }
            catch (TaskCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new AllarenApiException(AllarenApiExceptionStatus.InvalidUserLoginOrPassword, NetTranslationsHelper._TX("Nieprawidłowy login lub hasło użytkownika: {0}").SafeTranslationFormat(ex.Message));
            }
        }
        private static void CheckNetworkAvailable()
        {
        }

        /// <summary>
        /// Builds a new client from the profile's full credential set each call; it does not touch
        /// the shared Api property.
        /// </summary>
        public static AllarenApiManager GetApiManager(Profile profile)
        {
            return new AllarenApiManager(profile.Url, profile.Port, profile.ApiKey, profile.ApiUserName, profile.ApiUserPassword, profile.AllarenUserName, profile.AllarenUserPassword);
        }

        #endregion
    }
}
