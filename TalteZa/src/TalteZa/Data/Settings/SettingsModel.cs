using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ELMEVEX;
using ELMEVEX.Collections;
using Allaren.Data.Repositories;
using TalteZa.Data.Repositories;
using TalteZa.Entities;
using Allaren.API.DTO;
using Allaren.API.DTO.Pracownicy.Uprawnienia;
using Allaren.API.DTO.Program.TalteZa;

namespace TalteZa.Data.Settings
{
    /// <summary>
    /// Klasa modelu ustawień aplikacji TalteZa.
    /// </summary>
    public class SettingsModel
    {
        /// <summary>
        /// Wersja bazy danych Allaren wyliczona na podstawie podczas pobierania listy dostepnych firm.
        /// </summary>
        public string AllarenDatabaseHash { get; set; }

        /// <summary>
        /// Wersja bazy danych wykorzystywanej przez aplikację kliencką (TalteZa) wyliczona podczas pobierania uprawnień, wykorzystywana przez monitor danych.
        /// </summary>
        public int ClientDbHash { get; set; }

        /// <summary>
        /// ID domyślnego oddziału
        /// </summary>
        public int BranchId { get; set; }

        /// <summary>
        /// ID domyślnego magazynu
        /// </summary>
        public int WarehouseId { get; set; }

        /// <summary>
        /// ID domyślnego przedstawiciela handlowego
        /// </summary>
        public int? AgentId { get; set; }

        /// <summary>
        /// Nazwa domyślnej serii dokumentu
        /// </summary>
        public string DocumentSerie { get; set; }

        /// <summary>
        /// Maksymalny poziom rabatu
        /// </summary>
        public decimal MaximumDiscount { get; set; }

        #region uprawnienia

        /// <summary>
        /// Tablica opisująca dostępne uprawnienia
        /// </summary>
        public UprawnienieDTO[] Permissions { get; set; }
        
        #endregion

        #region widok wyboru modułów

        public bool EnableChat { get; set; }
        public bool EnableCollector { get; set; }
        public bool EnableSaleDocuments { get; set; }
        public bool EnablePurchaseDocuments { get; set; }
        public bool EnableWarehouseDocuments { get; set; }
        public bool EnableArticles { get; set; }
        public bool EnableClients { get; set; }
        public bool EnableEvents { get; set; }
        public bool EnableMail { get; set; }
        public bool EnableOrders { get; set; }
        public bool EnableReports { get; set; }
        #endregion
        #region powiadomienia push

        /// <summary>
        /// Typ powiadomien android
        /// </summary>
        public TalteZaPowiadomieniaPushTyp PushNotificationsAndroidType { get; set; }

        /// <summary>
        /// Konfiguracja FCM dla systemu android
        /// </summary>

        public string PushNotificationsFcmAndroidSenderId { get; set; }
        public string PushNotificationsFcmAndroidApplicationId { get; set; }
        public string PushNotificationsFcmAndroidApiKey { get; set; }
        public string PushNotificationsFcmAndroidDatabaseUrl { get; set; }
        public string PushNotificationsFcmAndroidStorageBucket { get; set; }

        /// <summary>
        /// Typ powiadomien ios
        /// </summary>
        public TalteZaPowiadomieniaPushTyp PushNotificationsIosType { get; set; }

        /// <summary>
        /// Konfiguracja FCM dla systemu ios
        /// </summary>
        public string PushNotificationsFcmIosGoogleAppId { get; set; }
        public string PushNotificationsFcmIosGcmSenderId { get; set; }
        public string PushNotificationsFcmIosApiKey { get; set; }
        public string PushNotificationsFcmIosClientId { get; set; }
        public string PushNotificationsFcmIosDatabaseUrl { get; set; }
        public string PushNotificationsFcmIosProjectId { get; set; }
        public string PushNotificationsFcmIosStorageBucket { get; set; }
        public string PushNotificationsFcmIosBundleId { get; set; }

        #endregion
        #region widok kartoteki artykułu

        /// <summary>
        /// Czy wyświetlać w liście artykułów informację o podpiętych kodach EAN
        /// </summary>
        public bool ArticlesListEnableEan { get; set; }

        #endregion
        #region widok Mapy

