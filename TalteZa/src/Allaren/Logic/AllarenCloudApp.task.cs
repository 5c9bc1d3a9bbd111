/*
 * Defines three things: a stored login profile whose boolean states and work mode are packed into
 * one Flag integer, a SQL column map of the same table, and a singleton manager that logs a
 * profile in. Login checks that the API answers using echo calls, warns when the link looks slow
 * or unstable, and pulls settings from the API into the profile. When the profile allows offline
 * work and already knows its user, a failed login still leaves it logged in offline. Each login
 * outcome is written back through the central profile repository, and events announce when a
 * profile is initialized, removed or logged out. Static helpers test the API's public, secure and
 * user levels in turn.
 */
using System;

using Allaren.Logic;
using Allaren.Data.Repositories;
using Allaren.UI;

using ELMEVEX;
using ELMEVEX.Data;
using ELMEVEX.Sql;
using ELMEVEX.UI;
using ELMEVEX.UI.XamForms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using Xamarin.Forms.Internals;
using System.Collections.Generic;
using System.Threading;
using TalteZa.Data.Integration;
using TalteZa.Device.Helpers;
using TalteZa.Data.Settings;
using Allaren.API.DTO.Program.TalteZa;
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX.Utils;
using TalteZa.Resources;
using Allaren.Data;
using TalteZa.Data;
using ELMEVEX.Data.DB;
using System.Data;
using Allaren.API.DTO.Program.Project;
using System.Collections.Concurrent;

namespace Allaren.Logic
{
    /// <summary>
    /// Klasa reprezentuje profil logowania, łączący się z wybranym środowiskiem Allaren
    /// </summary>
    /// <remarks>
    /// Klasa ta jest encją central.db i nie powinna być używana w innych bazach danych
    /// </remarks>
    [Table("tb_profile", Schema = "main")]
    public class Profile : ICloneable
    {
        /// <summary>
        /// Each flag property reads and rewrites Flag through the static Get/Set pair below, so
        /// Flag is the only stored state and the column that persists them all.
        /// </summary>
        public bool IsLogin
        {
            get => GetIsLogin(Flag);
            set => Flag = SetIsLogin(Flag, value);
        }

        public bool IsOnline
        {
            get => GetIsOnline(Flag);
            set => Flag = SetIsOnline(Flag, value);
        }

        /// <summary>
        /// Stored inverted in bit 2, so a fresh profile with Flag 0 counts as offline-supported;
        /// setting false turns bit 2 on.
        /// </summary>
        public bool IsOfflineSupported
        {
            get => GetIsOfflineSupported(Flag);
            set => Flag = SetIsOfflineSupported(Flag, value);
        }

        /// <summary>
        /// Inverted like IsOfflineSupported but in bit 5, so Flag 0 also means online-supported.
        /// </summary>
        public bool IsOnlineSupported
        {
            get => GetIsOnlineSupported(Flag);
            set => Flag = SetIsOnlineSupported(Flag, value);
        }

        /// <summary>
        /// Kept in a multi-bit range of Flag read through FlagGetBitsRange(3, 2), between the
        /// single-bit flags at 2 and 5; a value outside that range won't round-trip.
        /// </summary>
        public TalteZaMode WorkMode
        {
            get => GetWorkMode(Flag);
            set => Flag = SetWorkMode(Flag, value);
        }

        public bool IsExample
        {
            get => GetIsExample(Flag);
            set => Flag = SetIsExample(Flag, value);
        }

        public bool IsMain
        {
            get => GetIsMain(Flag);
            set => Flag = SetIsMain(Flag, value);
        }

        public bool IsProtected
        {
            get => GetIsProtected(Flag);
            set => Flag = SetIsProtected(Flag, value);
        }

        public bool AutoSignIn
        {
            get => GetAutoSignIn(Flag);
            set => Flag = SetAutoSignIn(Flag, value);
        }

        /// <summary>
        /// Example profiles count as synchronized even without a synchronization time.
        /// </summary>
        public bool IsSynchronized => IsExample || SynchronizeDateTime.HasValue;
        /// <summary>
        /// Example: a non-example profile with IsOnline false and IsLogin true gives false, so
        /// Login skips the echo checks and settings download and only marks it logged in.
        /// </summary>
        public bool NeedLogin => !IsExample && (IsOnline || !IsLogin);

