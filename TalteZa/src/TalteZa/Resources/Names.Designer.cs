namespace TalteZa.Resources {
    /// <summary>
    ///   Klasa zasobu wymagająca silnego typu służąca do wyszukiwania zlokalizowanych ciągów itp.
    /// </summary>
    // Ta klasa została wygenerowana automatycznie za pomocą klasy StronglyTypedResourceBuilder
    // za pomocą narzędzia, takiego jak ResGen lub Visual Studio.
    // Aby dodać lub usunąć członka, edytuj plik ResX, a następnie ponownie uruchom narzędzie ResGen
    // z opcją /str lub ponownie utwórz projekt VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Names {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Names() {
        }
        
        /// <summary>
        ///   Zwraca buforowane wystąpienie ResourceManager używane przez tę klasę.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TalteZa.Resources.Names", typeof(Names).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Przesłania bieżącą właściwość CurrentCulture bieżącego wątku dla wszystkich
        ///   przypadków przeszukiwania zasobów za pomocą tej klasy zasobu wymagającej silnego typu.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ActiveOnly {
            get {
                return ResourceManager.GetString("ActiveOnly", resourceCulture);
            }
        }
        
        internal static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        internal static string Add_file {
            get {
                return ResourceManager.GetString("Add file", resourceCulture);
            }
        }
        
        internal static string AddArticle {
            get {
                return ResourceManager.GetString("AddArticle", resourceCulture);
            }
        }
        
        internal static string AddAttachment {
            get {
                return ResourceManager.GetString("AddAttachment", resourceCulture);
            }
        }
        
        internal static string AddByClientIdentificationNumbers {
            get {
                return ResourceManager.GetString("AddByClientIdentificationNumbers", resourceCulture);
            }
        }
        
        internal static string AddClient {
            get {
                return ResourceManager.GetString("AddClient", resourceCulture);
            }
        }
        
        internal static string AddClientPerson {
            get {
                return ResourceManager.GetString("AddClientPerson", resourceCulture);
            }
        }
        
        internal static string AddDocument {
            get {
                return ResourceManager.GetString("AddDocument", resourceCulture);
            }
        }
        
        internal static string AddDraft {
            get {
                return ResourceManager.GetString("AddDraft", resourceCulture);
            }
        }
        
        internal static string AddEvent {
            get {
                return ResourceManager.GetString("AddEvent", resourceCulture);
            }
        }
        
        internal static string AddEventAfterPhoneCall {
            get {
                return ResourceManager.GetString("AddEventAfterPhoneCall", resourceCulture);
            }
        }
        
        internal static string AddFromPredefinedShortcuts {
            get {
                return ResourceManager.GetString("AddFromPredefinedShortcuts", resourceCulture);
            }
        }
        
        internal static string AddInvoice {
            get {
                return ResourceManager.GetString("AddInvoice", resourceCulture);
            }
        }
        
        internal static string AddOffer {
            get {
                return ResourceManager.GetString("AddOffer", resourceCulture);
            }
        }
        
        internal static string AddOrder {
            get {
                return ResourceManager.GetString("AddOrder", resourceCulture);
            }
        }
        
        internal static string AddOrderCaption {
            get {
                return ResourceManager.GetString("AddOrderCaption", resourceCulture);
            }
        }
        
        internal static string AddPayment {
            get {
                return ResourceManager.GetString("AddPayment", resourceCulture);
            }
        }
        
        internal static string Address {
            get {
                return ResourceManager.GetString("Address", resourceCulture);
            }
        }
        
        internal static string AddSignatureFile {
            get {
                return ResourceManager.GetString("AddSignatureFile", resourceCulture);
            }
        }
        
        internal static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }
        
        internal static string AllowSendCommercialInformation {
            get {
                return ResourceManager.GetString("AllowSendCommercialInformation", resourceCulture);
            }
        }
        
        internal static string AllowSendMessagesAndNewsletters {
            get {
                return ResourceManager.GetString("AllowSendMessagesAndNewsletters", resourceCulture);
            }
        }
        
        internal static string Amount {
            get {
                return ResourceManager.GetString("Amount", resourceCulture);
            }
        }
        
        internal static string ApartmentNumber {
            get {
                return ResourceManager.GetString("ApartmentNumber", resourceCulture);
            }
        }
        
        internal static string ApiUserName {
            get {
                return ResourceManager.GetString("ApiUserName", resourceCulture);
            }
        }
        
        internal static string ApiUserPassword {
            get {
                return ResourceManager.GetString("ApiUserPassword", resourceCulture);
            }
        }
        
        internal static string ApplicationShortcutsGroupsController_Add {
            get {
                return ResourceManager.GetString("ApplicationShortcutsGroupsController_Add", resourceCulture);
            }
        }
        
        internal static string Apply {
            get {
                return ResourceManager.GetString("Apply", resourceCulture);
            }
        }
        
        internal static string Article {
            get {
                return ResourceManager.GetString("Article", resourceCulture);
            }
        }
        
        internal static string ArticleKinds {
            get {
                return ResourceManager.GetString("ArticleKinds", resourceCulture);
            }
        }
        
        internal static string ArticlePrices {
            get {
                return ResourceManager.GetString("ArticlePrices", resourceCulture);
            }
        }
        
        internal static string Articles {
            get {
                return ResourceManager.GetString("Articles", resourceCulture);
            }
        }
        
        internal static string ArticlesStates {
            get {
                return ResourceManager.GetString("ArticlesStates", resourceCulture);
            }
        }
        
        internal static string Attachment {
            get {
                return ResourceManager.GetString("Attachment", resourceCulture);
            }
        }
        
        internal static string Attachments {
            get {
                return ResourceManager.GetString("Attachments", resourceCulture);
            }
        }
        
        internal static string AutoSignIn {
            get {
                return ResourceManager.GetString("AutoSignIn", resourceCulture);
            }
        }
        
        internal static string Basic {
            get {
                return ResourceManager.GetString("Basic", resourceCulture);
            }
        }
        
        internal static string BluetoothDevices {
            get {
                return ResourceManager.GetString("BluetoothDevices", resourceCulture);
            }
        }
        
        internal static string BranchId {
            get {
                return ResourceManager.GetString("BranchId", resourceCulture);
            }
        }
        
        internal static string BuildingNumber {
            get {
                return ResourceManager.GetString("BuildingNumber", resourceCulture);
            }
        }
        
        internal static string Buy {
            get {
                return ResourceManager.GetString("Buy", resourceCulture);
            }
        }
        
        internal static string BuyerClient {
            get {
                return ResourceManager.GetString("BuyerClient", resourceCulture);
            }
        }
        
        internal static string Call {
            get {
                return ResourceManager.GetString("Call", resourceCulture);
            }
        }
        
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        internal static string Canceled {
            get {
                return ResourceManager.GetString("Canceled", resourceCulture);
            }
        }
        
        internal static string Cancelled {
            get {
                return ResourceManager.GetString("Cancelled", resourceCulture);
            }
        }
        
        internal static string CapturePicture {
            get {
                return ResourceManager.GetString("CapturePicture", resourceCulture);
            }
        }
        
        internal static string CardIndexes {
            get {
                return ResourceManager.GetString("CardIndexes", resourceCulture);
            }
        }
        
        internal static string CardManager_ShowCreateApplicationShortcutCard_Czy_edytowac {
            get {
                return ResourceManager.GetString("CardManager_ShowCreateApplicationShortcutCard_Czy_edytowac", resourceCulture);
            }
        }
        
        internal static string CardManager_ShowCreateApplicationShortcutCard_Widok_jest_juz_dodany_do_ulubiononych_0_ {
            get {
                return ResourceManager.GetString("CardManager_ShowCreateApplicationShortcutCard_Widok_jest_juz_dodany_do_ulubiononych_0_", resourceCulture);
            }
        }
        
        internal static string CardManager_ShowCreateArticleCard_Modul_towarow_jest_obecnie_wylaczony {
            get {
                return ResourceManager.GetString("CardManager_ShowCreateArticleCard_Modul_towarow_jest_obecnie_wylaczony", resourceCulture);
            }
        }
        
        internal static string CardManager_ShowCreateArticleCard_Obecnie_nie_masz_uprawnien_do_tworzenia_tego_rodzaju_towarow {
            get {
                return ResourceManager.GetString("CardManager_ShowCreateArticleCard_Obecnie_nie_masz_uprawnien_do_tworzenia_tego_rodzaju_towarow", resourceCulture);
            }
        }
        
        internal static string CardManager_ShowCreateArticleCard_Ten_rodzaj_towarow_jest_obecnie_wylaczony {
            get {
                return ResourceManager.GetString("CardManager_ShowCreateArticleCard_Ten_rodzaj_towarow_jest_obecnie_wylaczony", resourceCulture);
            }
        }
        
        internal static string CardManager_ShowCreateClientCard_Modul_klientow_jest_obecnie_wylaczony {
            get {
                return ResourceManager.GetString("CardManager_ShowCreateClientCard_Modul_klientow_jest_obecnie_wylaczony", resourceCulture);
            }
        }
        
        internal static string CardManager_ShowCreateClientCard_Obecnie_nie_masz_uprawnien_do_tworzenia_klientow {
            get {
                return ResourceManager.GetString("CardManager_ShowCreateClientCard_Obecnie_nie_masz_uprawnien_do_tworzenia_klientow", resourceCulture);
            }
        }
        
        internal static string CardManager_ShowCreateDocumentCard_Obecnie_nie_masz_uprawnien_do_tworzenia_tego_rodzaju_dokumentow {
            get {
                return ResourceManager.GetString("CardManager_ShowCreateDocumentCard_Obecnie_nie_masz_uprawnien_do_tworzenia_tego_rodzaju" +
                        "_dokumentow", resourceCulture);
            }
        }
        
        internal static string CardManager_ShowCreateDocumentCard_Ten_rodzaj_dokumentow_jest_obecnie_wylaczony {
            get {
                return ResourceManager.GetString("CardManager_ShowCreateDocumentCard_Ten_rodzaj_dokumentow_jest_obecnie_wylaczony", resourceCulture);
            }
        }
        
        internal static string CardManager_ShowCreateEventCard_Modul_zdarzen_jest_obecnie_wylaczony {
            get {
                return ResourceManager.GetString("CardManager_ShowCreateEventCard_Modul_zdarzen_jest_obecnie_wylaczony", resourceCulture);
            }
        }
        
        internal static string CardManager_ShowCreateEventCard_Obecnie_nie_masz_uprawnien_do_tworzenia_tego_rodzaju_zdarzen {
            get {
                return ResourceManager.GetString("CardManager_ShowCreateEventCard_Obecnie_nie_masz_uprawnien_do_tworzenia_tego_rodzaju_zd" +
                        "arzen", resourceCulture);
            }
        }
        
        internal static string CardManager_ShowCreateEventCard_Ten_rodzaj_zdarzen_jest_obecnie_wylaczony {
            get {
                return ResourceManager.GetString("CardManager_ShowCreateEventCard_Ten_rodzaj_zdarzen_jest_obecnie_wylaczony", resourceCulture);
            }
        }
        
        internal static string CardManager_ShowCreateOrderCard_Modul_zlecen_jest_obecnie_wylaczony {
            get {
                return ResourceManager.GetString("CardManager_ShowCreateOrderCard_Modul_zlecen_jest_obecnie_wylaczony", resourceCulture);
            }
        }
        
        internal static string CardManager_ShowCreateOrderCard_Obecnie_nie_masz_uprawnien_do_tworzenia_tego_rodzaju_zlecen {
            get {
                return ResourceManager.GetString("CardManager_ShowCreateOrderCard_Obecnie_nie_masz_uprawnien_do_tworzenia_tego_rodzaju_zl" +
                        "ecen", resourceCulture);
            }
        }
        
        internal static string CardManager_ShowCreateOrderCard_Ten_rodzaj_zlecen_jest_obecnie_wylaczony {
            get {
                return ResourceManager.GetString("CardManager_ShowCreateOrderCard_Ten_rodzaj_zlecen_jest_obecnie_wylaczony", resourceCulture);
            }
        }
        
        internal static string Case {
            get {
                return ResourceManager.GetString("Case", resourceCulture);
            }
        }
        
        internal static string CaseNumber {
            get {
                return ResourceManager.GetString("CaseNumber", resourceCulture);
            }
        }
        
        internal static string CaseTopic {
            get {
                return ResourceManager.GetString("CaseTopic", resourceCulture);
            }
        }
        
        internal static string CashRegister {
            get {
                return ResourceManager.GetString("CashRegister", resourceCulture);
            }
        }
        
        internal static string ChangeLoginData {
            get {
                return ResourceManager.GetString("ChangeLoginData", resourceCulture);
            }
        }
        
        internal static string ChangePriority {
            get {
                return ResourceManager.GetString("ChangePriority", resourceCulture);
            }
        }
        
        internal static string ChangingLoginData {
            get {
                return ResourceManager.GetString("ChangingLoginData", resourceCulture);
            }
        }
        
        internal static string CheckConnection {
            get {
                return ResourceManager.GetString("CheckConnection", resourceCulture);
            }
        }
        
        internal static string CheckPrice {
            get {
                return ResourceManager.GetString("CheckPrice", resourceCulture);
            }
        }
        
        internal static string ChildPositions {
            get {
                return ResourceManager.GetString("ChildPositions", resourceCulture);
            }
        }
        
        internal static string City {
            get {
                return ResourceManager.GetString("City", resourceCulture);
            }
        }
        
        internal static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture);
            }
        }
        
        internal static string Client {
            get {
                return ResourceManager.GetString("Client", resourceCulture);
            }
        }
        
        internal static string ClientId {
            get {
                return ResourceManager.GetString("ClientId", resourceCulture);
            }
        }
        
        internal static string ClientPeople {
            get {
                return ResourceManager.GetString("ClientPeople", resourceCulture);
            }
        }
        
        internal static string ClientPerson {
            get {
                return ResourceManager.GetString("ClientPerson", resourceCulture);
            }
        }
        
        internal static string Clients {
            get {
                return ResourceManager.GetString("Clients", resourceCulture);
            }
        }
        
        internal static string Closed {
            get {
                return ResourceManager.GetString("Closed", resourceCulture);
            }
        }
        
        internal static string CloseDocument {
            get {
                return ResourceManager.GetString("CloseDocument", resourceCulture);
            }
        }
        
        internal static string Closing {
            get {
                return ResourceManager.GetString("Closing", resourceCulture);
            }
        }
        
        internal static string Code {
            get {
                return ResourceManager.GetString("Code", resourceCulture);
            }
        }
        
        internal static string Collector {
            get {
                return ResourceManager.GetString("Collector", resourceCulture);
            }
        }
        
        internal static string Commissioned {
            get {
                return ResourceManager.GetString("Commissioned", resourceCulture);
            }
        }
        
        internal static string CommunicationProtocol {
            get {
                return ResourceManager.GetString("CommunicationProtocol", resourceCulture);
            }
        }
        
        internal static string Company {
            get {
                return ResourceManager.GetString("Company", resourceCulture);
            }
        }
        
        internal static string CompleteSynchronize {
            get {
                return ResourceManager.GetString("CompleteSynchronize", resourceCulture);
            }
        }
        
        internal static string ConnectedObject {
            get {
                return ResourceManager.GetString("ConnectedObject", resourceCulture);
            }
        }
        
        internal static string Contact {
            get {
                return ResourceManager.GetString("Contact", resourceCulture);
            }
        }
        
        internal static string Contractor {
            get {
                return ResourceManager.GetString("Contractor", resourceCulture);
            }
        }
        
        internal static string Contribution {
            get {
                return ResourceManager.GetString("Contribution", resourceCulture);
            }
        }
        
        internal static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }
        
        internal static string CopySelected {
            get {
                return ResourceManager.GetString("CopySelected", resourceCulture);
            }
        }
        
        internal static string Cost {
            get {
                return ResourceManager.GetString("Cost", resourceCulture);
            }
        }
        
        internal static string CountryId {
            get {
                return ResourceManager.GetString("CountryId", resourceCulture);
            }
        }
        
        internal static string CreatedAt {
            get {
                return ResourceManager.GetString("CreatedAt", resourceCulture);
            }
        }
        
        internal static string CreateInvoiceFromDraft {
            get {
                return ResourceManager.GetString("CreateInvoiceFromDraft", resourceCulture);
            }
        }
        
        internal static string CreateOrderFromDraft {
            get {
                return ResourceManager.GetString("CreateOrderFromDraft", resourceCulture);
            }
        }
        
        internal static string CreateReceiptFromDraft {
            get {
                return ResourceManager.GetString("CreateReceiptFromDraft", resourceCulture);
            }
        }
        
        internal static string CreateShortcut {
            get {
                return ResourceManager.GetString("CreateShortcut", resourceCulture);
            }
        }
        
        internal static string Creator {
            get {
                return ResourceManager.GetString("Creator", resourceCulture);
            }
        }
        
        internal static string CreditLimit {
            get {
                return ResourceManager.GetString("CreditLimit", resourceCulture);
            }
        }
        
        internal static string Currency {
            get {
                return ResourceManager.GetString("Currency", resourceCulture);
            }
        }
        
        internal static string CurrentState {
            get {
                return ResourceManager.GetString("CurrentState", resourceCulture);
            }
        }
        
        internal static string DarkMode {
            get {
                return ResourceManager.GetString("DarkMode", resourceCulture);
            }
        }
        
        internal static string DataByToken {
            get {
                return ResourceManager.GetString("DataByToken", resourceCulture);
            }
        }
        
        internal static string DataManually {
            get {
                return ResourceManager.GetString("DataManually", resourceCulture);
            }
        }
        
        internal static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        internal static string Dates {
            get {
                return ResourceManager.GetString("Dates", resourceCulture);
            }
        }
        
        internal static string Days {
            get {
                return ResourceManager.GetString("Days", resourceCulture);
            }
        }
        
        internal static string Deadline {
            get {
                return ResourceManager.GetString("Deadline", resourceCulture);
            }
        }
        
        internal static string DefaultClient {
            get {
                return ResourceManager.GetString("DefaultClient", resourceCulture);
            }
        }
        
        internal static string DefaultGrossPrice {
            get {
                return ResourceManager.GetString("DefaultGrossPrice", resourceCulture);
            }
        }
        
        internal static string DefaultNetPrice {
            get {
                return ResourceManager.GetString("DefaultNetPrice", resourceCulture);
            }
        }
        
        internal static string DefaultPrinterId {
            get {
                return ResourceManager.GetString("DefaultPrinterId", resourceCulture);
            }
        }
        
        internal static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        internal static string Delete1 {
            get {
                return ResourceManager.GetString("Delete1", resourceCulture);
            }
        }
        
        internal static string DeletePositions {
            get {
                return ResourceManager.GetString("DeletePositions", resourceCulture);
            }
        }
        
        internal static string DeleteSelectedAttachments {
            get {
                return ResourceManager.GetString("DeleteSelectedAttachments", resourceCulture);
            }
        }
        
        internal static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        internal static string DimensionX {
            get {
                return ResourceManager.GetString("DimensionX", resourceCulture);
            }
        }
        
        internal static string DimensionY {
            get {
                return ResourceManager.GetString("DimensionY", resourceCulture);
            }
        }
        
        internal static string DimensionZ {
            get {
                return ResourceManager.GetString("DimensionZ", resourceCulture);
            }
        }
        
        internal static string Discount {
            get {
                return ResourceManager.GetString("Discount", resourceCulture);
            }
        }
        
        internal static string DiscountPercent {
            get {
                return ResourceManager.GetString("DiscountPercent", resourceCulture);
            }
        }
        
        internal static string DisplayName {
            get {
                return ResourceManager.GetString("DisplayName", resourceCulture);
            }
        }
        
        internal static string Document {
            get {
                return ResourceManager.GetString("Document", resourceCulture);
            }
        }
        
        internal static string DocumentKind {
            get {
                return ResourceManager.GetString("DocumentKind", resourceCulture);
            }
        }
        
        internal static string DocumentKinds {
            get {
                return ResourceManager.GetString("DocumentKinds", resourceCulture);
            }
        }
        
        internal static string DocumentPosition {
            get {
                return ResourceManager.GetString("DocumentPosition", resourceCulture);
            }
        }
        
        internal static string DocumentPositions {
            get {
                return ResourceManager.GetString("DocumentPositions", resourceCulture);
            }
        }
        
        internal static string DocumentPreview {
            get {
                return ResourceManager.GetString("DocumentPreview", resourceCulture);
            }
        }
        
        internal static string Documents {
            get {
                return ResourceManager.GetString("Documents", resourceCulture);
            }
        }
        
        internal static string DocumentsAdditionalInfix {
            get {
                return ResourceManager.GetString("DocumentsAdditionalInfix", resourceCulture);
            }
        }
        
        internal static string DocumentsNumerationNextInvoiceNumber {
            get {
                return ResourceManager.GetString("DocumentsNumerationNextInvoiceNumber", resourceCulture);
            }
        }
        
        internal static string DocumentsNumerationNextReceiptNumber {
            get {
                return ResourceManager.GetString("DocumentsNumerationNextReceiptNumber", resourceCulture);
            }
        }
        
        internal static string DownloadingPrint {
            get {
                return ResourceManager.GetString("DownloadingPrint", resourceCulture);
            }
        }
        
        internal static string DownloadPrint {
            get {
                return ResourceManager.GetString("DownloadPrint", resourceCulture);
            }
        }
        
        internal static string Draft {
            get {
                return ResourceManager.GetString("Draft", resourceCulture);
            }
        }
        
        internal static string Drafts {
            get {
                return ResourceManager.GetString("Drafts", resourceCulture);
            }
        }
        
        internal static string Draw {
            get {
                return ResourceManager.GetString("Draw", resourceCulture);
            }
        }
        
        internal static string Duration {
            get {
                return ResourceManager.GetString("Duration", resourceCulture);
            }
        }
        
        internal static string Ean {
            get {
                return ResourceManager.GetString("Ean", resourceCulture);
            }
        }
        
        internal static string EConstructionStructureType {
            get {
                return ResourceManager.GetString("EConstructionStructureType", resourceCulture);
            }
        }
        
        internal static string EConstructionStructureType_Cooperation {
            get {
                return ResourceManager.GetString("EConstructionStructureType_Cooperation", resourceCulture);
            }
        }
        
        internal static string EConstructionStructureType_CooperativeProduction {
            get {
                return ResourceManager.GetString("EConstructionStructureType_CooperativeProduction", resourceCulture);
            }
        }
        
        internal static string EConstructionStructureType_Element {
            get {
                return ResourceManager.GetString("EConstructionStructureType_Element", resourceCulture);
            }
        }
        
        internal static string EConstructionStructureType_Product {
            get {
                return ResourceManager.GetString("EConstructionStructureType_Product", resourceCulture);
            }
        }
        
        internal static string EConstructionStructureType_Stock {
            get {
                return ResourceManager.GetString("EConstructionStructureType_Stock", resourceCulture);
            }
        }
        
        internal static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        internal static string Edit1 {
            get {
                return ResourceManager.GetString("Edit1", resourceCulture);
            }
        }
        
        internal static string ElementData {
            get {
                return ResourceManager.GetString("ElementData", resourceCulture);
            }
        }
        
        internal static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        internal static string EmailAddress {
            get {
                return ResourceManager.GetString("EmailAddress", resourceCulture);
            }
        }
        
        internal static string EmailAddresses {
            get {
                return ResourceManager.GetString("EmailAddresses", resourceCulture);
            }
        }
        
        internal static string Emails {
            get {
                return ResourceManager.GetString("Emails", resourceCulture);
            }
        }
        
        internal static string Employee {
            get {
                return ResourceManager.GetString("Employee", resourceCulture);
            }
        }
        
        internal static string EmployeeAttendant {
            get {
                return ResourceManager.GetString("EmployeeAttendant", resourceCulture);
            }
        }
        
        internal static string EmployeeAttendantId {
            get {
                return ResourceManager.GetString("EmployeeAttendantId", resourceCulture);
            }
        }
        
        internal static string EmployeeId {
            get {
                return ResourceManager.GetString("EmployeeId", resourceCulture);
            }
        }
        
        internal static string EmployeeName {
            get {
                return ResourceManager.GetString("EmployeeName", resourceCulture);
            }
        }
        
        internal static string Employees {
            get {
                return ResourceManager.GetString("Employees", resourceCulture);
            }
        }
        
        internal static string EndDate {
            get {
                return ResourceManager.GetString("EndDate", resourceCulture);
            }
        }
        
        internal static string EOrderType {
            get {
                return ResourceManager.GetString("EOrderType", resourceCulture);
            }
        }
        
        internal static string EOrderType_Process {
            get {
                return ResourceManager.GetString("EOrderType_Process", resourceCulture);
            }
        }
        
        internal static string EOrderType_Production {
            get {
                return ResourceManager.GetString("EOrderType_Production", resourceCulture);
            }
        }
        
        internal static string EOrderType_Project {
            get {
                return ResourceManager.GetString("EOrderType_Project", resourceCulture);
            }
        }
        
        internal static string EOrderType_Service {
            get {
                return ResourceManager.GetString("EOrderType_Service", resourceCulture);
            }
        }
        
        internal static string Event {
            get {
                return ResourceManager.GetString("Event", resourceCulture);
            }
        }
        
        internal static string EventController_Inspection {
            get {
                return ResourceManager.GetString("EventController_Inspection", resourceCulture);
            }
        }
        
        internal static string EventGeneralVM_GroupMail_Naglowek_Email {
            get {
                return ResourceManager.GetString("EventGeneralVM_GroupMail_Naglowek_Email", resourceCulture);
            }
        }
        
        internal static string EventGeneralVM_Order {
            get {
                return ResourceManager.GetString("EventGeneralVM_Order", resourceCulture);
            }
        }
        
        internal static string EventGeneralVM_ParentTopic {
            get {
                return ResourceManager.GetString("EventGeneralVM_ParentTopic", resourceCulture);
            }
        }
        
        internal static string EventGpsHistoryVM_ToString_Historia_GPS {
            get {
                return ResourceManager.GetString("EventGpsHistoryVM_ToString_Historia_GPS", resourceCulture);
            }
        }
        
        internal static string EventKinds {
            get {
                return ResourceManager.GetString("EventKinds", resourceCulture);
            }
        }
        
        internal static string Events {
            get {
                return ResourceManager.GetString("Events", resourceCulture);
            }
        }
        
        internal static string EventsFilterVM_EmployeeId {
            get {
                return ResourceManager.GetString("EventsFilterVM_EmployeeId", resourceCulture);
            }
        }
        
        internal static string EventsFilterVM_IntervalKind {
            get {
                return ResourceManager.GetString("EventsFilterVM_IntervalKind", resourceCulture);
            }
        }
        
        internal static string EventsGroupByColumn_StartDate {
            get {
                return ResourceManager.GetString("EventsGroupByColumn_StartDate", resourceCulture);
            }
        }
        
        internal static string EventsPageController_Copy {
            get {
                return ResourceManager.GetString("EventsPageController_Copy", resourceCulture);
            }
        }
        
        internal static string EventsPageController_Move {
            get {
                return ResourceManager.GetString("EventsPageController_Move", resourceCulture);
            }
        }
        
        internal static string EventVM_GroupEmailAttachments_Zalaczniki_Email {
            get {
                return ResourceManager.GetString("EventVM_GroupEmailAttachments_Zalaczniki_Email", resourceCulture);
            }
        }
        
        internal static string Execute {
            get {
                return ResourceManager.GetString("Execute", resourceCulture);
            }
        }
        
        internal static string Executed {
            get {
                return ResourceManager.GetString("Executed", resourceCulture);
            }
        }
        
        internal static string Expected {
            get {
                return ResourceManager.GetString("Expected", resourceCulture);
            }
        }
        
        internal static string ExternalIssue {
            get {
                return ResourceManager.GetString("ExternalIssue", resourceCulture);
            }
        }
        
        internal static string ExternalIssues {
            get {
                return ResourceManager.GetString("ExternalIssues", resourceCulture);
            }
        }
        
        internal static string ExternalReception {
            get {
                return ResourceManager.GetString("ExternalReception", resourceCulture);
            }
        }
        
        internal static string ExternalReceptions {
            get {
                return ResourceManager.GetString("ExternalReceptions", resourceCulture);
            }
        }
        
        internal static string Favorites {
            get {
                return ResourceManager.GetString("Favorites", resourceCulture);
            }
        }
        
        internal static string Files {
            get {
                return ResourceManager.GetString("Files", resourceCulture);
            }
        }
        
        internal static string Filter {
            get {
                return ResourceManager.GetString("Filter", resourceCulture);
            }
        }
        
        internal static string FilterIntervals_CurrentMonth {
            get {
                return ResourceManager.GetString("FilterIntervals_CurrentMonth", resourceCulture);
            }
        }
        
        internal static string FilterIntervals_CurrentWeek {
            get {
                return ResourceManager.GetString("FilterIntervals_CurrentWeek", resourceCulture);
            }
        }
        
        internal static string FilterIntervals_CurrentYear {
            get {
                return ResourceManager.GetString("FilterIntervals_CurrentYear", resourceCulture);
            }
        }
        
        internal static string FilterIntervals_LastYear {
            get {
                return ResourceManager.GetString("FilterIntervals_LastYear", resourceCulture);
            }
        }
        
        internal static string FilterIntervals_PreviousMonth {
            get {
                return ResourceManager.GetString("FilterIntervals_PreviousMonth", resourceCulture);
            }
        }
        
        internal static string FilterIntervals_PreviousWeek {
            get {
                return ResourceManager.GetString("FilterIntervals_PreviousWeek", resourceCulture);
            }
        }
        
        internal static string FilterIntervals_Today {
            get {
                return ResourceManager.GetString("FilterIntervals_Today", resourceCulture);
            }
        }
        
        internal static string FilterIntervals_Tomorrow {
            get {
                return ResourceManager.GetString("FilterIntervals_Tomorrow", resourceCulture);
            }
        }
        
        internal static string FilterIntervals_Yesterday {
            get {
                return ResourceManager.GetString("FilterIntervals_Yesterday", resourceCulture);
            }
        }
        
        internal static string FilterIntervalVM {
            get {
                return ResourceManager.GetString("FilterIntervalVM", resourceCulture);
            }
        }
        
        internal static string FinalDescription {
            get {
                return ResourceManager.GetString("FinalDescription", resourceCulture);
            }
        }
        
        internal static string Finish {
            get {
                return ResourceManager.GetString("Finish", resourceCulture);
            }
        }
        
        internal static string Forename {
            get {
                return ResourceManager.GetString("Forename", resourceCulture);
            }
        }
        
        internal static string Forward {
            get {
                return ResourceManager.GetString("Forward", resourceCulture);
            }
        }
        
        internal static string FullNumber {
            get {
                return ResourceManager.GetString("FullNumber", resourceCulture);
            }
        }
        
        internal static string General {
            get {
                return ResourceManager.GetString("General", resourceCulture);
            }
        }
        
        internal static string GoBack {
            get {
                return ResourceManager.GetString("GoBack", resourceCulture);
            }
        }
        
        internal static string GrossPrice {
            get {
                return ResourceManager.GetString("GrossPrice", resourceCulture);
            }
        }
        
        internal static string GrossValue {
            get {
                return ResourceManager.GetString("GrossValue", resourceCulture);
            }
        }
        
        internal static string Group {
            get {
                return ResourceManager.GetString("Group", resourceCulture);
            }
        }
        
        internal static string Group1 {
            get {
                return ResourceManager.GetString("Group1", resourceCulture);
            }
        }
        
        internal static string Group2 {
            get {
                return ResourceManager.GetString("Group2", resourceCulture);
            }
        }
        
        internal static string GroupArticles {
            get {
                return ResourceManager.GetString("GroupArticles", resourceCulture);
            }
        }
        
        internal static string GroupByColumn {
            get {
                return ResourceManager.GetString("GroupByColumn", resourceCulture);
            }
        }
        
        internal static string GroupDocuments {
            get {
                return ResourceManager.GetString("GroupDocuments", resourceCulture);
            }
        }
        
        internal static string GroupEvents {
            get {
                return ResourceManager.GetString("GroupEvents", resourceCulture);
            }
        }
        
        internal static string GroupGeneral {
            get {
                return ResourceManager.GetString("GroupGeneral", resourceCulture);
            }
        }
        
        internal static string GroupPeople {
            get {
                return ResourceManager.GetString("GroupPeople", resourceCulture);
            }
        }
        
        internal static string Groups {
            get {
                return ResourceManager.GetString("Groups", resourceCulture);
            }
        }
        
        internal static string Header {
            get {
                return ResourceManager.GetString("Header", resourceCulture);
            }
        }
        
        internal static string Hours {
            get {
                return ResourceManager.GetString("Hours", resourceCulture);
            }
        }
        
        internal static string HtmlContent {
            get {
                return ResourceManager.GetString("HtmlContent", resourceCulture);
            }
        }
        
        internal static string IdentityDocumentIssueDate {
            get {
                return ResourceManager.GetString("IdentityDocumentIssueDate", resourceCulture);
            }
        }
        
        internal static string IdentityDocumentIssuer {
            get {
                return ResourceManager.GetString("IdentityDocumentIssuer", resourceCulture);
            }
        }
        
        internal static string IdentityDocumentNumber {
            get {
                return ResourceManager.GetString("IdentityDocumentNumber", resourceCulture);
            }
        }
        
        internal static string Inbox {
            get {
                return ResourceManager.GetString("Inbox", resourceCulture);
            }
        }
        
        internal static string InRealization {
            get {
                return ResourceManager.GetString("InRealization", resourceCulture);
            }
        }
        
        internal static string Interface {
            get {
                return ResourceManager.GetString("Interface", resourceCulture);
            }
        }
        
        internal static string InternalIssue {
            get {
                return ResourceManager.GetString("InternalIssue", resourceCulture);
            }
        }
        
        internal static string InternalIssues {
            get {
                return ResourceManager.GetString("InternalIssues", resourceCulture);
            }
        }
        
        internal static string InternalNumber {
            get {
                return ResourceManager.GetString("InternalNumber", resourceCulture);
            }
        }
        
        internal static string InternalOrderMinus {
            get {
                return ResourceManager.GetString("InternalOrderMinus", resourceCulture);
            }
        }
        
        internal static string InternalOrders {
            get {
                return ResourceManager.GetString("InternalOrders", resourceCulture);
            }
        }
        
        internal static string InternalReception {
            get {
                return ResourceManager.GetString("InternalReception", resourceCulture);
            }
        }
        
        internal static string InternalReceptions {
            get {
                return ResourceManager.GetString("InternalReceptions", resourceCulture);
            }
        }
        
        internal static string IntervalKind {
            get {
                return ResourceManager.GetString("IntervalKind", resourceCulture);
            }
        }
        
        internal static string InterWarehouseShift {
            get {
                return ResourceManager.GetString("InterWarehouseShift", resourceCulture);
            }
        }
        
        internal static string InterWarehouseShifts {
            get {
                return ResourceManager.GetString("InterWarehouseShifts", resourceCulture);
            }
        }
        
        internal static string Invoice {
            get {
                return ResourceManager.GetString("Invoice", resourceCulture);
            }
        }
        
        internal static string Invoices {
            get {
                return ResourceManager.GetString("Invoices", resourceCulture);
            }
        }
        
        internal static string IsActive {
            get {
                return ResourceManager.GetString("IsActive", resourceCulture);
            }
        }
        
        internal static string IsCellPhone {
            get {
                return ResourceManager.GetString("IsCellPhone", resourceCulture);
            }
        }
        
        internal static string IsCurrent {
            get {
                return ResourceManager.GetString("IsCurrent", resourceCulture);
            }
        }
        
        internal static string IsFax {
            get {
                return ResourceManager.GetString("IsFax", resourceCulture);
            }
        }
        
        internal static string IsPhone {
            get {
                return ResourceManager.GetString("IsPhone", resourceCulture);
            }
        }
        
        internal static string IsProtected {
            get {
                return ResourceManager.GetString("IsProtected", resourceCulture);
            }
        }
        
        internal static string IsRemembered {
            get {
                return ResourceManager.GetString("IsRemembered", resourceCulture);
            }
        }
        
        internal static string IsSms {
            get {
                return ResourceManager.GetString("IsSms", resourceCulture);
            }
        }
        
        internal static string IsUnofficial {
            get {
                return ResourceManager.GetString("IsUnofficial", resourceCulture);
            }
        }
        
        internal static string Kind {
            get {
                return ResourceManager.GetString("Kind", resourceCulture);
            }
        }
        
        internal static string Liabilities {
            get {
                return ResourceManager.GetString("Liabilities", resourceCulture);
            }
        }
        
        internal static string LineLengthInChars {
            get {
                return ResourceManager.GetString("LineLengthInChars", resourceCulture);
            }
        }
        
        internal static string Logging {
            get {
                return ResourceManager.GetString("Logging", resourceCulture);
            }
        }
        
        internal static string Login {
            get {
                return ResourceManager.GetString("Login", resourceCulture);
            }
        }
        
        internal static string LoginData {
            get {
                return ResourceManager.GetString("LoginData", resourceCulture);
            }
        }
        
        internal static string Logout {
            get {
                return ResourceManager.GetString("Logout", resourceCulture);
            }
        }
        
        internal static string Logout1 {
            get {
                return ResourceManager.GetString("Logout1", resourceCulture);
            }
        }
        
        internal static string Mail {
            get {
                return ResourceManager.GetString("Mail", resourceCulture);
            }
        }
        
        internal static string MailBasicData {
            get {
                return ResourceManager.GetString("MailBasicData", resourceCulture);
            }
        }
        
        internal static string MaterialId {
            get {
                return ResourceManager.GetString("MaterialId", resourceCulture);
            }
        }
        
        internal static string Mine {
            get {
                return ResourceManager.GetString("Mine", resourceCulture);
            }
        }
        
        internal static string MobilePrinterId {
            get {
                return ResourceManager.GetString("MobilePrinterId", resourceCulture);
            }
        }
        
        internal static string MobilePrintSettingsVM_ToString_Parametry_wydruku {
            get {
                return ResourceManager.GetString("MobilePrintSettingsVM_ToString_Parametry_wydruku", resourceCulture);
            }
        }
        
        internal static string Move {
            get {
                return ResourceManager.GetString("Move", resourceCulture);
            }
        }
        
        internal static string MoveSelected {
            get {
                return ResourceManager.GetString("MoveSelected", resourceCulture);
            }
        }
        
        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        internal static string Navigate {
            get {
                return ResourceManager.GetString("Navigate", resourceCulture);
            }
        }
        
        internal static string NetPrice {
            get {
                return ResourceManager.GetString("NetPrice", resourceCulture);
            }
        }
        
        internal static string NetPriceCorrectionFormat {
            get {
                return ResourceManager.GetString("NetPriceCorrectionFormat", resourceCulture);
            }
        }
        
        internal static string NetPriceFormat {
            get {
                return ResourceManager.GetString("NetPriceFormat", resourceCulture);
            }
        }
        
        internal static string NetValue {
            get {
                return ResourceManager.GetString("NetValue", resourceCulture);
            }
        }
        
        internal static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        internal static string Notes {
            get {
                return ResourceManager.GetString("Notes", resourceCulture);
            }
        }
        
        internal static string NotificationOfIssue {
            get {
                return ResourceManager.GetString("NotificationOfIssue", resourceCulture);
            }
        }
        
        internal static string NotificationOfReception {
            get {
                return ResourceManager.GetString("NotificationOfReception", resourceCulture);
            }
        }
        
        internal static string NotificationsOfIssues {
            get {
                return ResourceManager.GetString("NotificationsOfIssues", resourceCulture);
            }
        }
        
        internal static string NotificationsOfReceptions {
            get {
                return ResourceManager.GetString("NotificationsOfReceptions", resourceCulture);
            }
        }
        
        internal static string NotPaid {
            get {
                return ResourceManager.GetString("NotPaid", resourceCulture);
            }
        }
        
        internal static string Number {
            get {
                return ResourceManager.GetString("Number", resourceCulture);
            }
        }
        
        internal static string ObjectFilesController_DeleteItems_Blad_podczas_usuwania_0_pozycji {
            get {
                return ResourceManager.GetString("ObjectFilesController_DeleteItems_Blad_podczas_usuwania_0_pozycji", resourceCulture);
            }
        }
        
        internal static string ObjectFilesController_DeleteItems_Blad_podczas_usuwania_0_z_1 {
            get {
                return ResourceManager.GetString("ObjectFilesController_DeleteItems_Blad_podczas_usuwania_0_z_1", resourceCulture);
            }
        }
        
        internal static string ObjectFilesController_DeleteItems_Czy_na_pewno_usunac {
            get {
                return ResourceManager.GetString("ObjectFilesController_DeleteItems_Czy_na_pewno_usunac", resourceCulture);
            }
        }
        
        internal static string ObjectFilesController_DeleteItems_Usuwanie {
            get {
                return ResourceManager.GetString("ObjectFilesController_DeleteItems_Usuwanie", resourceCulture);
            }
        }
        
        internal static string ObjectFilesController_DeleteItems_Usuwanie_0_z_1 {
            get {
                return ResourceManager.GetString("ObjectFilesController_DeleteItems_Usuwanie_0_z_1", resourceCulture);
            }
        }
        
        internal static string ObjectStatusVM_EmployeeId {
            get {
                return ResourceManager.GetString("ObjectStatusVM_EmployeeId", resourceCulture);
            }
        }
        
        internal static string Offer {
            get {
                return ResourceManager.GetString("Offer", resourceCulture);
            }
        }
        
        internal static string Offers {
            get {
                return ResourceManager.GetString("Offers", resourceCulture);
            }
        }
        
        internal static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        internal static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        internal static string Opened {
            get {
                return ResourceManager.GetString("Opened", resourceCulture);
            }
        }
        
        internal static string OpenOrCreateEventQuestionnaire {
            get {
                return ResourceManager.GetString("OpenOrCreateEventQuestionnaire", resourceCulture);
            }
        }
        
        internal static string OpenWebsite {
            get {
                return ResourceManager.GetString("OpenWebsite", resourceCulture);
            }
        }
        
        internal static string Order {
            get {
                return ResourceManager.GetString("Order", resourceCulture);
            }
        }
        
        internal static string OrderGeneralVM_ClosingDate {
            get {
                return ResourceManager.GetString("OrderGeneralVM_ClosingDate", resourceCulture);
            }
        }
        
        internal static string OrderGeneralVM_EndDate {
            get {
                return ResourceManager.GetString("OrderGeneralVM_EndDate", resourceCulture);
            }
        }
        
        internal static string OrderGeneralVM_ModelId {
            get {
                return ResourceManager.GetString("OrderGeneralVM_ModelId", resourceCulture);
            }
        }
        
        internal static string OrderGeneralVM_Place {
            get {
                return ResourceManager.GetString("OrderGeneralVM_Place", resourceCulture);
            }
        }
        
        internal static string OrderGeneralVM_Responsible {
            get {
                return ResourceManager.GetString("OrderGeneralVM_Responsible", resourceCulture);
            }
        }
        
        internal static string OrderGeneralVM_StartDate {
            get {
                return ResourceManager.GetString("OrderGeneralVM_StartDate", resourceCulture);
            }
        }
        
        internal static string OrderKind {
            get {
                return ResourceManager.GetString("OrderKind", resourceCulture);
            }
        }
        
        internal static string OrderKinds {
            get {
                return ResourceManager.GetString("OrderKinds", resourceCulture);
            }
        }
        
        internal static string OrderNumber {
            get {
                return ResourceManager.GetString("OrderNumber", resourceCulture);
            }
        }
        
        internal static string OrderPositionBasicVM_Order {
            get {
                return ResourceManager.GetString("OrderPositionBasicVM_Order", resourceCulture);
            }
        }
        
        internal static string Orders {
            get {
                return ResourceManager.GetString("Orders", resourceCulture);
            }
        }
        
        internal static string OrdersCaption {
            get {
                return ResourceManager.GetString("OrdersCaption", resourceCulture);
            }
        }
        
        internal static string OrdersReport {
            get {
                return ResourceManager.GetString("OrdersReport", resourceCulture);
            }
        }
        
        internal static string Other {
            get {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }
        
        internal static string OtherData {
            get {
                return ResourceManager.GetString("OtherData", resourceCulture);
            }
        }
        
        internal static string Outbox {
            get {
                return ResourceManager.GetString("Outbox", resourceCulture);
            }
        }
        
        internal static string OwnerName {
            get {
                return ResourceManager.GetString("OwnerName", resourceCulture);
            }
        }
        
        internal static string OwnOrder {
            get {
                return ResourceManager.GetString("OwnOrder", resourceCulture);
            }
        }
        
        internal static string OwnOrders {
            get {
                return ResourceManager.GetString("OwnOrders", resourceCulture);
            }
        }
        
        internal static string Paid {
            get {
                return ResourceManager.GetString("Paid", resourceCulture);
            }
        }
        
        internal static string ParentPosition {
            get {
                return ResourceManager.GetString("ParentPosition", resourceCulture);
            }
        }
        
        internal static string ParentPositionConverter {
            get {
                return ResourceManager.GetString("ParentPositionConverter", resourceCulture);
            }
        }
        
        internal static string PassOnCase {
            get {
                return ResourceManager.GetString("PassOnCase", resourceCulture);
            }
        }
        
        internal static string PaymentDate {
            get {
                return ResourceManager.GetString("PaymentDate", resourceCulture);
            }
        }
        
        internal static string PaymentFormId {
            get {
                return ResourceManager.GetString("PaymentFormId", resourceCulture);
            }
        }
        
        internal static string PaymentPeriod {
            get {
                return ResourceManager.GetString("PaymentPeriod", resourceCulture);
            }
        }
        
        internal static string Payments {
            get {
                return ResourceManager.GetString("Payments", resourceCulture);
            }
        }
        
        internal static string PaymentStatus {
            get {
                return ResourceManager.GetString("PaymentStatus", resourceCulture);
            }
        }
        
        internal static string People {
            get {
                return ResourceManager.GetString("People", resourceCulture);
            }
        }
        
        internal static string Period {
            get {
                return ResourceManager.GetString("Period", resourceCulture);
            }
        }
        
        internal static string PeriodBackwards {
            get {
                return ResourceManager.GetString("PeriodBackwards", resourceCulture);
            }
        }
        
        internal static string PeriodForward {
            get {
                return ResourceManager.GetString("PeriodForward", resourceCulture);
            }
        }
        
        internal static string PhoneNumber {
            get {
                return ResourceManager.GetString("PhoneNumber", resourceCulture);
            }
        }
        
        internal static string PhoneNumbers {
            get {
                return ResourceManager.GetString("PhoneNumbers", resourceCulture);
            }
        }
        
        internal static string Photos {
            get {
                return ResourceManager.GetString("Photos", resourceCulture);
            }
        }
        
        internal static string PKWiU {
            get {
                return ResourceManager.GetString("PKWiU", resourceCulture);
            }
        }
        
        internal static string Place {
            get {
                return ResourceManager.GetString("Place", resourceCulture);
            }
        }
        
        internal static string Planned {
            get {
                return ResourceManager.GetString("Planned", resourceCulture);
            }
        }
        
        internal static string PlannedDuration {
            get {
                return ResourceManager.GetString("PlannedDuration", resourceCulture);
            }
        }
        
        internal static string PlannedWorkedDuration {
            get {
                return ResourceManager.GetString("PlannedWorkedDuration", resourceCulture);
            }
        }
        
        internal static string Port {
            get {
                return ResourceManager.GetString("Port", resourceCulture);
            }
        }
        
        internal static string Position {
            get {
                return ResourceManager.GetString("Position", resourceCulture);
            }
        }
        
        internal static string Positions {
            get {
                return ResourceManager.GetString("Positions", resourceCulture);
            }
        }
        
        internal static string Potential {
            get {
                return ResourceManager.GetString("Potential", resourceCulture);
            }
        }
        
        internal static string PredefinedShortcutsDefinitionsVM_GetOrCreateDefinitions_Dodaj_0 {
            get {
                return ResourceManager.GetString("PredefinedShortcutsDefinitionsVM_GetOrCreateDefinitions_Dodaj_0", resourceCulture);
            }
        }
        
        internal static string PredefinedShortcutsDefinitionsVM_GetOrCreateDefinitions_Dodaj_dokument {
            get {
                return ResourceManager.GetString("PredefinedShortcutsDefinitionsVM_GetOrCreateDefinitions_Dodaj_dokument", resourceCulture);
            }
        }
        
        internal static string Preplanned {
            get {
                return ResourceManager.GetString("Preplanned", resourceCulture);
            }
        }
        
        internal static string Preview {
            get {
                return ResourceManager.GetString("Preview", resourceCulture);
            }
        }
        
        internal static string PriceGroupId {
            get {
                return ResourceManager.GetString("PriceGroupId", resourceCulture);
            }
        }
        
        internal static string PriceList {
            get {
                return ResourceManager.GetString("PriceList", resourceCulture);
            }
        }
        
        internal static string Prices {
            get {
                return ResourceManager.GetString("Prices", resourceCulture);
            }
        }
        
        internal static string Print {
            get {
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }
        
        internal static string PrintCashRegister {
            get {
                return ResourceManager.GetString("PrintCashRegister", resourceCulture);
            }
        }
        
        internal static string PrinterCommunicationProtocol_EscPos {
            get {
                return ResourceManager.GetString("PrinterCommunicationProtocol_EscPos", resourceCulture);
            }
        }
        
        internal static string PrinterInterface_Bluetooth {
            get {
                return ResourceManager.GetString("PrinterInterface_Bluetooth", resourceCulture);
            }
        }
        
        internal static string PrinterInterface_Preview {
            get {
                return ResourceManager.GetString("PrinterInterface_Preview", resourceCulture);
            }
        }
        
        internal static string Printers {
            get {
                return ResourceManager.GetString("Printers", resourceCulture);
            }
        }
        
        internal static string PrintPreviewVM_ToString_Podglad {
            get {
                return ResourceManager.GetString("PrintPreviewVM_ToString_Podglad", resourceCulture);
            }
        }
        
        internal static string Priorities {
            get {
                return ResourceManager.GetString("Priorities", resourceCulture);
            }
        }
        
        internal static string Priority {
            get {
                return ResourceManager.GetString("Priority", resourceCulture);
            }
        }
        
        internal static string Process {
            get {
                return ResourceManager.GetString("Process", resourceCulture);
            }
        }
        
        internal static string Processes {
            get {
                return ResourceManager.GetString("Processes", resourceCulture);
            }
        }
        
        internal static string Processing {
            get {
                return ResourceManager.GetString("Processing", resourceCulture);
            }
        }
        
        internal static string ProductionOrders {
            get {
                return ResourceManager.GetString("ProductionOrders", resourceCulture);
            }
        }
        
        internal static string Profiles {
            get {
                return ResourceManager.GetString("Profiles", resourceCulture);
            }
        }
        
        internal static string ProfileSettingsVM_IsMain {
            get {
                return ResourceManager.GetString("ProfileSettingsVM_IsMain", resourceCulture);
            }
        }
        
        internal static string ProfileVM_Code {
            get {
                return ResourceManager.GetString("ProfileVM_Code", resourceCulture);
            }
        }
        
        internal static string ProfileVM_IdentityPassword {
            get {
                return ResourceManager.GetString("ProfileVM_IdentityPassword", resourceCulture);
            }
        }
        
        internal static string ProForma {
            get {
                return ResourceManager.GetString("ProForma", resourceCulture);
            }
        }
        
        internal static string ProformaInvoice {
            get {
                return ResourceManager.GetString("ProformaInvoice", resourceCulture);
            }
        }
        
        internal static string ProformaInvoices {
            get {
                return ResourceManager.GetString("ProformaInvoices", resourceCulture);
            }
        }
        
        internal static string Project {
            get {
                return ResourceManager.GetString("Project", resourceCulture);
            }
        }
        
        internal static string ProjectName {
            get {
                return ResourceManager.GetString("ProjectName", resourceCulture);
            }
        }
        
        internal static string Projects {
            get {
                return ResourceManager.GetString("Projects", resourceCulture);
            }
        }
        
        internal static string Purchase {
            get {
                return ResourceManager.GetString("Purchase", resourceCulture);
            }
        }
        
        internal static string PurchaseDocuments {
            get {
                return ResourceManager.GetString("PurchaseDocuments", resourceCulture);
            }
        }
        
        internal static string Quantity {
            get {
                return ResourceManager.GetString("Quantity", resourceCulture);
            }
        }
        
        internal static string QuantityPrice {
            get {
                return ResourceManager.GetString("QuantityPrice", resourceCulture);
            }
        }
        
        internal static string QuestionnaireVM_Name {
            get {
                return ResourceManager.GetString("QuestionnaireVM_Name", resourceCulture);
            }
        }
        
        internal static string RealizationDocumentKindId {
            get {
                return ResourceManager.GetString("RealizationDocumentKindId", resourceCulture);
            }
        }
        
        internal static string RealizationState {
            get {
                return ResourceManager.GetString("RealizationState", resourceCulture);
            }
        }
        
        internal static string Receipt {
            get {
                return ResourceManager.GetString("Receipt", resourceCulture);
            }
        }
        
        internal static string Receipts {
            get {
                return ResourceManager.GetString("Receipts", resourceCulture);
            }
        }
        
        internal static string Receiver {
            get {
                return ResourceManager.GetString("Receiver", resourceCulture);
            }
        }
        
        internal static string ReceiverClient {
            get {
                return ResourceManager.GetString("ReceiverClient", resourceCulture);
            }
        }
        
        internal static string RecordCount {
            get {
                return ResourceManager.GetString("RecordCount", resourceCulture);
            }
        }
        
        internal static string RefreshByProductionExcel {
            get {
                return ResourceManager.GetString("RefreshByProductionExcel", resourceCulture);
            }
        }
        
        internal static string Registry {
            get {
                return ResourceManager.GetString("Registry", resourceCulture);
            }
        }
        
        internal static string Remained {
            get {
                return ResourceManager.GetString("Remained", resourceCulture);
            }
        }
        
        internal static string Reply {
            get {
                return ResourceManager.GetString("Reply", resourceCulture);
            }
        }
        
        internal static string Reports {
            get {
                return ResourceManager.GetString("Reports", resourceCulture);
            }
        }
        
        internal static string Request {
            get {
                return ResourceManager.GetString("Request", resourceCulture);
            }
        }
        
        internal static string Reset {
            get {
                return ResourceManager.GetString("Reset", resourceCulture);
            }
        }
        
        internal static string Sale {
            get {
                return ResourceManager.GetString("Sale", resourceCulture);
            }
        }
        
        internal static string SaleDocuments {
            get {
                return ResourceManager.GetString("SaleDocuments", resourceCulture);
            }
        }
        
        internal static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        internal static string Save1 {
            get {
                return ResourceManager.GetString("Save1", resourceCulture);
            }
        }
        
        internal static string SelectArticle {
            get {
                return ResourceManager.GetString("SelectArticle", resourceCulture);
            }
        }
        
        internal static string SelectArticleGroup {
            get {
                return ResourceManager.GetString("SelectArticleGroup", resourceCulture);
            }
        }
        
        internal static string SelectBranch {
            get {
                return ResourceManager.GetString("SelectBranch", resourceCulture);
            }
        }
        
        internal static string SelectClient {
            get {
                return ResourceManager.GetString("SelectClient", resourceCulture);
            }
        }
        
        internal static string SelectCountry {
            get {
                return ResourceManager.GetString("SelectCountry", resourceCulture);
            }
        }
        
        internal static string SelectCurrency {
            get {
                return ResourceManager.GetString("SelectCurrency", resourceCulture);
            }
        }
        
        internal static string SelectDatesRange {
            get {
                return ResourceManager.GetString("SelectDatesRange", resourceCulture);
            }
        }
        
        internal static string SelectDocument {
            get {
                return ResourceManager.GetString("SelectDocument", resourceCulture);
            }
        }
        
        internal static string SelectEmailAddress {
            get {
                return ResourceManager.GetString("SelectEmailAddress", resourceCulture);
            }
        }
        
        internal static string SelectEmployee {
            get {
                return ResourceManager.GetString("SelectEmployee", resourceCulture);
            }
        }
        
        internal static string SelectEvent {
            get {
                return ResourceManager.GetString("SelectEvent", resourceCulture);
            }
        }
        
        internal static string SelectEventKind {
            get {
                return ResourceManager.GetString("SelectEventKind", resourceCulture);
            }
        }
        
        internal static string SelectFile {
            get {
                return ResourceManager.GetString("SelectFile", resourceCulture);
            }
        }
        
        internal static string SelectMoveRange {
            get {
                return ResourceManager.GetString("SelectMoveRange", resourceCulture);
            }
        }
        
        internal static string SelectObject {
            get {
                return ResourceManager.GetString("SelectObject", resourceCulture);
            }
        }
        
        internal static string SelectOrderPosition {
            get {
                return ResourceManager.GetString("SelectOrderPosition", resourceCulture);
            }
        }
        
        internal static string SelectPaymentForm {
            get {
                return ResourceManager.GetString("SelectPaymentForm", resourceCulture);
            }
        }
        
        internal static string SelectPhoneNumber {
            get {
                return ResourceManager.GetString("SelectPhoneNumber", resourceCulture);
            }
        }
        
        internal static string SelectPicture {
            get {
                return ResourceManager.GetString("SelectPicture", resourceCulture);
            }
        }
        
        internal static string SelectPriceGroup {
            get {
                return ResourceManager.GetString("SelectPriceGroup", resourceCulture);
            }
        }
        
        internal static string SelectRegion {
            get {
                return ResourceManager.GetString("SelectRegion", resourceCulture);
            }
        }
        
        internal static string SelectResource {
            get {
                return ResourceManager.GetString("SelectResource", resourceCulture);
            }
        }
        
        internal static string SelectUnit {
            get {
                return ResourceManager.GetString("SelectUnit", resourceCulture);
            }
        }
        
        internal static string SelectVatRate {
            get {
                return ResourceManager.GetString("SelectVatRate", resourceCulture);
            }
        }
        
        internal static string SelectWarehouse {
            get {
                return ResourceManager.GetString("SelectWarehouse", resourceCulture);
            }
        }
        
        internal static string Sell {
            get {
                return ResourceManager.GetString("Sell", resourceCulture);
            }
        }
        
        internal static string SendByChat {
            get {
                return ResourceManager.GetString("SendByChat", resourceCulture);
            }
        }
        
        internal static string SendEmail {
            get {
                return ResourceManager.GetString("SendEmail", resourceCulture);
            }
        }
        
        internal static string SendEntityLinkByChat_Employee {
            get {
                return ResourceManager.GetString("SendEntityLinkByChat_Employee", resourceCulture);
            }
        }
        
        internal static string SendEntityLinkByChat_Message {
            get {
                return ResourceManager.GetString("SendEntityLinkByChat_Message", resourceCulture);
            }
        }
        
        internal static string SendEntityLinkByChat_Send_Nie_wybrano_odbiorcy {
            get {
                return ResourceManager.GetString("SendEntityLinkByChat_Send_Nie_wybrano_odbiorcy", resourceCulture);
            }
        }
        
        internal static string SendEntityLinkByChat_ToString_Wyslij_chatem {
            get {
                return ResourceManager.GetString("SendEntityLinkByChat_ToString_Wyslij_chatem", resourceCulture);
            }
        }
        
        internal static string Sender {
            get {
                return ResourceManager.GetString("Sender", resourceCulture);
            }
        }
        
        internal static string SendSms {
            get {
                return ResourceManager.GetString("SendSms", resourceCulture);
            }
        }
        
        internal static string SentDate {
            get {
                return ResourceManager.GetString("SentDate", resourceCulture);
            }
        }
        
        internal static string ServiceOrders {
            get {
                return ResourceManager.GetString("ServiceOrders", resourceCulture);
            }
        }
        
        internal static string SetPriority {
            get {
                return ResourceManager.GetString("SetPriority", resourceCulture);
            }
        }
        
        internal static string SetStatus {
            get {
                return ResourceManager.GetString("SetStatus", resourceCulture);
            }
        }
        
        internal static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        internal static string Settlement {
            get {
                return ResourceManager.GetString("Settlement", resourceCulture);
            }
        }
        
        internal static string SettlementDate {
            get {
                return ResourceManager.GetString("SettlementDate", resourceCulture);
            }
        }
        
        internal static string ShowClientsPeopleFilters {
            get {
                return ResourceManager.GetString("ShowClientsPeopleFilters", resourceCulture);
            }
        }
        
        internal static string ShowDocumentsFilters {
            get {
                return ResourceManager.GetString("ShowDocumentsFilters", resourceCulture);
            }
        }
        
        internal static string ShowEventGpsHistory {
            get {
                return ResourceManager.GetString("ShowEventGpsHistory", resourceCulture);
            }
        }
        
        internal static string ShowEventsFilters {
            get {
                return ResourceManager.GetString("ShowEventsFilters", resourceCulture);
            }
        }
        
        internal static string ShowFilter {
            get {
                return ResourceManager.GetString("ShowFilter", resourceCulture);
            }
        }
        
        internal static string ShowRealizationReport {
            get {
                return ResourceManager.GetString("ShowRealizationReport", resourceCulture);
            }
        }
        
        internal static string ShowReceivers {
            get {
                return ResourceManager.GetString("ShowReceivers", resourceCulture);
            }
        }
        
        internal static string ShowSummary {
            get {
                return ResourceManager.GetString("ShowSummary", resourceCulture);
            }
        }
        
        internal static string ShowZeroStates {
            get {
                return ResourceManager.GetString("ShowZeroStates", resourceCulture);
            }
        }
        
        internal static string Start {
            get {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }
        
        internal static string StartDate {
            get {
                return ResourceManager.GetString("StartDate", resourceCulture);
            }
        }
        
        internal static string StartDateTime {
            get {
                return ResourceManager.GetString("StartDateTime", resourceCulture);
            }
        }
        
        internal static string StartingWork {
            get {
                return ResourceManager.GetString("StartingWork", resourceCulture);
            }
        }
        
        internal static string StartWork {
            get {
                return ResourceManager.GetString("StartWork", resourceCulture);
            }
        }
        
        internal static string StateOrProvinceId {
            get {
                return ResourceManager.GetString("StateOrProvinceId", resourceCulture);
            }
        }
        
        internal static string States {
            get {
                return ResourceManager.GetString("States", resourceCulture);
            }
        }
        
        internal static string StatusId {
            get {
                return ResourceManager.GetString("StatusId", resourceCulture);
            }
        }
        
        internal static string StoppingWork {
            get {
                return ResourceManager.GetString("StoppingWork", resourceCulture);
            }
        }
        
        internal static string StopWork {
            get {
                return ResourceManager.GetString("StopWork", resourceCulture);
            }
        }
        
        internal static string Storno {
            get {
                return ResourceManager.GetString("Storno", resourceCulture);
            }
        }
        
        internal static string StrangeNumber {
            get {
                return ResourceManager.GetString("StrangeNumber", resourceCulture);
            }
        }
        
        internal static string Street {
            get {
                return ResourceManager.GetString("Street", resourceCulture);
            }
        }
        
        internal static string Subject {
            get {
                return ResourceManager.GetString("Subject", resourceCulture);
            }
        }
        
        internal static string Summary {
            get {
                return ResourceManager.GetString("Summary", resourceCulture);
            }
        }
        
        internal static string Supervisor {
            get {
                return ResourceManager.GetString("Supervisor", resourceCulture);
            }
        }
        
        internal static string SupervisorId {
            get {
                return ResourceManager.GetString("SupervisorId", resourceCulture);
            }
        }
        
        internal static string SupplierCode {
            get {
                return ResourceManager.GetString("SupplierCode", resourceCulture);
            }
        }
        
        internal static string SupplierName {
            get {
                return ResourceManager.GetString("SupplierName", resourceCulture);
            }
        }
        
        internal static string Surname {
            get {
                return ResourceManager.GetString("Surname", resourceCulture);
            }
        }
        
        internal static string SurplusX {
            get {
                return ResourceManager.GetString("SurplusX", resourceCulture);
            }
        }
        
        internal static string SurplusY {
            get {
                return ResourceManager.GetString("SurplusY", resourceCulture);
            }
        }
        
        internal static string SurplusZ {
            get {
                return ResourceManager.GetString("SurplusZ", resourceCulture);
            }
        }
        
        internal static string Suspended {
            get {
                return ResourceManager.GetString("Suspended", resourceCulture);
            }
        }
        
        internal static string SwitchToCalendarView {
            get {
                return ResourceManager.GetString("SwitchToCalendarView", resourceCulture);
            }
        }
        
        internal static string SwitchToPriorityView {
            get {
                return ResourceManager.GetString("SwitchToPriorityView", resourceCulture);
            }
        }
        
        internal static string Synchronization {
            get {
                return ResourceManager.GetString("Synchronization", resourceCulture);
            }
        }
        
        internal static string Synchronize {
            get {
                return ResourceManager.GetString("Synchronize", resourceCulture);
            }
        }
        
        internal static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        internal static string Topic {
            get {
                return ResourceManager.GetString("Topic", resourceCulture);
            }
        }
        
        internal static string TryRecognizeUnknownPhoneNumbers {
            get {
                return ResourceManager.GetString("TryRecognizeUnknownPhoneNumbers", resourceCulture);
            }
        }
        
        internal static string UnitId {
            get {
                return ResourceManager.GetString("UnitId", resourceCulture);
            }
        }
        
        internal static string UniversalSearch {
            get {
                return ResourceManager.GetString("UniversalSearch", resourceCulture);
            }
        }
        
        internal static string Unspecified {
            get {
                return ResourceManager.GetString("Unspecified", resourceCulture);
            }
        }
        
        internal static string UntilToday {
            get {
                return ResourceManager.GetString("UntilToday", resourceCulture);
            }
        }
        
        internal static string Url {
            get {
                return ResourceManager.GetString("Url", resourceCulture);
            }
        }
        
        internal static string UseDefaultVatBuy {
            get {
                return ResourceManager.GetString("UseDefaultVatBuy", resourceCulture);
            }
        }
        
        internal static string UseDefaultVatSell {
            get {
                return ResourceManager.GetString("UseDefaultVatSell", resourceCulture);
            }
        }
        
        internal static string UserFields {
            get {
                return ResourceManager.GetString("UserFields", resourceCulture);
            }
        }
        
        internal static string Values {
            get {
                return ResourceManager.GetString("Values", resourceCulture);
            }
        }
        
        internal static string Vat {
            get {
                return ResourceManager.GetString("Vat", resourceCulture);
            }
        }
        
        internal static string VatBuy {
            get {
                return ResourceManager.GetString("VatBuy", resourceCulture);
            }
        }
        
        internal static string VatSell {
            get {
                return ResourceManager.GetString("VatSell", resourceCulture);
            }
        }
        
        internal static string VatValue {
            get {
                return ResourceManager.GetString("VatValue", resourceCulture);
            }
        }
        
        internal static string AllarenUserName {
            get {
                return ResourceManager.GetString("AllarenUserName", resourceCulture);
            }
        }
        
        internal static string AllarenUserPassword {
            get {
                return ResourceManager.GetString("AllarenUserPassword", resourceCulture);
            }
        }
        
        internal static string Warehouse {
            get {
                return ResourceManager.GetString("Warehouse", resourceCulture);
            }
        }
        
        internal static string WarehouseDocuments {
            get {
                return ResourceManager.GetString("WarehouseDocuments", resourceCulture);
            }
        }
        
        internal static string WarehouseId {
            get {
                return ResourceManager.GetString("WarehouseId", resourceCulture);
            }
        }
        
        internal static string WebsiteAddress {
            get {
                return ResourceManager.GetString("WebsiteAddress", resourceCulture);
            }
        }
        
        internal static string WorkedDuration {
            get {
                return ResourceManager.GetString("WorkedDuration", resourceCulture);
            }
        }
        
        internal static string Works {
            get {
                return ResourceManager.GetString("Works", resourceCulture);
            }
        }
        
        internal static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        internal static string ZipOrPostalCode {
            get {
                return ResourceManager.GetString("ZipOrPostalCode", resourceCulture);
            }
        }
    }
}
