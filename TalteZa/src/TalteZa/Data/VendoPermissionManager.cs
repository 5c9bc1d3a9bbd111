/*
 * Derives access flags from the permission maps in SettingsManager.Current, or in Previous for the
 * Could* members. Permissions without a kind are looked up in PermissionsWithoutKinds, and
 * kind-scoped ones in PermissionsWithKinds by permission and kind; a missing entry counts as
 * false. Most module flags combine a base permission with the rule that at least one supported
 * kind is permitted. Every property re-reads the settings on each call; nothing is cached here.
 */
using System.Linq;
using ELMEVEX.UI;
using Vendo.API.DTO.Pracownicy.Uprawnienia;
using TalteZa.Data.Settings;
using TalteZa.Entities;

namespace TalteZa.Data
{
    public static class VendoPermissionManager
    {
        public static bool CanAccessClientsModule => HasPermission(UprawnienieTyp.KATALOG_KH);
        public static bool CanAccessOtherClientsDocuments => HasPermission(UprawnienieTyp.KlienciDostepDoNieswoichKlientowDokumenty) || HasPermission(UprawnienieTyp.KlienciDostepDoNieswoichKlientowNieograniczonyDostep);
        public static bool CanAccessArticlesModule => HasPermission(UprawnienieTyp.KATALOG_TOWARÓW);
        /// <summary>
        /// Requires general event access plus permission to view details for at least one supported
        /// event kind.
        /// </summary>
        public static bool CanAccessEventsModule => HasPermission(UprawnienieTyp.DOSTĘP_DO_ZDARZEŃ) && SettingsManager.Current.SupportedEvents.Any(x => HasPermission(UprawnienieTyp.SZCZEGÓŁY_ZDARZEŃ, x));
        /// <summary>
        /// A null SupportedDocuments list gives false through the ?? operator, and so does an empty
        /// list; orders follow the same rule.
        /// </summary>
        public static bool CanAccessDocumentsModule => SettingsManager.Current.SupportedDocuments?.Any(x => HasPermission(UprawnienieTyp.PODGLĄD_DOKUMENTÓW, (int)x)) ?? false;
        public static bool CanAccessOrdersModule => SettingsManager.Current.SupportedOrders?.Any(x => HasPermission(UprawnienieTyp.DOSTĘP_DO_ZAMÓWIEŃ, (int)x)) ?? false;
        /// <summary>
        /// Checks no permission: it needs the email event kind in the dictionary and a non-empty
        /// SupportedEmailTypes. A null array makes the comparison null, and true == null gives
        /// false.
        /// </summary>
        public static bool CanAccessEmailsModule => 
            DbDictionaries.GetEventKinds().Any(x => x.Id == (int)ZadarzenieRodzaj.Email) && true == (SettingsManager.Current.SupportedEmailTypes?.Length > 0);
        public static bool CanAccessEventsPages => CanAccessEventsModule;
        public static bool CanEditEvents => SettingsManager.Current.SupportedEvents.Any(x => HasPermission(UprawnienieTyp.EDYCJA_ZDARZEŃ, x));
        public static bool CanEditDocuments => SettingsManager.Current.SupportedDocuments?.Any(x => HasPermission(UprawnienieTyp.EDYCJA_DOKUMENTÓW, (int)x)) ?? false;

        #region previous
        public static bool CouldAccessClientsModule => HasPermissionPrevious(UprawnienieTyp.KATALOG_KH);
        public static bool CouldAccessArticlesModule => HasPermissionPrevious(UprawnienieTyp.KATALOG_TOWARÓW);
        /// <summary>
        /// Uses the same rules as CanAccessEventsModule, but evaluated against Previous, the
        /// settings replaced by the last assignment to Current.
        /// </summary>
        public static bool CouldAccessEventsModule => HasPermissionPrevious(UprawnienieTyp.DOSTĘP_DO_ZDARZEŃ) && SettingsManager.Previous.SupportedEvents.Any(x => HasPermissionPrevious(UprawnienieTyp.SZCZEGÓŁY_ZDARZEŃ, x));
        public static bool CouldAccessDocumentsModule => SettingsManager.Previous.SupportedDocuments?.Any(x => HasPermissionPrevious(UprawnienieTyp.PODGLĄD_DOKUMENTÓW, (int)x)) ?? false;
        #endregion

        #region chat
        public static bool CanAccessChat => SettingsManager.Current.EnableChat && HasPermission(UprawnienieTyp.CZAT_ok);
        #endregion

        #region cash register
        /// <summary>
        /// Requires cash register access plus either the operation permission or the quick deposit
        /// permission.
        /// </summary>
        public static bool CanAccessCashRegister => HasPermission(UprawnienieTyp.KASA_DOSTĘP) 
                                                    && true == (HasPermission(UprawnienieTyp.KASA_OPERACJA) || HasPermission(UprawnienieTyp.KASA_WPŁATA_SZYBKA));
        #endregion

        #region raw helpers
        /// <summary>
        /// TryGetValueDefault returns false when the map has no entry for the permission.
        /// </summary>
        public static bool HasPermission(UprawnienieTyp permission) => CollectionHelper.TryGetValueDefault(SettingsManager.Current.PermissionsWithoutKinds, permission, false);
        public static bool HasPermission(UprawnienieTyp permission, int kind) => SettingsManager.Current.PermissionsWithKinds.TryGetValueDefault(permission, kind, false);
        /// <summary>
        /// The enum is converted to its numeric value, so a member with underlying value 3 checks
        /// kind 3.
        /// </summary>
        public static bool HasPermission(UprawnienieTyp permission, System.Enum kind) => HasPermission(permission, System.Convert.ToInt32(kind));
        /// <summary>
        /// All over an empty array returns true, so calling with no arguments grants access.
        /// </summary>
        public static bool HasPermissions(params UprawnienieTyp[] permissions) => permissions.All(HasPermission);
        public static bool HasPermissionPrevious(UprawnienieTyp permission) => CollectionHelper.TryGetValueDefault(SettingsManager.Previous.PermissionsWithoutKinds, permission, false);
        public static bool HasPermissionPrevious(UprawnienieTyp permission, int kind) => SettingsManager.Previous.PermissionsWithKinds.TryGetValueDefault(permission, kind, false);
        public static bool HasPermissionsPrevious(params UprawnienieTyp[] permissions) => permissions.All(HasPermissionPrevious); 
        #endregion
    }
}