        [Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long Id { get; set; }
        [Column("flag")]
        public int Flag { get; set; }
        [Column("url")]
        public string Url { get; set; }
        [Column("port")]
        public int Port { get; set; }
        [Column("api_user_name")]
        public string ApiUserName { get; set; }
        [Column("api_user_password")]
        public string ApiUserPassword { get; set; }
        [Column("allaren_user_name")]
        public string AllarenUserName { get; set; }
        [Column("allaren_user_password")]
        public string AllarenUserPassword { get; set; }
        [Column("allaren_user_id")]
        public int? AllarenUserID { get; set; }
        /// <summary>
        /// Carries no Column attribute, unlike its neighbours; GetSettings fills it from the API.
        /// </summary>
        public int? AllarenDepartmentId { get; set; }
        [Column("allaren_user_display_name")]
        public string AllarenUserDisplayName { get; set; }
        //***********WERSJA I HASH BAZY DANYCH****************//
        [Column("allaren_database_version")]
        public string AllarenDatabaseVersion { get; set; }
        [Column("allaren_database_hash")]
        public string AllarenDatabaseHash { get; set; }
        //****************************************************//
        [Column("synchronize_datetime")]
        public DateTime? SynchronizeDateTime { get; set; }
        [Column("display_name")]
        public string DisplayName { get; set; }
        [Column("company_name")]
        public string CompanyName { get; set; }
        [Column("company_icon")]
        public string CompanyIcon { get; set; }
        [Column("company_dark_icon")]
        public string CompanyDarkIcon { get; set; }
        [Column("default_printer_id")]
        public int? DefaultPrinterId { get; set; }
        /// <summary>
        /// Carries no Column attribute, unlike its neighbours.
        /// </summary>
        public int? AllarenCompanyId { get; set; }

        // the same values under the product's other names (not columns)
        public int? VendoUserID { get => AllarenUserID; set => AllarenUserID = value; }
        public int? VendoDepartmentId { get => AllarenDepartmentId; set => AllarenDepartmentId = value; }
        public string VendoUserName { get => AllarenUserName; set => AllarenUserName = value; }
        public string VendoUserPassword { get => AllarenUserPassword; set => AllarenUserPassword = value; }
        public string VendoUserDisplayName { get => AllarenUserDisplayName; set => AllarenUserDisplayName = value; }
        public string VendoDatabaseHash { get => AllarenDatabaseHash; set => AllarenDatabaseHash = value; }
        /// <summary>
        /// Three aliases here all read and write the same AllarenDatabaseHash value that
        /// GetSettings compares with the server.
        /// </summary>
        public string VendoUserDatabaseHash { get => AllarenDatabaseHash; set => AllarenDatabaseHash = value; }
        public string AllarenUserDatabaseHash { get => AllarenDatabaseHash; set => AllarenDatabaseHash = value; }

        /// <summary>
        /// A default name lets ToString return something readable for a profile not yet filled in.
        /// </summary>
        public Profile() 
        {
            DisplayName = "Allaren";
        }

        /// <summary>
        /// Bit map shared with ProfileTable: 0 login, 1 online, 2 offline not supported, the
        /// work-mode range, 5 online not supported, 6 example, 7 main, 8 protected, 9 auto sign-in.
        /// Changing a number here also needs the matching SqlExpression.IsBitOn index changed in
        /// ProfileTable.
        /// </summary>
        public static bool GetIsLogin(int flag) => flag.FlagGetBit(0);
        public static int SetIsLogin(int flag, bool value) => flag.FlagSetBit(0, value);
        public static bool GetIsOnline(int flag) => flag.FlagGetBit(1);
        public static int SetIsOnline(int flag, bool value) => flag.FlagSetBit(1, value);
        /// <summary>
        /// Negation means bit 2 records lack of offline support, so the zero default means
        /// supported.
        /// </summary>
        public static bool GetIsOfflineSupported(int flag) => !flag.FlagGetBit(2);
        public static int SetIsOfflineSupported(int flag, bool value) => flag.FlagSetBit(2, !value);
        public static TalteZaMode GetWorkMode(int flag) => (TalteZaMode)flag.FlagGetBitsRange(3, 2);
        public static int SetWorkMode(int flag, TalteZaMode value) => flag.FlagSetBitsRange(3, 2, (int)value);
        /// <summary>
        /// Negation means bit 5 records lack of online support.
        /// </summary>
        public static bool GetIsOnlineSupported(int flag) => !flag.FlagGetBit(5);
        public static int SetIsOnlineSupported(int flag, bool value) => flag.FlagSetBit(5, !value);
        public static bool GetIsExample(int flag) => flag.FlagGetBit(6);
        public static int SetIsExample(int flag, bool value) => flag.FlagSetBit(6, value);
        public static bool GetIsMain(int flag) => flag.FlagGetBit(7);
        public static int SetIsMain(int flag, bool value) => flag.FlagSetBit(7, value);
        public static bool GetIsProtected(int flag) => flag.FlagGetBit(8);
        public static int SetIsProtected(int flag, bool value) => flag.FlagSetBit(8, value);
        public static bool GetAutoSignIn(int flag) => flag.FlagGetBit(9);
        public static int SetAutoSignIn(int flag, bool value) => flag.FlagSetBit(9, value);

        /// <summary>
        /// Shallow copy; Flag is an int and the other members are value types or strings, so flag
        /// changes on the clone leave the original unchanged.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Falls back to an empty string when DisplayName has been set to null.
        /// </summary>
        public override string ToString()
        {
            return DisplayName ?? string.Empty;
        }
    }

