using System.Linq;
using Allaren.API.DTO.Pracownicy.Uprawnienia;
using Allaren.Core;
using Allaren.Data.Entities;
using Allaren.Data.Settings;
using Allaren.Modules.Profiles.Data.Entities;
using Allaren.Modules.Profiles.Logic;
using Allaren.Utils;

namespace Allaren.Data
{
    /// <summary>
    /// Core permissions accessor.
    /// </summary>
    public static class AllarenPermissionManager
    {
        /// <summary>
        /// Returns true if contractor module can be accessed.
        /// </summary>
        public static bool CanAccessClientsModule => HasPermission(UprawnienieTyp.KlienciOdczyt);

        /// <summary>
        /// Returns true if article module can be accessed.
        /// </summary>
        public static bool CanAccessArticlesModule => HasPermission(UprawnienieTyp.TowaryOdczyt);

        /// <summary>
        /// Returns true if events module can be accessed.
        /// </summary>
        public static bool CanAccessEventsModule
        {
            get
            {
                if (!HasPermission(UprawnienieTyp.CRMOdczyt))
                    return false;

                foreach (var setting in AllarenSettingsManager.Current.SupportedEventsSettings)
                    if (HasPermission(UprawnienieTyp.ZdarzeniaOdczyt, setting.EventKind))
                        return true;

                return false;
            }
        }

        /// <summary>
        /// Returns true if documents module can be accessed.
        /// </summary>
        public static bool CanAccessDocumentsModule => AllarenDictionaries.GetDocumentKinds(PredefinedFilters.Documents.ListSelect).Any();

        /// <summary>
        /// Returns true if orders module can be accessed.
        /// </summary>
        public static bool CanAccessOrdersModule
        {
            get
            {
                var settings = AllarenSettingsManager.Current.SupportedOrdersSettings;
                if (settings == null)
                    return false;

                foreach (var setting in settings)
                    if (HasPermission(UprawnienieTyp.ZleceniaLista, (int)setting.EType))
                        return true;

                return false;
            }
        }

        /// <summary>
        /// Returns true if emails module can be accessed.
        /// </summary>
        public static bool CanAccessEmailsModule => AllarenDictionaries.GetEventKinds().Any(x => x.Id == 13) && AllarenSettingsManager.Current.SupportedEmailTypes?.Length > 0;

        /// <summary>
        /// Returns true if at least one kind of events can be edited.
        /// </summary>
        public static bool CanEditEvents
        {
            get
            {
                foreach (var setting in AllarenSettingsManager.Current.SupportedEventsSettings)
                    if (HasPermission(UprawnienieTyp.ZdarzeniaEdycja, setting.EventKind))
                        return true;

                return false;
            }
        }

        /// <summary>
        /// Returns true if there is at least one document to edit.
        /// </summary>
        public static bool CanEditDocuments => AllarenDictionaries.GetDocumentKinds(PredefinedFilters.Documents.ListAdd).Any();



        /// <summary>
        /// Returns true if contractor module could have been accessed.
        /// </summary>
        public static bool CouldAccessClientsModule => HasPermissionPrevious(UprawnienieTyp.KlienciOdczyt);

        /// <summary>
        /// Returns true if article module could have been accessed.
        /// </summary>
        public static bool CouldAccessArticlesModule => HasPermissionPrevious(UprawnienieTyp.TowaryOdczyt);

        /// <summary>
        /// Returns true if events module could have been accessed.
        /// </summary>
        public static bool CouldAccessEventsModule
        {
            get
            {
                if (!HasPermissionPrevious(UprawnienieTyp.CRMOdczyt))
                    return false;

                foreach (var setting in AllarenSettingsManager.Previous.SupportedEventsSettings)
                    if (HasPermissionPrevious(UprawnienieTyp.ZdarzeniaOdczyt, setting.EventKind))
                        return true;

                return false;
            }
        }

        /// <summary>
        /// Returns true if documents module could have been accessed.
        /// </summary>
        public static bool CouldAccessDocumentsModule
        {
            get
            {
                var settings = AllarenSettingsManager.Previous.SupportedDocumentsSettings;
                if (settings == null)
                    return false;

                foreach (var setting in settings)
                    if (HasPermissionPrevious(UprawnienieTyp.DokumentyOdczyt, (int)setting.Kind))
                        return true;

                return false;
            }
        }


        /// <summary>
        /// Returns true if chat module can be accessed.
        /// </summary>
        public static bool CanAccessChat => AllarenSettingsManager.Current.EnableChat && HasPermission(UprawnienieTyp.ChatDostep) && AllarenAppPlatform.Current.PlatformType.In(AllarenAppPlatformTypes.Web, AllarenAppPlatformTypes.WinForms);
        /// <summary>
        /// Returns true if cash register module can be accessed.
        /// </summary>
        public static bool CanAccessCashRegister => HasPermission(UprawnienieTyp.KasaOperatora) && (HasPermission(UprawnienieTyp.KasaWplaty) || HasPermission(UprawnienieTyp.KasaWyplaty));
        /// <summary>
        /// Returns true if other user's clients can be accessed.
        /// </summary>
        public static bool CanAccessOtherClientsDocuments => HasPermission(UprawnienieTyp.KlienciDostepDoNieswoichKlientowDokumenty) || HasPermission(UprawnienieTyp.KlienciDostepDoNieswoichKlientowNieograniczonyDostep);
        /// <summary>
        /// Returns true if at least one group of events can be displayed.
        /// </summary>
        public static bool CanAccessEventsPages
        {
            get
            {
                var profileInstance = ProfileManager.Instance.Profile;
                return profileInstance.IsExample ||
                    (profileInstance.WorkMode != TalteZaMode.Warehouseman && CanAccessEventsModule && AllarenSettingsManager.Current.EnableEvents);
            }
        }


        #region HasPermission

        /// <summary>
        /// Returns true if account has specified permission.
        /// </summary>
        /// <param name="permission">The permission.</param>
        public static bool HasPermission(UprawnienieTyp permission) => AllarenSettingsManager.Current.PermissionsWithoutKinds.TryGetValueDefault(permission, false);
        /// <summary>
        /// Returns true if account has specified permission.
        /// </summary>
        /// <param name="permission">The permission.</param>
        public static bool HasPermission(UprawnienieTyp permission, int kind) => AllarenSettingsManager.Current.PermissionsWithKinds.TryGetValueDefault(permission, kind, false);
        /// <summary>
        /// Returns true if account has all specified permissions.
        /// </summary>
        /// <param name="permissions">The permissions.</param>
        public static bool HasPermissions(params UprawnienieTyp[] permissions) => permissions.All(HasPermission);


        /// <summary>
        /// Returns true if account previously has specified permission.
        /// </summary>
        /// <param name="permission">The permission.</param>
        public static bool HasPermissionPrevious(UprawnienieTyp permission) => AllarenSettingsManager.Previous.PermissionsWithoutKinds.TryGetValueDefault(permission, false);
        /// <summary>
        /// Returns true if account previously has specified permission.
        /// </summary>
        /// <param name="permission">The permission.</param>
        public static bool HasPermissionPrevious(UprawnienieTyp permission, int kind) => AllarenSettingsManager.Previous.PermissionsWithKinds.TryGetValueDefault(permission, kind, false);
        /// <summary>
        /// Returns true if account previously has all specified permissions.
        /// </summary>
        /// <param name="permissions">The permissions.</param>
        public static bool HasPermissionsPrevious(params UprawnienieTyp[] permissions) => permissions.All(HasPermissionPrevious);

        #endregion
    }
}
