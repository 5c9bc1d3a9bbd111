/*
 * Edits a Profile in one of two modes chosen by IsTokenContext. In token mode, setting Code to
 * seven or more characters starts a background lookup of the token. Once it loads, Identity is
 * shown, and typing IdentityPassword starts a delayed decrypt whose success copies the token data
 * into the model, saves it and closes the form. In manual mode the connection fields write
 * straight into the model, Validate checks them, and Save, TestApi and Login become enabled. Error
 * flags set by the background work drive the related error commands, and results reach the UI
 * through UIManager.Post.
 */
using Newtonsoft.Json;
using System;
using System.Threading;
using System.Threading.Tasks;
using ELMEVEX;
using ELMEVEX.Data;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Allaren.Data;
using Allaren.Data.Integration;
using Allaren.Data.Repositories;
using TalteZa;
using TalteZa.Resources;
using Allaren.Logic;
using Allaren.UI;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Profiles
{
    /// <summary>
    /// The navigation menu lists Save, TestApi and Login, which CanSave, CanTestApi and CanLogin
    /// report as available only in manual mode.
    /// </summary>
    [UIController]
    [UIDisplay(typeof(Names))]
    [UIView(ActiveMemberProperty = "ActiveMember")]
    [UINavigationMenu("Save", "TestApi", "Login")]
    public class ProfileVM : EntityVM<Profile>
    {
        /// <summary>
        /// Named by the UIView attribute as the active member property, and the token lookup points
        /// it at IdentityPassword once a token arrives.
        /// </summary>
        [UIBrowsable(false)]
        public string ActiveMember { get; set; }

        [UILabel(Show = false)]
        [UILayout(0, RowSizeMode = SizeMode.Relativity, RowSize = 50)]
        public string Test => "";

        #region Tokenized

        [UIGroup]
        [UILabel(Show = false)]
        public string CodeGroup => "CodeGroup";
        /// <summary>
        /// CodeGroup and ManualGroup read IsTokenContext with opposite sense, so only one of them
        /// is readable at a time.
        /// </summary>
        public bool CodeGroupCanRead => IsTokenContext;

        [UIGroup]
        [UILabel(Show = false)]
        public string ManualGroup => "ManualGroup";
        public bool ManualGroupCanRead => IsTokenContext == false;

        [UIGroup]
        [UILabel(Show = false)]
        public string CommonGroup => "CommonGroup";

        [UIBrowsable(false)]
        public VendoToken Token { get; set; }

        /// <summary>
        /// These flags back CanInvalidToken, CanInvalidPassword and CanServiceUnavailable, which
        /// decide whether the matching error commands beside the fields are active.
        /// </summary>
        private bool TokenIsInvalid { get; set; }
        private bool IdentityPasswordIsInvalid { get; set; }

        private bool ServiceIsUnavailable { get; set; }

        private string _code;
        [UIGroup(nameof(CodeGroup))]
        [UILayout(0, 0)]
        [UIRelatedCommands(nameof(InvalidToken), nameof(ServiceUnavailable), nameof(TrySendAgain))]
        public string Code
        {
            get => _code;
            set
            {
                // Both error flags clear on every set, even an unchanged one. The lookup task
                // holds m_locker for its whole run, so a set arriving mid-lookup waits for it to
                // finish. Each change that leaves seven or more characters, such as typing the
                // seventh and then an eighth, starts another lookup.
                lock(m_locker)
                {
                    TokenIsInvalid = false;
                    ServiceIsUnavailable = false;

                    if (SetValue(ref _code, value, nameof(Code)))
                    {
                        if (value.Length >= 7)
                        {
                            OnSetCode();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stays false while a lookup runs so the code field is read-only, and the lookup's finally
        /// step sets it back.
        /// </summary>
        private bool m_codeCanWrite = true;

        /// <summary>
        /// Serialises the Code setter with the lookup task, so only one lookup writes Token at a
        /// time.
        /// </summary>
        private object m_locker = new object();

        private void OnSetCode()
        {
            TokenIsInvalid = false;
            ServiceIsUnavailable = false;

            m_codeCanWrite = false;

            CallPropertyChanged("");

            // GetTokenData runs off the UI thread, and every UI-facing change is posted back. A
            // null token marks the code invalid and a WebException marks the service unavailable.
            // However the lookup ends, the finally step re-enables the code field.
            Task.Run(() =>
            {
                lock(m_locker)
                {
                    try
                    {
                        Token = VendoTokenManager.GetTokenData(Code);

                        UIManager.Post(this, () =>
                        {
                            if (Token == null)
                            {
                                TokenIsInvalid = true;

                                InvalidToken();

                                CallPropertyChanged("");

                                return;
                            }

                            // Company name and user full name go on two lines of the read-only
                            // Identity text.
                            Identity = $"{Token.CompanyName}\n{Token.UserFullName}";
                            ActiveMember = nameof(IdentityPassword);

                            CallPropertyChanged("");
                        });
                    }
                    catch (System.Net.WebException)
                    {
                        UIManager.Post(this, () =>
                        {
                            ServiceIsUnavailable = true;

                            ServiceUnavailable();

                            CallPropertyChanged("");
                        });
                    }
                    finally
                    {
                        UIManager.Post(this, () =>
                        {
                            m_codeCanWrite = true;

                            CallPropertyChanged("");
                        });
                    }
                }
            });
        }

        /// <summary>
        /// The code field hides once a token is loaded, and Identity and IdentityPassword appear in
        /// its place; ClearIdentity reverses this.
        /// </summary>
        public bool CodeCanRead => Token == null;
        public bool CodeCanWrite => m_codeCanWrite;

        [UIGroup(nameof(CodeGroup))]
        [UILayout(1, 0)]
        [UILabel(Show = false)]
        [UIStatic(HorizontalAlignment = FenraNix.UI.UIAlignment.Default)]
        [UIRelatedCommands(nameof(ClearIdentity))]
        public string Identity { get; private set; }
        public bool IdentityCanRead => Token != null;

        private string _identityPassword;
        [UIGroup(nameof(CodeGroup))]
        [UILayout(2, 0)]
        [UIRelatedCommands(nameof(InvalidPassword))]
        public string IdentityPassword
        {
            get => _identityPassword;
            set
            {
                IdentityPasswordIsInvalid = false;

                // Each changed value cancels the previous source and starts a task that waits 750
                // ms. Typing "abc" quickly cancels the first two tasks, and only the third
                // decrypts.
                if (SetValue(ref _identityPassword, value, nameof(IdentityPassword)))
                {
                    if(m_identityPasswordTokenSource != null)
                    {
                        m_identityPasswordTokenSource.Cancel();
                    }

                    m_identityPasswordTokenSource = new CancellationTokenSource();

                    var token = m_identityPasswordTokenSource.Token;

                    Task.Run(() =>
                    {
                        Task.Delay(750).Wait();

                        if(token.IsCancellationRequested)
                        {
                            return;
                        }

                        // Token is read once so that the null check, the decrypt and the later
                        // comparison all use the same object.
                        var vendoToken = Token;

                        if(vendoToken == null)
                        {
                            return;
                        }

                        // Decrypt reads the field, not the value passed to this setter, so it uses
                        // whatever was typed last.
                        var result =  vendoToken.Decrypt(_identityPassword);

                        if(token.IsCancellationRequested)
                        {
                            return;
                        }    

                        UIManager.Post(this, 1, () =>
                        {
                            // Re-checks cancellation and that Token is still the same object, so a
                            // newer keystroke or ClearIdentity discards this result. A correct
                            // password saves, and a wrong one flags the password.
                            if (!token.IsCancellationRequested && Token == vendoToken)
                            {
                                if (result)
                                {
                                    AutoSave();
                                }
                                else
                                {
                                    InvalidPassword();

                                    IdentityPasswordIsInvalid = true;

                                    CallPropertyChanged("");
                                }
                            }
                        });
                    });
                }
            }
        }

        CancellationTokenSource m_identityPasswordTokenSource;

        public bool IdentityPasswordCanRead => Token != null;
        /// <summary>
        /// Once the token is decrypted, the password can no longer be edited.
        /// </summary>
        public bool IdentityPasswordCanWrite => Token != null && Token.IsDecrypted == false;

        #endregion

        #region Manual Data

        /// <summary>
        /// Each manual field reads and writes the Model directly through SetValue, so edits land in
        /// the profile that Save and Login use.
        /// </summary>
        [UIGroup(nameof(ManualGroup))]
        [UILayout(1, 0, ColumnSpan = 2)]
        public string DisplayName 
        { 
            get { return Model.DisplayName; } 
            set { SetValue(nameof(DisplayName), () => Model.DisplayName, v => Model.DisplayName = v, value); }
        }

        [UIGroup(nameof(ManualGroup))]
        [UILayout(2, 0)]
        public string Url
        {
            get { return Model.Url; }
            set { SetValue(nameof(Url), () => Model.Url, v => Model.Url = v, value); }
        }

        [UIGroup(nameof(ManualGroup))]
        [UILayout(2, 1)]
        public int Port
        {
            get { return Model.Port; }
            set { SetValue(nameof(Port), () => Model.Port, v => Model.Port = v, value); }
        }

        [UIGroup(nameof(ManualGroup))]
        [UILayout(3, 0)]
        public string ApiUserName
        {
            get { return Model.ApiUserName; }
            set { SetValue(nameof(ApiUserName), () => Model.ApiUserName, v => Model.ApiUserName = v, value); }
        }

        [UIGroup(nameof(ManualGroup))]
        [UILayout(3, 1)]
        public string ApiUserPassword
        {
            get { return Model.ApiUserPassword; }
            set { SetValue(nameof(ApiUserPassword), () => Model.ApiUserPassword, v => Model.ApiUserPassword = v, value); }
        }

        [UIGroup(nameof(ManualGroup))]
        [UILayout(4, 0)]
        public string VendoUserName
        {
            get { return Model.VendoUserName; }
            set { SetValue(nameof(VendoUserName), () => Model.VendoUserName, v => Model.VendoUserName = v, value); }
        }

        [UIGroup(nameof(ManualGroup))]
        [UILayout(4, 1)]
        public string VendoUserPassword
        {
            get { return Model.VendoUserPassword; }
            set { SetValue(nameof(VendoUserPassword), () => Model.VendoUserPassword, v => Model.VendoUserPassword = v, value); }
        }

        #endregion

        #region Common Data

        [UIGroup(nameof(CommonGroup))]
        [UILayout(0, 0)]
        public bool IsProtected
        {
            get { return Model.IsProtected; }
            set { SetValue(nameof(IsProtected), () => Model.IsProtected, v => Model.IsProtected = v, value); }
        }
        public bool IsProtectedCanRead => ProfileFlagsCanRead;


        [UIGroup(nameof(CommonGroup))]
        [UILayout(1, 0)]
        public bool AutoSignIn
        {
            get { return Model.AutoSignIn; }
            set { SetValue(nameof(AutoSignIn), () => Model.AutoSignIn, v => Model.AutoSignIn = v, value); }
        }
        public bool AutoSignInCanRead => ProfileFlagsCanRead;

        /// <summary>
        /// In manual mode the flags are always readable, but in token mode only after a token
        /// loads. For example, token mode with Token null hides IsProtected and AutoSignIn.
        /// </summary>
        private bool ProfileFlagsCanRead => IsTokenContext && Token != null || IsTokenContext == false;

        #endregion

        #region Switching

        private bool _isTokenContext;

        /// <summary>
        /// Besides choosing the visible group, this decides whether Save, TestApi and Login are
        /// enabled and whether Validate checks the manual fields.
        /// </summary>
        [UIBrowsable(false)]
        public bool IsTokenContext
        {
            get => _isTokenContext;
            set => SetValue(nameof(IsTokenContext), ref _isTokenContext, value);
        }

        [UILayout]
        [UILabel(Show = false)]
        [UIStatic(Type = UIStaticType.LinkCommand, LinkCommandName = nameof(SwitchContextAction), HorizontalAlignment = FenraNix.UI.UIAlignment.Default)]
        public string SwitchContext
        {
            get
            {
                // The link text names the mode not currently shown, and clicking it runs
                // SwitchContextAction.
                if (IsTokenContext)
                    return Names.DataManually;
                else
                    return Names.DataByToken;
            }
        }

        [UIBrowsable(false)]
        public void SwitchContextAction()
        {
            IsTokenContext = !IsTokenContext;
        }

        #endregion

        /// <summary>
        /// A new profile starts in token mode unless told otherwise.
        /// </summary>
        public ProfileVM(bool isTokenContext = true) : this(new Profile() , isTokenContext)
        {
        }

        public ProfileVM(Profile profile, bool isTokenContext = true) : base(profile)
        {
            // Assigns the backing field directly rather than going through the IsTokenContext
            // setter.
            _isTokenContext = isTokenContext;
        }

        /// <summary>
        /// Reached only from a successful decrypt whose Token still matches, so Token is not null
        /// here. The token's values overwrite the model fields, then the profile is upserted, a
        /// confirmation is shown and the form closes.
        /// </summary>
        private void AutoSave()
        {
            Model.DisplayName = Token.CompanyName;
            Model.Url = Token.Url;
            Model.Port = Token.Port;
            Model.ApiUserName = Token.ApiUserName;
            Model.ApiUserPassword = Token.ApiUserPassword;
            Model.VendoUserName = Token.VendoUserName;
            Model.VendoUserPassword = Token.VendoUserPassword;

            CentralUnitOfWork.ProfileRepository.Upsert(Model);

            UIManager.ShowMessage(this, DataStateType.Ok, "Zapisano");

            VendoUIManager.Close(this,true);
        }

        /// <summary>
        /// Shown beside Code while TokenIsInvalid is set, and the lookup also calls it directly to
        /// display the message.
        /// </summary>
        [UIBrowsable(false)]
        [UIAction(StatusMethod = nameof(CanInvalidToken), ImageMethod = nameof(GetErrorIcon))]
        public void InvalidToken()
        {
            UIManager.ShowMessage(this, DataStateType.Ok, "Kod jest niepoprawny lub stracił ważność.");
        }

        public IUICommandStatus CanInvalidToken()
        {
            return UICommandStatus.CreateAbsoluteStatus(TokenIsInvalid);
        }

        [UIBrowsable(false)]
        [UIAction(StatusMethod = nameof(CanInvalidPassword), ImageMethod = nameof(GetErrorIcon))]
        public void InvalidPassword()
        {
            UIManager.ShowMessage(this, DataStateType.Ok, "Hasło użytkownika jest niepoprawne.");
        }

        public IUICommandStatus CanInvalidPassword()
        {
            return UICommandStatus.CreateAbsoluteStatus(IdentityPasswordIsInvalid);
        }

        /// <summary>
        /// Active while ServiceIsUnavailable is set, which only the WebException branch of the
        /// lookup does.
        /// </summary>
        [UIBrowsable(false)]
        [UIAction(StatusMethod = nameof(CanServiceUnavailable), ImageMethod = nameof(GetErrorIcon))]
        public void ServiceUnavailable()
        {
            UIManager.ShowMessage(this, DataStateType.Ok, "Nie mogę połączyć się z usługą autoryzacji");
        }

        public IUICommandStatus CanServiceUnavailable()
        {
            return UICommandStatus.CreateAbsoluteStatus(ServiceIsUnavailable);
        }


        /// <summary>
        /// Uses the same ServiceIsUnavailable status as ServiceUnavailable and re-runs the lookup
        /// with the current Code, without the seven-character check.
        /// </summary>
        [UIBrowsable(false)]
        [UIAction(StatusMethod = nameof(CanServiceUnavailable), ImageMethod = nameof(GetRefreshIcon))]
        public void TrySendAgain()
        {
            OnSetCode();
        }

        public IUICommandStatus CanTrySendAgain()
        {
            return UICommandStatus.CreateAbsoluteStatus(ServiceIsUnavailable);
        }

        /// <summary>
        /// Writing _code directly skips the setter, so no lookup starts. Nulling Token makes any
        /// pending password task drop its result and shows the code field again.
        /// </summary>
        [UIBrowsable(false)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Delete))]
        public void ClearIdentity()
        {
            Token = null;
            _code = null;
            CallPropertyChanged("");
        }

        public IUICommandStatus CanClearIdentity()
        {
            return UICommandStatus.CreateAbsoluteStatus(Token != null);
        }

        public object GetErrorIcon()
        {
            return AppIcons.Error.Color(AppColors.Red);
        }

        public object GetRefreshIcon()
        {
            return AppIcons.Refresh;
        }

        /// <summary>
        /// Enabled only in manual mode. Both login outcomes return to the startup page, and an
        /// error is then shown through a posted call.
        /// </summary>
        [UIIcon(typeof(AppIcons), nameof(AppIcons.SignIn))]
        [UIAction(Behavior = UIActionBehavior.ValidateAndClose)] // the form's checks (Validate) first
        public void Login(ProfileVM vm)
        {
            ProfileManager.Instance.ShowLoginWindow(vm.Model, OnLoginOk, OnLoginError);
        }

        public IUICommandStatus CanLogin()
        {
            return UICommandStatus.CreateAbsoluteStatus(IsTokenContext == false);
        }

        private void OnLoginOk()
        {
            VendoAppPlatform.Current.NavigateToStartupPage();
        }

        private void OnLoginError(Exception error)
        {
            VendoAppPlatform.Current.NavigateToStartupPage();

            UIManager.Post(null, () => UIManager.ShowException(this, error));
        }

        [UIIcon(typeof(AppIcons), nameof(AppIcons.Save))]
        [UIAction(Behavior = UIActionBehavior.ValidateAndClose)] // the form's checks (Validate) first
        public void Save(ProfileVM vm)
        {
            // Writes vm.Model rather than this instance's Model, and is enabled only in manual
            // mode.
            CentralUnitOfWork.ProfileRepository.Upsert(vm.Model);

            UIManager.ShowMessage(this, DataStateType.Ok, "Zapisano");
        }

        public IUICommandStatus CanSave()
        {
            return UICommandStatus.CreateAbsoluteStatus(IsTokenContext == false);
        }

        [UIIcon(typeof(AppIcons), nameof(AppIcons.TestApi))]
        public void TestApi(ProfileVM vm)
        {
            // Opens the API connection test for the given model without saving it.
            ProfileManager.ShowTestApiConnectionWindow(vm.Model);
        }

        public IUICommandStatus CanTestApi()
        {
            return UICommandStatus.CreateAbsoluteStatus(IsTokenContext == false);
        }

        public override void Validate(IModelStateBuilder stateBuilder)
        {
            base.Validate(stateBuilder);

            // Token mode skips every field rule, leaving only the base checks.
            if (IsTokenContext)
                return;

            // Name is required and limited to 32 characters, so a 33-character name fails, and a
            // Port of 0 counts as missing.
            if (string.IsNullOrWhiteSpace(DisplayName))
                stateBuilder.AddError(nameof(DisplayName), "Pole Nazwa jest wymagane");
            else if (DisplayName.Length > 32)
                stateBuilder.AddError(nameof(DisplayName), "Pole Nazwa: maksymalna liczba znaków 32");

            if (string.IsNullOrWhiteSpace(Url))
                stateBuilder.AddError(nameof(Url), "Pole Url jest wymagane");

            if (Port == 0)
                stateBuilder.AddError(nameof(Port), "Pole Port jest wymagane");

            if (string.IsNullOrWhiteSpace(ApiUserName))
                stateBuilder.AddError(nameof(ApiUserName), "Pole Login API wymagane");

            if (string.IsNullOrWhiteSpace(ApiUserPassword))
                stateBuilder.AddError(nameof(ApiUserPassword), "Pole Hasło API jest wymagane");

            // Login and password are demanded only for unprotected profiles.
            if (Model.IsProtected == false)
            {
                if (string.IsNullOrWhiteSpace(VendoUserName))
                    stateBuilder.AddError(nameof(VendoUserName), "Pole Login wymagane");

                if (string.IsNullOrWhiteSpace(VendoUserPassword))
                    stateBuilder.AddError(nameof(VendoUserPassword), "Pole Hasło jest wymagane");
            }
        }

        public override string ToString()
        {
            // An Id of zero or below marks an unsaved profile, which gets the new-profile title,
            // and any other Id gets the edit title.
            if(Model.Id <= 0)
            {
                return "Nowy Profil";
            }

            return "Edycja Profilu";
        }
    }
}