    /// <summary>
    /// Query-side view of tb_profile; its column names must match the Column attributes on Profile.
    /// </summary>
    public class ProfileTable : SqlTable
    {
        public const string DefaultPrinterIdColumn = "default_printer_id";

        /// <summary>
        /// These conditions use the same bit indices as Profile's getters; only four of the flags
        /// have a SQL form.
        /// </summary>
        public SqlCondition IsLogin => SqlExpression.IsBitOn(Flag, 0);
        public SqlCondition IsOnline => SqlExpression.IsBitOn(Flag, 1);
        public SqlCondition IsExample => SqlExpression.IsBitOn(Flag, 6);
        public SqlCondition IsAutoSignIn => SqlExpression.IsBitOn(Flag, 9);

        public SqlColumn Id => Column("id");
        public SqlColumn Flag => Column("flag");
        public SqlColumn Url => Column("url");
        public SqlColumn Port => Column("port");
        public SqlColumn ApiUserName => Column("api_user_name");
        public SqlColumn ApiUserPassword => Column("api_user_password");
        public SqlColumn AllarenUserName => Column("allaren_user_name");
        public SqlColumn AllarenUserPassword => Column("allaren_user_password");
        public SqlColumn AllarenUserID => Column("allaren_user_id");
        public SqlColumn AllarenUserDisplayName => Column("allaren_user_display_name");
        public SqlColumn AllarenDatabaseVersion => Column("allaren_database_version");
        public SqlColumn AllarenDatabaseHash => Column("allaren_database_hash");
        public SqlColumn SynchronizeDateTime => Column("synchronize_datetime");
        public SqlColumn DisplayName => Column("display_name");
        public SqlColumn CompanyName => Column("company_name");
        public SqlColumn CompanyIcon => Column("company_icon");
        public SqlColumn CompanyDarkIcon => Column("company_dark_icon");
        /// <summary>
        /// Uses the public constant so other code can refer to the column name without an instance.
        /// </summary>
        public SqlColumn DefaultPrinterId => Column(DefaultPrinterIdColumn);
        /// <summary>
        /// Both alias properties return the same column objects as their Allaren counterparts.
        /// </summary>
        public SqlColumn VendoUserID => AllarenUserID;
        public SqlColumn VendoDatabaseHash => AllarenDatabaseHash;

        /// <summary>
        /// The table name matches the Table attribute on Profile, and the alias is passed through
        /// for use in queries.
        /// </summary>
        public ProfileTable(string alias) : base("tb_profile", alias)
        {
        }
    }

    /// <summary>
    /// Klasa udostępnia logikę menadżującą profilami
    /// </summary>
    public sealed class ProfileManager
    {
        private static readonly object m_lock = new object(); // obiekt blokujący wątki
        private static ProfileManager _instance = null; // właściwa instancja klasy

