/*
 * Presents the current profile's login settings as a form. The constructor copies URL, port, API
 * credentials and user credentials from ProfileManager.Instance.Profile into this object, and the
 * settable properties report changes through SetValue. Nothing here writes edited values back to
 * the profile. UILayout places the fields on a grid of rows and columns, with each user name
 * beside its password. FullName is both the list column text and the ToString result.
 */
using Allaren.UI.ViewModels;
using ELMEVEX;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Allaren.Logic;
using Allaren.Data;
using TalteZa.Modules.Profiles.ViewModels;

namespace Allaren.Modules.Profiles
{
    [UIController(typeof(SettingsController))]
    public class ProfileLoginSettingsVM : VendoBaseVM
    {
        [UILayout(0, 0)]
        public string Url
        {
            get => _url;
            set => SetValue(nameof(Url), ref _url, value);
        }
        string _url;

        [UILayout(0, 1)]
        public int Port
        {
            get => _port;
            set => SetValue(nameof(Port), ref _port, value);
        }
        int _port;

        /// <summary>
        /// Getter-only and set just once in the constructor, so the form shows the API user name
        /// but this object cannot change it.
        /// </summary>
        [UILayout(1, 0)]
        public string ApiUserName { get; }
        [UILayout(1, 1)]
        public string ApiUserPassword
        {
            get => _apiUserPassword;
            set => SetValue(nameof(ApiUserPassword), ref _apiUserPassword, value);
        }
        string _apiUserPassword;

        [UILayout(2, 0)]
        public string VendoUserName { get; }
        [UILayout(2, 1)]
        public string VendoUserPassword
        {
            get => _vendoUserPassword;
            set => SetValue(nameof(VendoUserPassword), ref _vendoUserPassword, value);
        }
        string _vendoUserPassword;

        [UIListColumn]
        public string FullName => "Dane logowania";

        public ProfileLoginSettingsVM()
        {
            // Values are read once, at construction, so later changes to the profile do not appear
            // in an existing instance.
            var profile = ProfileManager.Instance.Profile;
            // The constructor assigns backing fields directly, which bypasses SetValue while the
            // initial values are loaded.
            _url = profile.Url;
            _port = profile.Port;
            ApiUserName = profile.ApiUserName;
            _apiUserPassword = profile.ApiUserPassword;
            VendoUserName = profile.VendoUserName;
            _vendoUserPassword = profile.VendoUserPassword;
        }

        public override string ToString()
        {
            return FullName;
        }
    }
}
