-- Profile database (one per profile), version 1.
-- The tables and columns of the [Table] entities and the *Table classes of TalteZa.Entities,
-- and the columns that the repositories' own SQL reads (tb_article_state.mobile_used), and the triggers that keep
-- the sums of a document made offline (after tb_document_position) and the stock such documents take (mobile_used).
-- Ids come from the server or, for records made offline, from the app (negative ids).

-- AlternativeUnit, AlternativeUnitTable
CREATE TABLE IF NOT EXISTS tb_alternative_unit (
    id INTEGER PRIMARY KEY,
    article_id INTEGER NOT NULL DEFAULT 0,
    unit_id INTEGER NOT NULL DEFAULT 0,
    numerator NUMERIC NOT NULL DEFAULT 0,
    denominator NUMERIC NOT NULL DEFAULT 0
);

-- Article, ArticleTable
CREATE TABLE IF NOT EXISTS tb_article (
    id INTEGER PRIMARY KEY,
    flag INTEGER NOT NULL DEFAULT 0,
    code TEXT,
    name TEXT,
    supplier_code TEXT,
    supplier_name TEXT,
    kind INTEGER,
    ean TEXT,
    unit_id INTEGER NOT NULL DEFAULT 0,
    group1_id INTEGER NOT NULL DEFAULT 0,
    group2_id INTEGER NOT NULL DEFAULT 0,
    index_type INTEGER NOT NULL DEFAULT 0,
    index_id INTEGER,
    index_sufix TEXT,
    sell_vat_rate_type INTEGER NOT NULL DEFAULT 0,
    sell_vat_rate_percent NUMERIC NOT NULL DEFAULT 0,
    buy_vat_rate_type INTEGER NOT NULL DEFAULT 0,
    buy_vat_rate_percent NUMERIC NOT NULL DEFAULT 0,
    description TEXT,
    kgo_net_price NUMERIC NOT NULL DEFAULT 0,
    average_price NUMERIC,
    last_purchase_price NUMERIC,
    last_purchase_price_currency_id INTEGER,
    last_acquire_price NUMERIC,
    base_price NUMERIC NOT NULL DEFAULT 0,
    base_price_currency_id INTEGER NOT NULL DEFAULT 0,
    default_price NUMERIC NOT NULL DEFAULT 0,
    default_price_currency_id INTEGER NOT NULL DEFAULT 0,
    feature1_name TEXT,
    feature1_value TEXT,
    feature2_name TEXT,
    feature2_value TEXT,
    feature3_name TEXT,
    feature3_value TEXT,
    feature4_name TEXT,
    feature4_value TEXT,
    feature5_name TEXT,
    feature5_value TEXT,
    feature6_name TEXT,
    feature6_value TEXT,
    activity INTEGER
);

-- ArticleCharacteristic, ArticleCharacteristicTable
CREATE TABLE IF NOT EXISTS tb_article_characteristic (
    id INTEGER PRIMARY KEY,
    article_id INTEGER NOT NULL DEFAULT 0,
    client_id INTEGER NOT NULL DEFAULT 0,
    unit_id INTEGER,
    code TEXT,
    name TEXT
);

-- ArticleGroup, ArticleGroupTable
CREATE TABLE IF NOT EXISTS tb_article_group (
    id INTEGER NOT NULL,
    kind_id INTEGER NOT NULL,
    code TEXT,
    name TEXT,
    parent_id INTEGER,
    PRIMARY KEY (id, kind_id)
);

-- ArticlePrice, ArticlePriceTable
CREATE TABLE IF NOT EXISTS tb_article_price (
    id INTEGER PRIMARY KEY,
    article_id INTEGER NOT NULL DEFAULT 0,
    price_group_id INTEGER NOT NULL DEFAULT 0,
    currency_id INTEGER,
    net NUMERIC NOT NULL DEFAULT 0,
    gross NUMERIC NOT NULL DEFAULT 0,
    flag INTEGER NOT NULL DEFAULT 0
);

-- ArticleState, ArticleStateTable
CREATE TABLE IF NOT EXISTS tb_article_state (
    id INTEGER PRIMARY KEY,
    article_id INTEGER NOT NULL DEFAULT 0,
    warehouse_id INTEGER NOT NULL DEFAULT 0,
    quantity_real NUMERIC NOT NULL DEFAULT 0,
    quantity_trader NUMERIC NOT NULL DEFAULT 0,
    request NUMERIC NOT NULL DEFAULT 0,
    expected NUMERIC NOT NULL DEFAULT 0,
    mobile_used NUMERIC NOT NULL DEFAULT 0
);