        /// <summary>
        /// Lazy singleton with double-checked locking: the outer check avoids taking the lock once
        /// the instance exists.
        /// </summary>
        public static ProfileManager Instance
        {
            get
            {
                if (_instance == null) 
                {
                    lock (m_lock) 
                    {
                        // The inner check stops a second thread that waited on the lock from
                        // creating another instance.
                        if (_instance == null) 
                        {
                            _instance = new ProfileManager();
                        }
                    }
                }
                return _instance;
            }
        }
        /// <summary>
        /// Raised from Login with the profile as sender, before any connection check, so
        /// subscribers see the profile even when login then fails.
        /// </summary>
        public event EventHandler<(int profileId, bool isExample)> ProfileInitialized;
        /// <summary>
        /// Raised with the removed profile as sender, while Profile is still set.
        /// </summary>
        public event EventHandler<int> ProfileRemoved;
        /// <summary>
        /// Unlike the other two events, the sender is the manager itself, and Profile is already
        /// null when it fires.
        /// </summary>
        public event EventHandler<int> ProfileLoggedOut;
        public Profile Profile { get; private set; } // Aktualnie wybrany profil
        public AllarenApiManager Api { get; private set; } // Sposób komunikacji z Allaren API
        /// <summary>
        /// Precondition: profile is non-null. On success IsLogin is true; on failure the exception
        /// is rethrown after the flags are adjusted. In every case, including an early return on
        /// cancellation, the finally block upserts the profile.
        /// </summary>
        public void Login(Profile profile, CancellationToken? token = null, IterateProgressDelegate ipd = null)
        {
            Guard.ArgumentNotNull(profile, nameof(profile));

            this.Profile = profile;
            // Api must be set before GetSettings runs, because GetSettings calls through this.Api
            // rather than the profile.
            this.Api = new AllarenApiManager(profile.Url, profile.Port, profile.ApiUserName, profile.ApiUserPassword, profile.AllarenUserName, profile.AllarenUserPassword);

            // w trybie zalogowania wykonywany jest upsert profilu aby zapisać parametry połączenia (w szczególności hasło)
            if (this.Profile.IsOfflineSupported && this.Profile.Id == 0)
                CentralUnitOfWork.ProfileRepository.Upsert(this.Profile);

            // The id is cast to int, and is still 0 for a new profile when the upsert above was
            // skipped.
            ProfileInitialized?.Invoke(Profile, ((int)Profile.Id, Profile.IsExample));

            // Cleared first so a warning state from an earlier login doesn't carry over.
            Lite.AppContext.IsApiConnectionSlowOrUnstable = false;

            try
            {
                if (this.Profile.NeedLogin)
                {
                    // Returning here skips setting IsLogin, but the finally block still persists
                    // the profile as it is.
                    if (token?.IsCancellationRequested == true) return;

                    // This first echo is not added to the list; only its exception is used, as the
                    // inner exception when all later echoes fail.
                    EchoReply echo = NetworkStatisticsHelper.Echo(profile, token);

                    List<EchoReply> echos = new List<EchoReply>();

                    int numberOfEcho = 3;
                    // The body runs with i at 1, 2 and 3, so progress is reported as steps 0, 1
                    // and 2 of 3.
                    for (int i = 0; i++ < numberOfEcho;)
                    {
                        if (token?.IsCancellationRequested == true) return;
                        ipd?.Invoke("Sprawdzanie połączenia z API", 3, i-1);
                        echos.Add(NetworkStatisticsHelper.Echo(profile, token));
                    }

                    // When every probe fails, the catch below decides between offline login and
                    // logged out.
                    if (echos.All(x => x.Exception != null))
                        throw new Exception("Nie można połączyć się z Allaren API.", echo.Exception);

                    int errorCount = echos.Count(x => x.Exception != null);
                    // Where never returns null, so the fallback to 0 is not reached. Because the
                    // all-failed case has already thrown, at least one success exists and Average
                    // has values to work on.
                    double averageTime = echos.Where(x => x.Exception == null)?.Average(x => x.RoundtripTime) ?? 0;

                    // With three probes, a single failure gives 1/3 ≈ 0.33, which is above 0.3, so
                    // any failure marks the link unstable.
                    if (errorCount > 0 && (float)errorCount / (float)echos.Count > 0.3)
                    {
                        Lite.AppContext.IsApiConnectionSlowOrUnstable = true;
                        UIManager.Post(this, () => AllarenUIManager.ShowMessage(this, DataStateType.Warning, "Połączenie z Allaren API może być niestabilne"));
                    }
                    else if (CentralSettingsManager.SlowConnectionDefinition > 0 && averageTime > CentralSettingsManager.SlowConnectionDefinition)
                    {
                        // Reached only with no failed probe; a SlowConnectionDefinition of 0 or
                        // less turns this check off. Example: a limit of 500 and an average of 720
                        // gives the warning "720 milisekund".
                        Lite.AppContext.IsApiConnectionSlowOrUnstable = true;
                        UIManager.Post(this, () => AllarenUIManager.ShowMessage(this, DataStateType.Warning, $"Czas połączenia z Allaren API wynosi {ToFriendlyRoundtripTimeString(averageTime)}. Praca w trybie online może nie być możliwa"));
                    }

                    if (token?.IsCancellationRequested == true) return;

                    // GetSettings also rewrites profile fields, including capability flags and the
                    // database hash, and throws on a hash mismatch.
                    SettingsManager.Current = GetSettings(this.Profile, token);
                }

                // Also reached when NeedLogin is false, for example for an example profile.
                this.Profile.IsLogin = true;
            }
            catch (Exception)
            {
                // Offline fallback needs both offline support and a user id from an earlier
                // settings download; the profile is then logged in but offline.
                if (this.Profile.IsOfflineSupported && this.Profile.AllarenUserID != null)
                {
                    this.Profile.IsOnline = false;
                    this.Profile.IsLogin = true;
                }
                else this.Profile.IsLogin = false;

                // Rethrown in both branches so the caller (for example the progress window) still
                // sees the failure, after which the finally block saves the adjusted flags.
                throw;
            }
            finally
            {
                // utrwalana jest informacja o zalogowaniu
                CentralUnitOfWork.ProfileRepository.Upsert(this.Profile);
            }
        }