        /// <summary>
        /// Klucz dla usług Google maps
        ///
        /// Dla wersji android wymagany klucz typu https://developers.google.com/maps/documentation/android-sdk/get-api-key
        /// </summary>
        public string GoogleMapsApiKey { get; set; }
        #endregion
        #region kwestionariusze

        /// <summary>
        /// Czy w programie są uruchomione kwestionariusze
        /// </summary>
        public bool QuestionnariesSupport { get; set; }

        #endregion

        #region rozszerzenia

        /// <summary>
        /// Domyślny widok
        /// </summary>
        public TalteZaWidokDomyslny? DefaultView { get; set; }
        /// <summary>
        /// Włączenie obsługi kasy fiskalnej
        /// </summary>
        public bool EnableCashRegister { get; set; }
        /// <summary>
        /// Widoczność kasy fiskalnej w altach kwity za darmo
        /// </summary>
        public CashRegisterVisibility CashRegisterVisibility { get; set; }
        /// <summary>
        /// Numery tymczasowe online lub offline
        /// </summary>
        public bool CashRegisterOfflineNumeration { get; set; }
        /// <summary>
        /// Infix dla kons numeracji offline kasy fiskalnej
        /// </summary>
        public string CashRegisterOfflineNumerationInfix { get; set; }
        /// <summary>
        /// Id domyślnego numeru kasy fiskalnej
        /// </summary>
        public int? DefaultCashRegister { get; set; }
        /// <summary>
        /// Id domyślnego drugiego numeru kasy fiskalnej
        /// </summary>
        public int? DefaultDifferentRegister { get; set; }
        /// <summary>
        /// Id domyślnego banku
        /// </summary>
        public int? DefaultBank { get; set; }
        /// <summary>
        /// Domyślny cennik dla firmy
        /// </summary>
        public int CompanyDefaultPriceGroup { get; set; }

        /// <summary>
        /// Limit wyników listy kontrahentów
        /// </summary>
        public int? ClientsListLimit { get; set; }
        /// <summary>
        /// Możliwość edytowania kartoteki kontrahenta
        /// </summary>
        public bool EnableClientsEdition { get; set; }
        /// <summary>
        /// Dodatkowe pola użytkownika tylko możliwe do edytowania, jeżeli dodatkowe pole www jest zaznaczone
        /// </summary>
        public bool ClientsUserFieldsEnableOnlyWithWwwFlag { get; set; }
        /// <summary>
        /// Nowe miejsce dostawy może być ograniczone dodawaniem za pomocą wyszkiwania pod kątem regonu lub nip
        /// </summary>
        public bool ClientDeliveryPlaceLimitedUse { get; set; }
        /// <summary>
        /// Domyślne ustawianie odbiorcy wyłącznie spośród miejsc dostawy
        /// </summary>
        public bool DefaultRecipientsAmongDeliveryPlaces { get; set; }

        [Obsolete("Use SupportedEventsSettings")]
        public int[] SupportedEvents { get; set; }
        /// <summary>
        /// Lista wspieranych rodzajów zdarzeń
        /// </summary>
        public EventKindSettingsModel[] SupportedEventsSettings { get; set; }

        /// <summary>
        /// Lista wspieranych rodzajów maili
        /// </summary>
        public EMailType[] SupportedEmailTypes { get; set; }
        /// <summary>
        /// Czy w karcie zdarzenia pokazywać pole czas trwania
        /// </summary>
        public bool EventCardShowWorkDuration { get; set; }

        /// <summary>
        /// Czy w zdarzeniach wykorzystywać można używać signature pad do podpisu klienta.
        /// </summary>
        public bool EventsUseSignaturePad { get; set; }

        [Obsolete("Use SupportedDocumentsSettings")]
        public EDocumentKind[] SupportedDocuments { get; set; }
        /// <summary>
        /// Lista wspieranych rodzajów dokumentów
        /// </summary>
        public DocumentKindSettingsModel[] SupportedDocumentsSettings { get; set; }