-- Attachment, AttachmentTable
CREATE TABLE IF NOT EXISTS tb_attachment (
    id INTEGER PRIMARY KEY,
    flag INTEGER NOT NULL DEFAULT 0,
    name TEXT,
    type INTEGER NOT NULL DEFAULT 0,
    content TEXT,
    object_id INTEGER NOT NULL DEFAULT 0,
    object_data_type INTEGER NOT NULL DEFAULT 0,
    owner_id INTEGER NOT NULL DEFAULT 0,
    owner_data_type INTEGER NOT NULL DEFAULT 0
);

-- BankRegister, BankRegisterTable
CREATE TABLE IF NOT EXISTS tb_bankregister (
    id INTEGER PRIMARY KEY,
    name TEXT,
    code TEXT,
    type INTEGER NOT NULL DEFAULT 0,
    default_ INTEGER NOT NULL DEFAULT 0
);

-- BasicData, BasicDataTable
CREATE TABLE IF NOT EXISTS tb_basic_data (
    id INTEGER NOT NULL,
    data_type INTEGER NOT NULL,
    code TEXT,
    name TEXT,
    PRIMARY KEY (id, data_type)
);

-- CashRegister, CashRegisterTable
CREATE TABLE IF NOT EXISTS tb_cashregister (
    id INTEGER PRIMARY KEY,
    registryId INTEGER NOT NULL DEFAULT 0,
    number TEXT,
    amount NUMERIC NOT NULL DEFAULT 0,
    entry_date DATETIME,
    description TEXT,
    client_id INTEGER,
    currency_id INTEGER NOT NULL DEFAULT 0,
    payment_form_id INTEGER NOT NULL DEFAULT 0,
    remained NUMERIC NOT NULL DEFAULT 0,
    document_id INTEGER,
    synchronization_date DATETIME,
    storno INTEGER,
    type INTEGER NOT NULL DEFAULT 0,
    creator_id INTEGER NOT NULL DEFAULT 0,
    course NUMERIC NOT NULL DEFAULT 0,
    state INTEGER NOT NULL DEFAULT 0,
    posted INTEGER,
    infix TEXT,
    short_number INTEGER
);

-- ChatNotificationInfo, ChatNotificationInfoTable
CREATE TABLE IF NOT EXISTS tb_chatnotificationinfo (
    id INTEGER PRIMARY KEY,
    last_checked_id INTEGER,
    last_checked_date DATETIME
);

-- Client, ClientTable
CREATE TABLE IF NOT EXISTS tb_client (
    id INTEGER PRIMARY KEY,
    flag INTEGER NOT NULL DEFAULT 0,
    code TEXT,
    name TEXT,
    forename TEXT,
    surname TEXT,
    identity_document_number TEXT,
    identity_document_issuer TEXT,
    identity_document_issue_date DATETIME,
    status INTEGER,
    kind_id INTEGER NOT NULL DEFAULT 0,
    nip TEXT,
    regon TEXT,
    address_street TEXT,
    address_building_number TEXT,
    address_apartment_number TEXT,
    address_zip_or_postal_code TEXT,
    address_city TEXT,
    address_state_or_province_id INTEGER NOT NULL DEFAULT 0,
    address_country_id INTEGER NOT NULL DEFAULT 0,
    phone_number TEXT,
    email_address TEXT,
    website_address TEXT,
    price_group_id INTEGER NOT NULL DEFAULT 0,
    payment_form_id INTEGER NOT NULL DEFAULT 0,
    discount NUMERIC,
    credit_limit NUMERIC,
    liabilities NUMERIC NOT NULL DEFAULT 0,
    default_exportation INTEGER NOT NULL DEFAULT 0,
    payment_period INTEGER NOT NULL DEFAULT 0,
    employee_found_id INTEGER NOT NULL DEFAULT 0,
    employee_attendant_id INTEGER NOT NULL DEFAULT 0,
    currency_id INTEGER,
    description TEXT,
    credit_limit_to_use NUMERIC NOT NULL DEFAULT 0,
    payer_id INTEGER,
    payer_name TEXT,
    payer_nip TEXT,
    payer_address TEXT,
    payer_address_city TEXT,
    payer_address_postal_code TEXT,
    payer_price_group_id INTEGER,
    payer_payment_form_id INTEGER,
    payer_payment_period INTEGER,
    payer_currency_id INTEGER,
    payer_discount NUMERIC,
    payer_kind_id INTEGER,
    receiver_id INTEGER,
    receiver_name TEXT,
    receiver_nip TEXT,
    receiver_address TEXT,
    receiver_address_city TEXT,
    receiver_address_postal_code TEXT
);

-- ClientGroup
CREATE TABLE IF NOT EXISTS tb_client_group (
    id INTEGER PRIMARY KEY,
    code TEXT,
    name TEXT,
    parent_id INTEGER
);