        /// <summary>
        /// Example: 850.7 gives "850 milisekund"; 2500 gives "więcej niż 2 sekund(y)", because the
        /// cast applies before the integer division by 1000.
        /// </summary>
        public string ToFriendlyRoundtripTimeString(double miliseconds)
        {
            return miliseconds < 1000 ? $"{(long)miliseconds} milisekund" : $"więcej niż {(int)miliseconds / 1000} sekund(y)";
        }

        /// <summary>
        /// Runs Login as the single step of a progress window; onSuccess and onFail are handed to
        /// that window, not called here.
        /// </summary>
        public void ShowLoginWindow(Profile profile, Action onSuccess = null, Action<Exception> onFail = null)
        {
            Guard.ArgumentNotNull(profile, nameof(profile));

            // aktualizacja danych profilu
            ExecutionPlan plan = new ExecutionPlan();

            // The step's progress delegate and token are passed on so Login can report echo
            // progress and stop when cancelled.
            plan.Steps.Add(Lite.Resources.Names.Logging, (dpd, token) => Login(profile, token, dpd));

            AllarenUIManager.ShowProgressWindow(null, plan, onSuccess, onFail);
        }

        /// <summary>
        /// Precondition: a profile is selected; with Profile null the first line throws.
        /// </summary>
        public void Logout()
        {
            // z perspektywy mobile nie ma logout, profil pozostaje, zmienia się flaga na niezalogowany
            this.Profile.IsLogin = false;
            // Persisted before the reference is dropped, so the stored row keeps the profile with
            // its login flag cleared.
            CentralUnitOfWork.ProfileRepository.Upsert(this.Profile);

            // The id is captured because Profile is cleared before the event is raised.
            long profileId = this.Profile.Id;

            this.Profile = null;
            this.Api = null;

            ProfileLoggedOut?.Invoke(this, (int)profileId);
        }

        /// <summary>
        /// Removes the row, then raises ProfileRemoved while Profile is still readable, and only
        /// then clears the selection.
        /// </summary>
        public void DeleteProfile()
        {
            // z perspektywy mobile oznacza usunięcie profilu z listy
            CentralUnitOfWork.ProfileRepository.Delete(this.Profile);
            // Subscribers can still read the deleted profile from the sender.
            ProfileRemoved?.Invoke(Profile, (int)Profile.Id);
            this.Profile = null;
            this.Api = null;
        }