        /// <summary>
        /// Lista wspieranych form płatności
        /// </summary>
        public int[] SupportedPaymentForms { get; set; }
        /// <summary>
        /// Czy program został pdłączony do CRM z zarezerwowanymi zamówieniami obcymi
        /// </summary>
        public bool ForeignOrdersWithReservation { get; set; }
        /// <summary>
        /// Realizacja zamówień obcych
        /// </summary>
        public int? ForeignOrdersRealizationBy { get; set; }
        /// <summary>
        /// Id domyślnego statusu zamówienia obcego po synchronizacji
        /// </summary>
        public int? ForeignOrdersSynchronizationDefaultStatus { get; set; }
        /// <summary>
        /// Czy wyświetlać na liście dokumentów wartość netto dokumentu
        /// </summary>
        public bool DocumentsListShowNetValue { get; set; }
        /// <summary>
        /// Czy offline, czy online nadawać numer dokumentom i będzie działać 
        /// </summary>
        public bool DocumentsOfflineNumeration { get; set; }
        public string DocumentsOfflineNumerationInfix { get; set; }
        /// <summary>
        /// Wartość domyślna pola Draft dokumentu, czy program domyślnie nadaje dokumenty
        /// </summary>
        public bool Draft { get; set; }

        /// <summary>
        /// Czy przy zamykaniu dokumentu wymagane jest użycie Signature pada.
        /// </summary>
        public bool DocumentsRequireUsingSignaturePadOnClosing { get; set; }

        /// <summary>
        /// Minimalna marża na sprzedaży
        /// </summary>
        public decimal MinimumSalesMargin { get; set; }

        /// <summary>
        /// Id Grupy cen potrzebjej aby wyliczył się cena zakupu
        /// </summary>
        public int? MinimumSalesMarginPriceGroupId { get; set; }

        /// <summary>
        /// Marża Produktu uwzględniana przy akceptowaniu wyliczonej ceny na progu cenowym
        /// </summary>
        public decimal MarginForPriceThreshold { get; set; }

        /// <summary>
        /// Id grupy cen z których wyliczam cenę zakupu na produktach do ktorych odnosi się marża MarginForPriceThreshold
        /// </summary>
        public int? MarginThresholdPriceCalculatedFrom { get; set; }

        /// <summary>
        /// Czy dla dokumentu WZ pobierać ceny z cennika Magazynu.
        /// </summary>
        public bool WZInWarehousePrices { get; set; }
        
        public int? GetDefaultWarehouseForDocumentKind(EDocumentKind kind)
        {
            if (_defaultWarehouseForDocumentKindDictionary == null)
            {
                _defaultWarehouseForDocumentKindDictionary = 
                    SupportedDocumentsSettings.ToDictionary(x => x.Kind, x => x.DefaultWarehouse);
            }

            return _defaultWarehouseForDocumentKindDictionary.TryGetValueDefault(kind);
        }

        public (OrderSortColumn sortColumn, bool sortDesc)? GetOrdersListSortSettings(EOrderType? type)
        {
            if (!type.HasValue)
                return OrdersListSortColumn.HasValue
                    ? (OrdersListSortColumn.Value, OrdersListSortDescending)
                    : new (OrderSortColumn, bool)?();
            if (_ordersSortSettingsDictionary == null)
            {
                _ordersSortSettingsDictionary = 
                    SupportedOrdersSettings.ToDictionary(x => x.Type, x => (x.SortColumn, x.SortDescending));
            }

            return 
                _ordersSortSettingsDictionary.TryGetValue(type.Value, out var settings) && settings.Item1.HasValue 
                    ? (settings.Item1.Value, settings.Item2) 
                    : GetOrdersListSortSettings(default);
        }
        #endregion

        #region listy

        /// <summary>
        /// Czy dokładność ilości artykułu na kwitach ma więcej cyfr, niż ta ustawiona w preferncjach
        /// </summary>
        public int DocumentNumberOfDecimalPlaces { get; set; } = 4;

        /// <summary>
        /// Czy dokładność ilości lub ceny na listach ma więcej cyfr, niż ta ustawiona w preferencjach
        /// </summary>
        public int ListNumberOfDecimalPlaces { get; set; } = 4;

        /// <summary>
        /// Limit listy wszystkich artykułów
        /// </summary>
        public int? ArticlesListLimit { get; set; }
        /// <summary>
        /// Cennik wyświetlany przy artykule listy artykułów
        /// </summary>
        public int ArticlesListPriceGroup { get; set; }
        /// <summary>
        /// Czy domyślnie w liście artykułów wyświetlane są ceny brutto
        /// </summary>
        public bool ArticlesListGrossPrice { get; set; }
        /// <summary>
        /// Kolumny wyświetlanego stanu magazynowego
        /// </summary>
        public TalteZaArticlesListMagazineState ArticlesListMagazineState { get; set; }
        /// <summary>
        /// Czy w liście artykułów domyślnie w kolumnie Ilość wyświetlane są stany dostępne
        /// </summary>
        public TalteZaArticlesListMagazineStateValues ArticlesListMagazineStateValue { get; set; }