-- ClientPerson, ClientPersonTable
CREATE TABLE IF NOT EXISTS tb_client_person (
    id INTEGER PRIMARY KEY,
    flag INTEGER NOT NULL DEFAULT 0,
    default_client_id INTEGER,
    forename TEXT,
    surname TEXT,
    email_address TEXT,
    phone_number TEXT,
    description TEXT
);

-- ClientPersonConnection, ClientPersonConnectionTable
CREATE TABLE IF NOT EXISTS tb_client_person_connection (
    client_id INTEGER NOT NULL,
    client_person_id INTEGER NOT NULL,
    flag INTEGER NOT NULL DEFAULT 0,
    position TEXT,
    title TEXT,
    influence_on_decision_id INTEGER,
    PRIMARY KEY (client_id, client_person_id)
);

-- Currency, CurrencyTable
CREATE TABLE IF NOT EXISTS tb_currency (
    id INTEGER PRIMARY KEY,
    code TEXT,
    name TEXT,
    exchange NUMERIC NOT NULL DEFAULT 0
);

-- Document, DocumentTable
CREATE TABLE IF NOT EXISTS tb_document (
    id INTEGER PRIMARY KEY,
    flag INTEGER NOT NULL DEFAULT 0,
    full_number TEXT,
    strange_number TEXT,
    order_number TEXT,
    number INTEGER,
    series TEXT,
    year INTEGER,
    prefix TEXT,
    date1 DATETIME,
    date2 DATETIME,
    payment_date DATETIME,
    net_value NUMERIC NOT NULL DEFAULT 0,
    net_value_main_currency NUMERIC GENERATED ALWAYS AS (net_value * currency_exchange) VIRTUAL,
    gross_value NUMERIC NOT NULL DEFAULT 0,
    vat_value NUMERIC NOT NULL DEFAULT 0,
    paid_value NUMERIC NOT NULL DEFAULT 0,
    kind_id INTEGER NOT NULL DEFAULT 0,
    realization_document_kind_id INTEGER,
    warehouse_id INTEGER NOT NULL DEFAULT 0,
    branch_id INTEGER NOT NULL DEFAULT 0,
    buyer_client_id INTEGER,
    receiver_client_id INTEGER,
    payment_form_id INTEGER NOT NULL DEFAULT 0,
    price_group_id INTEGER NOT NULL DEFAULT 0,
    currency_id INTEGER NOT NULL DEFAULT 0,
    currency_exchange NUMERIC NOT NULL DEFAULT 0,
    trader_id INTEGER NOT NULL DEFAULT 0,
    price_correction_id INTEGER,
    order_id INTEGER,
    status_id INTEGER,
    description TEXT,
    buyer_client_name TEXT,
    buyer_client_nip TEXT,
    buyer_client_address TEXT,
    buyer_client_address_city TEXT,
    buyer_client_address_zip_or_postal_code TEXT,
    receiver_client_name TEXT,
    receiver_client_nip TEXT,
    receiver_client_address TEXT,
    receiver_client_address_city TEXT,
    receiver_client_address_zip_or_postal_code TEXT
);

-- DocumentKind, DocumentKindTable
CREATE TABLE IF NOT EXISTS tb_document_kind (
    id INTEGER PRIMARY KEY,
    flag INTEGER NOT NULL DEFAULT 0,
    code TEXT,
    name TEXT,
    logic_settings TEXT,
    value_settings TEXT
);

-- DocumentNumber, DocumentNumberTable
CREATE TABLE IF NOT EXISTS tb_document_number (
    pattern TEXT PRIMARY KEY,
    first_number INTEGER NOT NULL DEFAULT 0,
    next_number INTEGER NOT NULL DEFAULT 0
);

-- DocumentPosition, DocumentPositionTable
CREATE TABLE IF NOT EXISTS tb_document_position (
    id INTEGER PRIMARY KEY,
    flag INTEGER NOT NULL DEFAULT 0,
    document_id INTEGER NOT NULL DEFAULT 0,
    article_id INTEGER NOT NULL DEFAULT 0,
    name TEXT,
    quantity NUMERIC NOT NULL DEFAULT 0,
    unit_id INTEGER NOT NULL DEFAULT 0,
    net_base_price NUMERIC NOT NULL DEFAULT 0,
    discount_percent NUMERIC NOT NULL DEFAULT 0,
    vat_rate_percent NUMERIC NOT NULL DEFAULT 0,
    net_price NUMERIC NOT NULL DEFAULT 0,
    gross_price NUMERIC NOT NULL DEFAULT 0,
    net_price_document_currency NUMERIC NOT NULL DEFAULT 0,
    gross_price_document_currency NUMERIC NOT NULL DEFAULT 0,
    net_value NUMERIC NOT NULL DEFAULT 0,
    gross_value NUMERIC NOT NULL DEFAULT 0,
    net_value_document_currency NUMERIC NOT NULL DEFAULT 0,
    gross_value_document_currency NUMERIC NOT NULL DEFAULT 0,
    currency_id INTEGER NOT NULL DEFAULT 0,
    currency_exchange NUMERIC NOT NULL DEFAULT 0,
    serial_number TEXT,
    order_number TEXT,
    expiration_date DATETIME,
    realization_date DATETIME,
    status_id INTEGER,
    source_id INTEGER,
    description TEXT
);