        /// <summary>
        /// Raises the same ProfileRemoved event as DeleteProfile and clears the selection, but
        /// leaves the database row in place.
        /// </summary>
        public void ResetProfile()
        {
            ProfileRemoved?.Invoke(Profile, (int)Profile.Id);
            this.Profile = null;
            this.Api = null;
        }

        /// <summary>
        /// Keeps at most one main profile. Example: profiles 1, 2 and 3 with SetIsMain(p2, true)
        /// give 1 false, 2 true and 3 false; passing false clears the flag on all of them.
        /// </summary>
        public void SetIsMain(Profile profile, bool isMain)
        {
            bool oldValue = profile.IsMain;
            using (IDbLink link = CentralDbManager.CreateLink())
            using (IDbLinkTransaction transaction = link.Begin())
            {
                try
                {
                    var profiles = CentralUnitOfWork.ProfileRepository.List();
                    foreach (var p in profiles)
                    {
                        // Each listed profile is compared by id, because the argument may be a
                        // different instance from the listed ones.
                        p.IsMain = (p.Id == profile.Id ? isMain : false);
                        CentralUnitOfWork.ProfileRepository.Upsert(p);
                    }
                    // Sets the caller's own instance, since only the listed copies were changed in
                    // the loop.
                    profile.IsMain = isMain;
                    // Commit happens only after every profile has been upserted.
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    AllarenUIManager.ShowException(this, ex);
                    // On failure the error is shown rather than thrown, and the caller's in-memory
                    // flag is restored.
                    profile.IsMain = oldValue;
                }
            }
        }

        /// <summary>
        /// Pobranie "ustawienia" Allaren pobierane z API
        /// </summary>
        private SettingsModel GetSettings(Profile profile, CancellationToken? cancellationToken)
        {
            // odczyt ustawienia
            TalteZaUstawieniaDTO dto = Api.AllarenUserContext.ProgramTalteZa.Ustawienia(
                new TalteZaUstawieniaZapytanieDTO
                {
                    Wersja = typeof(AllarenApiCaller).Assembly.GetName().Version.ToString(2),
                    TrybOnline = profile.IsOnline
                }, null, cancellationToken
                );

            // uzupełnienie profilu
            var user = dto.Pracownik;
            // Copies the user identity into the profile; the id set here is what later lets Login
            // fall back to offline mode.
            profile.AllarenUserID = user.ID;
            profile.AllarenDepartmentId = user.DzialID;
            profile.AllarenUserDisplayName = user.ImieNazwisko;

            var comapny = dto.Firma;
            profile.CompanyName = comapny.Nazwa;
            // The light and dark icons each fall back to the company icon when the API sends an
            // empty value.
            profile.CompanyIcon = string.IsNullOrEmpty(dto.IkonaStylJasny) ? comapny.Ikona : dto.IkonaStylJasny;
            profile.CompanyDarkIcon = string.IsNullOrEmpty(dto.IkonaStylCiemny) ? comapny.Ikona : dto.IkonaStylCiemny;
            // These setters write into Flag, so the server's capabilities and work mode replace
            // the local ones and are stored by Login's finally upsert.
            profile.IsOfflineSupported = dto.TrybOffline;
            profile.IsOnlineSupported = dto.TrybOnline;
            profile.WorkMode = dto.TrybPracy;

            //***********WERSJA I HASH BAZY DANYCH****************//
            if (string.IsNullOrEmpty(profile.AllarenDatabaseHash))
            {
                // The first successful settings download binds the profile to the server's
                // database hash.
                profile.AllarenDatabaseHash = dto.AllarenDatabaseHash;
            }
            else
            {
                // Afterwards a different hash aborts the login, so a profile can't switch to
                // another database.
                if (profile.AllarenDatabaseHash != dto.AllarenDatabaseHash)
                    throw new Exception("Nieprawidłowy hash bazy danych");
            }
            //**************************************************//
            return AllarenMapper.ReadSettings(dto);
        }