        /// <summary>
        /// Czy użytkownik może edytować kartotekę artykułu
        /// </summary>
        public bool EnableArticlesEdition { get; set; }
        /// <summary>
        /// Dodatkowe pola użytkownika tylko możliwe do edycji, jeśli dodatkowe pola www są zaznaczone
        /// </summary>
        public bool ArticlesUserFieldsEnableOnlyWithWwwFlag { get; set; }

        /// <summary>
        /// Liczba miejsc po przecinku do wartości dimensions
        /// </summary>
        public int ArticleDimensionsDecimalPlaces { get; set; }

        #endregion

        #region listy dokumentów

        /// <summary>
        /// Typ zamówienia obecnie wykonywanego wybierany w widoku zamówień nie tylko przy zapisywaniu dokumentu, ale także w liście zamówień.
        /// </summary>
        [Obsolete("Use SupportedOrdersSettings")]
        public EOrderType[] SupportedOrders { get; set; }

        /// <summary>
        /// Lista wspieranych rodzajów zamówień
        /// </summary>
        public OrderTypeSettingsModel[] SupportedOrdersSettings { get; set; }

        /// <summary>
        /// Kolumna, po której sortowane są zamówienia na liście
        /// </summary>
        public OrderSortColumn? OrdersListSortColumn { get; set; }

        /// <summary>
        /// Czy sortowanie zamówień jest malejąco
        /// </summary>
        public bool OrdersListSortDescending { get; set; }

        #endregion

        #region dodatkowe pola użytkownika

        /// <summary>
        /// Czy program wyświetla dodatkowe pola użytkownika
        /// </summary>
        public bool UserFieldsEnableShowing { get; set; }

        /// <summary>
        /// Typ rekordu, których nie chcemy wyświetlać dodatkowych pól użytkownika
        /// </summary>
        public TypDanychRekordu[] UserFieldsIgnoreShowingForDataTypes { get; set; }

        /// <summary>
        /// Czy dodatkowe pola użytkownika są włączone
        /// </summary>
        /// <param name="type">typ danych, dla którego sprawdzamy czy dodatkowe pola użytkownika są włączone</param>
        public bool UserFieldsEnabled(TypDanychRekordu type)
        {
            return UserFieldsEnableShowing && UserFieldsIgnoreShowingForDataTypes?.Contains(type) != true;
        }
        #endregion

        #region uprawnienia

        [JsonIgnore]
        public DoubleDictionary<UprawnienieTyp, int, bool> PermissionsWithKinds
        {
            get
            {
                if (_permissionsWithKinds == null)
                {
                    _permissionsWithKinds = new DoubleDictionary<UprawnienieTyp, int, bool>();
                    foreach (var item in Permissions.Where(x => x.Rodzaj != null).ToList())
                    {
                        _permissionsWithKinds.Set(item.Typ, item.Rodzaj.Value, item.Wartosc);
                    }
                }
                return _permissionsWithKinds;
            }
        }

        [JsonIgnore]
        public IDictionary<UprawnienieTyp, bool> PermissionsWithoutKinds
        {
            get
            {
                if (_permissionsWithoutKinds == null)
                {
                    _permissionsWithoutKinds = Permissions
                        .Where(x => x.Rodzaj == null)
                        .ToDictionary(x => x.Typ, x => x.Wartosc);
                }
                return _permissionsWithoutKinds;
            }
        }

        #endregion

        #region widoki definicje

        [JsonIgnore]
        public TalteZaWidokDefinicjaDTO[] CustomViewDefinition { get; set; }

        #endregion

        #region private
        [JsonIgnore]
        private DoubleDictionary<UprawnienieTyp, int, bool> _permissionsWithKinds;
        [JsonIgnore] 
        private IDictionary<UprawnienieTyp, bool> _permissionsWithoutKinds;
        [JsonIgnore]
        private IDictionary<EDocumentKind, int?> _defaultWarehouseForDocumentKindDictionary;
        [JsonIgnore]
        private IDictionary<EOrderType, (OrderSortColumn?, bool)> _ordersSortSettingsDictionary;
        #endregion
    }
}