-- A document made offline (id < 0) holds the sums of its positions in its currency, as the server gives a synchronized
-- one its own (the card, the list and DocumentOfflineRepository.GetCreditLimit read them): a change of its positions
-- updates its header, and each update of its header sums them again.
CREATE TRIGGER IF NOT EXISTS tr_document_sums AFTER UPDATE ON tb_document WHEN NEW.id < 0 BEGIN
    UPDATE tb_document SET (net_value, gross_value, vat_value) = (SELECT TOTAL(net_value_document_currency),
        TOTAL(gross_value_document_currency), TOTAL(gross_value_document_currency - net_value_document_currency)
        FROM tb_document_position WHERE document_id = NEW.id) WHERE id = NEW.id;
END;
CREATE TRIGGER IF NOT EXISTS tr_document_position_insert AFTER INSERT ON tb_document_position WHEN NEW.document_id < 0 BEGIN
    UPDATE tb_document SET id = id WHERE id = NEW.document_id;
END;
CREATE TRIGGER IF NOT EXISTS tr_document_position_update AFTER UPDATE ON tb_document_position WHEN NEW.document_id < 0 BEGIN
    UPDATE tb_document SET id = id WHERE id = NEW.document_id;
END;
CREATE TRIGGER IF NOT EXISTS tr_document_position_delete AFTER DELETE ON tb_document_position WHEN OLD.document_id < 0 BEGIN
    UPDATE tb_document SET id = id WHERE id = OLD.document_id;
END;

-- The stock that the documents made offline take (the app reads quantity_trader - mobile_used, and DocumentPositionVM
-- checks a position against it): an article's mobile_used in a warehouse is the total of the positions of the mobile
-- documents (id < 0) in that warehouse of the kinds that check it (invoice, external and internal issue, shift, receipt).
-- A change of such a position or document touches the states of its articles (a new state touches itself), and each
-- such update of a state sums them again; synchronized and example data keep their 0.
CREATE TRIGGER IF NOT EXISTS tr_article_state_mobile_used AFTER UPDATE OF mobile_used ON tb_article_state BEGIN
    UPDATE tb_article_state SET mobile_used = (SELECT TOTAL(p.quantity) FROM tb_document_position p
        JOIN tb_document d ON d.id = p.document_id WHERE d.id < 0 AND d.kind_id IN (1, 2, 4, 6, 7)
        AND p.article_id = NEW.article_id AND d.warehouse_id = NEW.warehouse_id) WHERE id = NEW.id;
END;
CREATE TRIGGER IF NOT EXISTS tr_state_position_insert AFTER INSERT ON tb_document_position WHEN NEW.document_id < 0 BEGIN
    UPDATE tb_article_state SET mobile_used = mobile_used WHERE article_id = NEW.article_id;
END;
CREATE TRIGGER IF NOT EXISTS tr_state_position_update AFTER UPDATE ON tb_document_position
    WHEN OLD.document_id < 0 OR NEW.document_id < 0 BEGIN
    UPDATE tb_article_state SET mobile_used = mobile_used WHERE article_id IN (OLD.article_id, NEW.article_id);
END;
CREATE TRIGGER IF NOT EXISTS tr_state_position_delete AFTER DELETE ON tb_document_position WHEN OLD.document_id < 0 BEGIN
    UPDATE tb_article_state SET mobile_used = mobile_used WHERE article_id = OLD.article_id;
END;
CREATE TRIGGER IF NOT EXISTS tr_state_document_update AFTER UPDATE ON tb_document WHEN OLD.id < 0 OR NEW.id < 0 BEGIN
    UPDATE tb_article_state SET mobile_used = mobile_used
        WHERE article_id IN (SELECT article_id FROM tb_document_position WHERE document_id IN (OLD.id, NEW.id));
END;
CREATE TRIGGER IF NOT EXISTS tr_state_document_delete AFTER DELETE ON tb_document WHEN OLD.id < 0 BEGIN
    UPDATE tb_article_state SET mobile_used = mobile_used
        WHERE article_id IN (SELECT article_id FROM tb_document_position WHERE document_id = OLD.id);
END;
CREATE TRIGGER IF NOT EXISTS tr_state_insert AFTER INSERT ON tb_article_state BEGIN
    UPDATE tb_article_state SET mobile_used = mobile_used WHERE id = NEW.id;
END;