        #region Test połączenia LoginRequest
        /// <summary>
        /// Tests the connection data in the profile without touching the manager's current Profile
        /// or Api.
        /// </summary>
        public static void ShowTestApiConnectionWindow(Profile profile)
        {
            Guard.ArgumentNotNull(profile, nameof(profile));

            AllarenApiManager apiManager = GetApiManager(profile);

            ExecutionPlan plan = new ExecutionPlan("Test połączenia API");

            // Three separate steps in order public, secure and user, so the progress window shows
            // which level failed.
            plan.Steps.Add("Poziom publiczny", () => TestApiPublicContext(apiManager, null));
            plan.Steps.Add("Poziom bezpieczny", () => TestApiSecureContext(apiManager));
            plan.Steps.Add("Poziom użytkownika", () => TestApiAllarenUserContext(apiManager));

            // The callback argument is ignored; the result is read from plan.Exception.
            AllarenUIManager.ShowProgressWindow(null, plan, x =>
            {
                // The error is posted through UIManager.Post, while the success message is shown
                // directly.
                if (plan.Exception != null) UIManager.Post(null, () => AllarenUIManager.ShowException(null, plan.Exception));
                else AllarenUIManager.ShowMessage(null, DataStateType.Information, "Dane do połączenia API są poprawne");
            }
            );
        }

        /// <summary>
        /// Runs the same three levels in order; the first failure stops the rest.
        /// </summary>
        private static void TestApiConnection(AllarenApiManager apiManager)
        {
            TestApiPublicContext(apiManager, null);
            TestApiSecureContext(apiManager);
            TestApiAllarenUserContext(apiManager);
        }

        /// <summary>
        /// Test API na poziomie Public - niezależnie od poświadczeń
        /// </summary>
        public static void TestApiPublicContext(Profile profile) => TestApiPublicContext(GetApiManager(profile), null);

        /// <summary>
        /// Test API na poziomie Public - niezależnie od poświadczeń
        /// </summary>
        public static void TestApiPublicContext(AllarenApiManager apiManager, CancellationToken? cancellationToken)
        {
            // Only this level accepts a cancellation token; the secure and user tests don't take
            // one.
            Guard.ArgumentNotNull(apiManager, nameof(apiManager));

            CheckNetworkAvailable();

            try
            {
                // testowane połączenie poprzez echo, mieści RoundTripTime
                using (AllarenApiCaller apiCaller = new AllarenApiCaller(() => apiManager.PublicContext.Test.Echo("Test", null, cancellationToken), 10000))
                {
                    // Any failure, including one raised by the caller itself, is rewrapped below.
                    apiCaller.Execute();
                }
            }
            catch (Exception ex)
            {
                // The new message names the likely cause at this level; only the original message
                // text is carried over.
                throw new Exception("Nieprawidłowy adres serwera lub serwer jest wyłączony: " + ex.Message);
            }
        }

        private static void TestApiSecureContext(AllarenApiManager apiManager)
        {
            Guard.ArgumentNotNull(apiManager, nameof(apiManager));

            CheckNetworkAvailable();

            try
            {
                // testowane połączenie poprzez echo, mieści RoundTripTime
                using (AllarenApiCaller apiCaller = new AllarenApiCaller(() => apiManager.SecureContext.Test.Echo("Test", null), 10000))
                {
                    apiCaller.Execute();
                }
            }
            catch (Exception ex)
            {
                // A failure at the secure level is reported as a wrong API login or password.
                throw new Exception("Nieprawidłowy login lub hasło api: " + ex.Message);
            }
        }

        private static void TestApiAllarenUserContext(AllarenApiManager apiManager)
        {
            Guard.ArgumentNotNull(apiManager, nameof(apiManager));

            CheckNetworkAvailable();

            try
            {
                // testowane połączenie poprzez echo, mieści RoundTripTime
                using (AllarenApiCaller apiCaller = new AllarenApiCaller(() => apiManager.AllarenUserContext.Test.Echo("Test", null), 10000))
                {
                    apiCaller.Execute();
                }
            }
            catch (Exception ex)
            {
                // A failure at the user level is reported as a wrong user login or password.
                throw new Exception("Nieprawidłowy login lub hasło użytkownika: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds a new manager on each call, from the same profile fields that Login uses.
        /// </summary>
        public static AllarenApiManager GetApiManager(Profile profile)
        {
            return new AllarenApiManager(profile.Url, profile.Port, profile.ApiUserName, profile.ApiUserPassword, profile.AllarenUserName, profile.AllarenUserPassword);
        }
        #endregion

        private static void CheckNetworkAvailable()
        {
        }
    }
}
