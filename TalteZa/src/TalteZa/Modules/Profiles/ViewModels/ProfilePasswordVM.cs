/*
 * Login form for one profile. The user name starts from the profile's stored VendoUserName and the
 * password starts empty, and ActiveMember names the password field for the view. Login copies both
 * fields onto the profile and hands it to ProfileManager's login window; on success it navigates
 * to the startup page, and on error it posts an exception display. Validate flags either field
 * when it is null, empty or whitespace.
 */
using Allaren.Data;
using TalteZa.Resources;
using TalteZa.UI.Controllers;
using Allaren.Logic;
using Allaren.UI;
using Allaren.UI.ViewModels;
using ELMEVEX.Data;
using ELMEVEX.Utils;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;


namespace TalteZa.Modules.Profiles.ViewModels
{
    [UIDisplay(typeof(Names))]
    [UIController]
    [UINavigationMenu("Login")]
    [UIView(ActiveMemberProperty = nameof(ActiveMember))]
    public class ProfilePasswordVM : VendoBaseVM
    {
        private readonly Profile m_profile;
        private string _vendoUserName;
        private string _vendoUserPassword;

        public ProfilePasswordVM(Profile profile)
        {
            // A null profile is rejected up front, because the constructor reads from it and Login
            // writes to it.
            Guard.ArgumentNotNull(profile, nameof(profile));
            m_profile = profile;
            _vendoUserName = m_profile.VendoUserName;
        }

        [UILayout(4, 0)]
        public string VendoUserName
        {
            get => _vendoUserName;
            set => SetValue(ref _vendoUserName, value);
        }

        [UILayout(4, 1)]
        public string VendoUserPassword
        {
            get => _vendoUserPassword;
            set => SetValue(ref _vendoUserPassword, value);
        }

        private bool IdentityPasswordIsInvalid { get; set; }

        [UIBrowsable(false)]
        public string ActiveMember { get; set; } = nameof(VendoUserPassword);

        [UIIcon(typeof(AppIcons), nameof(AppIcons.SignIn))]
        [UIAction(Behavior = UIActionBehavior.Omittable)]
        public void Login(ProfilePasswordVM vm)
        {
            m_profile.VendoUserName = _vendoUserName;
            // The credentials go onto the Profile object itself, so ShowLoginWindow receives them
            // through the profile and not as separate arguments.
            m_profile.VendoUserPassword = _vendoUserPassword;

            ProfileManager.Instance.ShowLoginWindow(m_profile,
                () =>
                {
                    VendoAppPlatform.Current.NavigateToStartupPage();
                },
                e =>
                {
                    // The exception display is wrapped in UIManager.Post instead of being called
                    // inline from the callback.
                    UIManager.Post(null, () => UIManager.ShowException(this, e));
                });
        }

        public override void Validate(IModelStateBuilder stateBuilder)
        {
            base.Validate(stateBuilder);
            if (string.IsNullOrWhiteSpace(VendoUserName))
                stateBuilder.AddError(nameof(VendoUserName), "Pole Login wymagane");
            if (string.IsNullOrWhiteSpace(VendoUserPassword))
                stateBuilder.AddError(nameof(VendoUserPassword), $"Pole Hasło jest wymagane");
        }

        public override string ToString()
        {
            return "Logowanie";
        }
    }
}