-- EmailAddress, EmailAddressTable
CREATE TABLE IF NOT EXISTS tb_email_address (
    id INTEGER PRIMARY KEY,
    flag INTEGER NOT NULL DEFAULT 0,
    connected_object_data_type INTEGER NOT NULL DEFAULT 0,
    connected_object_id INTEGER NOT NULL DEFAULT 0,
    address TEXT,
    notes TEXT
);

-- Event, EventTable
CREATE TABLE IF NOT EXISTS tb_event (
    id INTEGER PRIMARY KEY,
    flag INTEGER NOT NULL DEFAULT 0,
    case_id INTEGER,
    realization_state INTEGER NOT NULL DEFAULT 0,
    start DATETIME,
    finish DATETIME,
    deadline DATETIME,
    topic TEXT,
    description TEXT,
    place TEXT,
    client_id INTEGER,
    client_person_id INTEGER,
    order_id INTEGER,
    kind_id INTEGER NOT NULL DEFAULT 0,
    creator_id INTEGER NOT NULL DEFAULT 0,
    owner_employee_id INTEGER,
    owner_department_id INTEGER,
    owner_role_id INTEGER,
    owner_type INTEGER NOT NULL DEFAULT 0,
    priority INTEGER,
    number TEXT,
    mail_id INTEGER,
    is_important INTEGER,
    is_confirmed INTEGER,
    is_in_person INTEGER,
    is_away INTEGER,
    is_on_b2b INTEGER,
    mail_was_read INTEGER
);

-- EventKind, EventKindTable
CREATE TABLE IF NOT EXISTS tb_event_kind (
    id INTEGER PRIMARY KEY,
    flag INTEGER NOT NULL DEFAULT 0,
    code TEXT,
    name TEXT,
    logic_settings TEXT,
    value_settings TEXT,
    has_separate_window INTEGER NOT NULL DEFAULT 0,
    window_name TEXT,
    icon_name TEXT,
    flag_is_important_read_only INTEGER NOT NULL DEFAULT 0,
    flag_is_dynamic_read_only INTEGER NOT NULL DEFAULT 0,
    flag_is_confirmed_read_only INTEGER NOT NULL DEFAULT 0,
    flag_is_in_person_read_only INTEGER NOT NULL DEFAULT 0,
    flag_is_away_read_only INTEGER NOT NULL DEFAULT 0
);

-- EventReference, EventReferenceTable
CREATE TABLE IF NOT EXISTS tb_event_reference (
    id INTEGER PRIMARY KEY,
    event_id INTEGER NOT NULL DEFAULT 0,
    ref_id INTEGER NOT NULL DEFAULT 0,
    ref_type INTEGER NOT NULL DEFAULT 0
);

-- IgnoredPhoneNumber, IgnoredPhoneNumberTable
CREATE TABLE IF NOT EXISTS tb_ignoredphonenumbers (
    number TEXT PRIMARY KEY,
    ignored INTEGER NOT NULL DEFAULT 0
);

-- IndividualPrice, IndividualPriceTable
CREATE TABLE IF NOT EXISTS tb_individual_price (
    id INTEGER PRIMARY KEY,
    flag INTEGER NOT NULL DEFAULT 0,
    article_id INTEGER,
    client_id INTEGER,
    group1_id INTEGER,
    price_group_id INTEGER,
    payment_form_id INTEGER,
    client_kind_id INTEGER,
    level INTEGER NOT NULL DEFAULT 0,
    discount_cash NUMERIC NOT NULL DEFAULT 0,
    discount_percent NUMERIC NOT NULL DEFAULT 0,
    currency_id INTEGER NOT NULL DEFAULT 0,
    from_date DATETIME,
    to_date DATETIME,
    action_id INTEGER,
    unit_id INTEGER,
    created_date DATETIME,
    discount_type INTEGER NOT NULL DEFAULT 0,
    minimal_amount NUMERIC NOT NULL DEFAULT 0,
    discount_usage_type INTEGER NOT NULL DEFAULT 0,
    package_unit_id INTEGER,
    sale_or_purchase_id INTEGER,
    application_type INTEGER,
    creator_id INTEGER
);

-- Mail, MailTable
CREATE TABLE IF NOT EXISTS tb_mail (
    id INTEGER PRIMARY KEY,
    flag INTEGER NOT NULL DEFAULT 0,
    from_address_name TEXT,
    to_address_name TEXT,
    topic TEXT,
    html_content TEXT,
    copy_to_address_name TEXT,
    hidden_copy_to_address_name TEXT,
    mail_type INTEGER NOT NULL DEFAULT 0
);

-- GpsHistory, GpsHistoryTable
CREATE TABLE IF NOT EXISTS tb_map_gps_history (
    id INTEGER PRIMARY KEY,
    connected_object_data_type INTEGER NOT NULL DEFAULT 0,
    connected_object_id INTEGER NOT NULL DEFAULT 0,
    date_time DATETIME,
    latitude REAL NOT NULL DEFAULT 0,
    longitude REAL NOT NULL DEFAULT 0,
    altitude INTEGER,
    accuracy INTEGER,
    altitude_accuracy INTEGER,
    speed INTEGER,
    direction REAL
);

-- MarketingCampaignArticleLimit, MarketingCampaignArticleLimitTable
CREATE TABLE IF NOT EXISTS tb_marketing_campaign_article_limit (
    id INTEGER PRIMARY KEY,
    order_id INTEGER NOT NULL DEFAULT 0,
    article_id INTEGER NOT NULL DEFAULT 0,
    maximum_quantity REAL NOT NULL DEFAULT 0,
    current_quantity REAL NOT NULL DEFAULT 0
);

-- MarketingCampaignMember, MarketingCampaignMemberTable
CREATE TABLE IF NOT EXISTS tb_marketing_campaign_member (
    id INTEGER PRIMARY KEY,
    order_id INTEGER NOT NULL DEFAULT 0,
    client_id INTEGER NOT NULL DEFAULT 0
);

-- MobileRecord, MobileRecordTable
CREATE TABLE IF NOT EXISTS tb_mobile_record (
    record_id INTEGER NOT NULL,
    record_data_type INTEGER NOT NULL,
    flag INTEGER NOT NULL DEFAULT 0,
    modified DATETIME,
    status INTEGER,
    information TEXT,
    record_identifier TEXT,
    PRIMARY KEY (record_id, record_data_type)
);

-- MobilePrintTemplate, MobilePrintTemplateTable
CREATE TABLE IF NOT EXISTS tb_mobileprinttemplate (
    mpt_id INTEGER PRIMARY KEY,
    mpt_datatype INTEGER NOT NULL DEFAULT 0,
    mpt_kind INTEGER,
    mpt_subkind INTEGER,
    mpt_name TEXT,
    mpt_content TEXT,
    mpt_flag INTEGER NOT NULL DEFAULT 0
);

-- ObjectFile, ObjectFileTable
CREATE TABLE IF NOT EXISTS tb_objectfile (
    of_id INTEGER PRIMARY KEY,
    of_name TEXT,
    of_description TEXT,
    of_extension TEXT,
    of_objectdatatype INTEGER NOT NULL DEFAULT 0,
    of_objectid INTEGER NOT NULL DEFAULT 0,
    of_type INTEGER NOT NULL DEFAULT 0,
    of_content TEXT
);

-- Order, OrderTable
CREATE TABLE IF NOT EXISTS tb_order (
    id INTEGER PRIMARY KEY,
    flag INTEGER NOT NULL DEFAULT 0,
    type INTEGER NOT NULL DEFAULT 0,
    client_id INTEGER,
    supervisor_id INTEGER,
    project_name TEXT,
    order_number TEXT,
    description TEXT,
    start_date DATETIME,
    end_date DATETIME
);

-- PaymentForm, PaymentFormTable
CREATE TABLE IF NOT EXISTS tb_payment_form (
    id INTEGER PRIMARY KEY,
    flag INTEGER NOT NULL DEFAULT 0,
    name TEXT
);

-- PhoneNumber, PhoneNumberTable
CREATE TABLE IF NOT EXISTS tb_phone_number (
    id INTEGER PRIMARY KEY,
    flag INTEGER NOT NULL DEFAULT 0,
    connected_object_data_type INTEGER NOT NULL DEFAULT 0,
    connected_object_id INTEGER NOT NULL DEFAULT 0,
    number TEXT,
    normalized_number TEXT,
    internal_number TEXT,
    notes TEXT
);

-- ProductInspectionCard, ProductInspectionCardTable
CREATE TABLE IF NOT EXISTS tb_product_inspection_card (
    id INTEGER PRIMARY KEY,
    number TEXT,
    code TEXT,
    name TEXT,
    order_id INTEGER,
    order_number TEXT,
    quantity NUMERIC,
    quantity_received NUMERIC,
    start DATETIME,
    end_date DATETIME,
    standard_mh NUMERIC,
    standard_mh_done NUMERIC,
    standard_wh NUMERIC,
    standard_wh_done NUMERIC,
    worker_id INTEGER,
    technology_id INTEGER,
    product_id INTEGER,
    product_name TEXT,
    warehouse_id INTEGER,
    description TEXT,
    creation_date DATETIME,
    close_date DATETIME,
    is_closed INTEGER NOT NULL DEFAULT 0,
    production_start DATETIME,
    production_end DATETIME
);

-- PICOperation, PICOperationTable
CREATE TABLE IF NOT EXISTS tb_pic_operation (
    id INTEGER PRIMARY KEY,
    card_id INTEGER,
    operation_id INTEGER,
    tech_seq_id INTEGER,
    lp INTEGER,
    name TEXT,
    description TEXT,
    order_id INTEGER,
    order_number TEXT,
    unit_id INTEGER,
    default_workstation_id INTEGER,
    personel_count INTEGER,
    tpz NUMERIC,
    tj NUMERIC,
    efficiency NUMERIC,
    percentage_of_deficiencies NUMERIC,
    worker_engagement NUMERIC,
    chunk_cost NUMERIC,
    cooperation_cost NUMERIC,
    work_cost NUMERIC,
    quantity_co NUMERIC,
    quantity_counter NUMERIC,
    quantity_denominator NUMERIC,
    operation_from_transfer_to_warehouse INTEGER,
    register_qty_ok INTEGER,
    register_qty_to_verify INTEGER,
    register_qty_deficiencies_repairable INTEGER,
    register_qty_deficiencies_non_repairable INTEGER,
    register_start_stop INTEGER,
    register_tpz INTEGER,
    register_work_hours INTEGER,
    register_workers INTEGER,
    register_workstations INTEGER
);

-- PICSerialNumber, PICSerialNumberTable
CREATE TABLE IF NOT EXISTS tb_pic_serial_number (
    id INTEGER PRIMARY KEY,
    card_id INTEGER,
    article_id INTEGER,
    product_code TEXT,
    product_name TEXT,
    serial_number TEXT,
    expected_qty NUMERIC
);

-- PICMaterialMove, PICMaterialMoveTable
CREATE TABLE IF NOT EXISTS tb_pic_material_move (
    id INTEGER PRIMARY KEY,
    card_id INTEGER,
    type INTEGER NOT NULL DEFAULT 0,
    seq INTEGER,
    component_code TEXT,
    component_name TEXT,
    warehouse_code TEXT,
    qty_planned NUMERIC,
    qty_ordered NUMERIC,
    qty_issued NUMERIC,
    qty_from_execution NUMERIC,
    description TEXT
);

-- PICDisposition, PICDispositionTable
CREATE TABLE IF NOT EXISTS tb_pic_disposition (
    id INTEGER PRIMARY KEY,
    card_id INTEGER,
    number TEXT,
    date DATETIME,
    description TEXT,
    product_code TEXT,
    product_name TEXT,
    warehouse_code TEXT,
    qty NUMERIC,
    qty_moved NUMERIC,
    qty_left NUMERIC
);

-- Setting, CentralSetting, SettingTable, CentralSettingTable
CREATE TABLE IF NOT EXISTS tb_setting (
    key TEXT PRIMARY KEY,
    value TEXT
);

-- Status, StatusTable
CREATE TABLE IF NOT EXISTS tb_status (
    id INTEGER PRIMARY KEY,
    data_type INTEGER NOT NULL DEFAULT 0,
    kind_id INTEGER NOT NULL DEFAULT 0,
    lp INTEGER NOT NULL DEFAULT 0,
    name TEXT
);

-- Technology, TechnologyTable
CREATE TABLE IF NOT EXISTS tb_technology (
    id INTEGER PRIMARY KEY,
    code TEXT,
    name TEXT,
    technology_group_id INTEGER,
    active INTEGER,
    accepted INTEGER,
    is_default INTEGER,
    product_id INTEGER,
    warehouse_id INTEGER,
    conversion_counter NUMERIC,
    conversion_counter_denominator NUMERIC,
    optimum_batch_size NUMERIC,
    description TEXT
);

-- TechnologyOperation, TechnologyOperationTable
CREATE TABLE IF NOT EXISTS tb_technology_operation (
    id INTEGER PRIMARY KEY,
    technologia_id INTEGER NOT NULL DEFAULT 0,
    technology_operation_id INTEGER,
    tech_sequence_id INTEGER,
    lp INTEGER,
    nazwa TEXT,
    description TEXT,
    typ_operacji INTEGER,
    unit_id INTEGER,
    domyslne_stanowisko_id INTEGER,
    domyslny_kooperant_id INTEGER,
    ilosc_osob INTEGER,
    tpz NUMERIC,
    czas_produkcji NUMERIC,
    czas_realizacji_kooperacji NUMERIC,
    wydajnosc NUMERIC,
    procent_brakow NUMERIC,
    zaangazowanie_pracownikow NUMERIC,
    koszt_akordu NUMERIC,
    koszt_kooperacji NUMERIC,
    koszt_pracy NUMERIC,
    koszt_stanowiska NUMERIC,
    usluga_pod_zw_id INTEGER,
    usluga_pod_zw_ilosc_licznik NUMERIC,
    usluga_pod_zw_ilosc_mianownik NUMERIC,
    usluga_pod_zw_ilosc_wspolczynnik NUMERIC,
    operacja_z_przeniesieniem_na_magazyn INTEGER,
    kontrola_ilosci_dobrych INTEGER,
    kontrola_ilosci_do_weryfikacji INTEGER,
    kontrola_ilosci_brakow_naprawialnych INTEGER,
    kontrola_ilosci_brakow_nienaprawialnych INTEGER,
    rejestracja_ilosci_dobrych INTEGER,
    rejestracja_ilosci_do_weryfikacji INTEGER,
    rejestracja_ilosci_brakow_naprawialnych INTEGER,
    rejestracja_ilosci_brakow_nienaprawialnych INTEGER,
    rejestracja_pracownikow INTEGER,
    rejestracja_rbh INTEGER,
    rejestracja_stanowisk INTEGER,
    rejestracja_start_stop INTEGER,
    rejestracja_tpz INTEGER
);

-- TechnologyOperationMaterial, TechnologyOperationMaterialTable
CREATE TABLE IF NOT EXISTS tb_technology_operation_material (
    id INTEGER PRIMARY KEY,
    technologia_id INTEGER NOT NULL DEFAULT 0,
    operacja_id INTEGER,
    typ INTEGER NOT NULL DEFAULT 0,
    skladnik_id INTEGER,
    magazyn_id INTEGER,
    magazyn_pod_re_id INTEGER,
    ilosc_licznik NUMERIC NOT NULL DEFAULT 0,
    ilosc_mianownik NUMERIC NOT NULL DEFAULT 0,
    ilosc_wspolczynnik NUMERIC NOT NULL DEFAULT 0,
    ilosc_minimalna NUMERIC NOT NULL DEFAULT 0,
    sposob_liczenia INTEGER,
    opis TEXT
);

-- TechnologyWorkstation, TechnologyWorkstationTable
CREATE TABLE IF NOT EXISTS tb_technology_workstation (
    id INTEGER PRIMARY KEY,
    stanowisko_id INTEGER,
    technologia_id INTEGER,
    operacja_id INTEGER,
    code TEXT,
    name TEXT,
    efficiency NUMERIC,
    tpz NUMERIC,
    personel_count NUMERIC
);

-- Unit, UnitTable
CREATE TABLE IF NOT EXISTS tb_unit (
    id INTEGER PRIMARY KEY,
    code TEXT,
    name TEXT,
    accuracy INTEGER
);

-- UserDictionary, UserDictionaryTable
CREATE TABLE IF NOT EXISTS tb_user_dictionary (
    id INTEGER PRIMARY KEY,
    name TEXT
);

-- UserDictionaryElement, UserDictionaryElementTable
CREATE TABLE IF NOT EXISTS tb_user_dictionary_element (
    id INTEGER PRIMARY KEY,
    flag INTEGER NOT NULL DEFAULT 0,
    dictionary_id INTEGER,
    text TEXT,
    article_id INTEGER,
    value TEXT
);

-- UserFieldDefinition, UserFieldDefinitionTable
CREATE TABLE IF NOT EXISTS tb_user_field_definition (
    id INTEGER PRIMARY KEY,
    flag INTEGER NOT NULL DEFAULT 0,
    type INTEGER NOT NULL DEFAULT 0,
    object_data_type INTEGER NOT NULL DEFAULT 0,
    owner_data_type INTEGER,
    owner_kind INTEGER,
    name TEXT,
    internal_name TEXT,
    dictionary_id INTEGER,
    dictionary_sizes_id INTEGER,
    default_value TEXT,
    number_decimal_places INTEGER
);

-- UserFieldValue, UserFieldValueTable
CREATE TABLE IF NOT EXISTS tb_user_field_value (
    id INTEGER NOT NULL,
    owner_id INTEGER NOT NULL,
    owner_data_type INTEGER NOT NULL,
    value TEXT,
    description TEXT,
    PRIMARY KEY (id, owner_id, owner_data_type)
);

-- Warehouse, WarehouseTable
CREATE TABLE IF NOT EXISTS tb_warehouse (
    id INTEGER PRIMARY KEY,
    flag INTEGER NOT NULL DEFAULT 0,
    code TEXT,
    name TEXT,
    description TEXT,
    available INTEGER NOT NULL DEFAULT 0
);

-- Work, WorkTable
CREATE TABLE IF NOT EXISTS tb_work (
    id INTEGER PRIMARY KEY,
    flag INTEGER NOT NULL DEFAULT 0,
    employee_id INTEGER NOT NULL DEFAULT 0,
    connected_object_data_type INTEGER NOT NULL DEFAULT 0,
    connected_object_id INTEGER NOT NULL DEFAULT 0,
    start DATETIME,
    finish DATETIME,
    total_hours REAL,
    subject TEXT,
    description TEXT
);
