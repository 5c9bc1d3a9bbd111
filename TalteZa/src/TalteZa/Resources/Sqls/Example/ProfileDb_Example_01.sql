-- Example profile data 01: dictionaries (currencies, units, payment forms, warehouses, employees, regions,
-- countries, branches, price groups, statuses) and the settings the screens read (SettingsManager.Current).
-- Data types (tb_basic_data.data_type, tb_status.data_type): 11 employee, 14 region, 24 country, 66 branch,
-- 20 price group, 8 document, 32 order; tb_status.kind_id: the document kind (1 invoice, 7 receipt).

INSERT INTO tb_currency (id, code, name, exchange) VALUES
    (1, 'PLN', 'Złoty polski', 1),
    (2, 'EUR', 'Euro', 4.30),
    (3, 'USD', 'Dolar amerykański', 3.95);

INSERT INTO tb_unit (id, code, name, accuracy) VALUES
    (1, 'szt.', 'Sztuka', 0),
    (2, 'kg', 'Kilogram', 3),
    (3, 'op.', 'Opakowanie', 0),
    (4, 'godz.', 'Godzina', 2);

INSERT INTO tb_payment_form (id, flag, name) VALUES
    (1, 33, 'Gotówka'),
    (2, 16, 'Przelew'),
    (3, 4, 'Karta płatnicza');

INSERT INTO tb_warehouse (id, flag, code, name, description, available) VALUES
    (1, 1, 'MAG', 'Magazyn główny', 'Magazyn centralny', 1),
    (2, 0, 'MAG2', 'Magazyn Kraków', 'Oddział Kraków', 1);

INSERT INTO tb_basic_data (id, data_type, code, name) VALUES
    (21, 11, 'JKOW', 'Jan Kowalski'),
    (22, 11, 'ANOW', 'Anna Nowak'),
    (23, 11, 'PWIS', 'Piotr Wiśniewski'),
    (1, 14, 'MAZ', 'mazowieckie'),
    (2, 14, 'MAL', 'małopolskie'),
    (3, 14, 'WLKP', 'wielkopolskie'),
    (1, 24, 'PL', 'Polska'),
    (2, 24, 'DE', 'Niemcy'),
    (1, 66, 'CEN', 'Centrala'),
    (2, 66, 'KRK', 'Oddział Kraków'),
    (1, 20, 'DET', 'Detaliczna'),
    (2, 20, 'HURT', 'Hurtowa'),
    (3, 20, 'SPEC', 'Specjalna');

INSERT INTO tb_status (id, data_type, kind_id, lp, name) VALUES
    (1, 8, 1, 1, 'Nowy'),
    (2, 8, 1, 2, 'W realizacji'),
    (3, 8, 1, 3, 'Zrealizowany'),
    (7, 8, 7, 1, 'Nowy'),
    (8, 8, 7, 2, 'Zrealizowany'),
    (4, 32, 0, 1, 'Przyjęte'),
    (5, 32, 0, 2, 'W toku'),
    (6, 32, 0, 3, 'Zakończone');

INSERT INTO tb_setting (key, value) VALUES
    ('Current', json_object(
        'AllarenDatabaseHash', 'EXAMPLE',
        'ClientDbHash', 1,
        'BranchId', 1,
        'WarehouseId', 1,
        'AgentId', 21,
        'DocumentSerie', 'MOB',
        'MaximumDiscount', 20,
        'EnableChat', json('false'),
        'EnableCollector', json('false'),
        'EnableSaleDocuments', json('true'),
        'EnablePurchaseDocuments', json('false'),
        'EnableWarehouseDocuments', json('true'),
        'EnableArticles', json('true'),
        'EnableClients', json('true'),
        'EnableEvents', json('true'),
        'EnableMail', json('true'),
        'EnableOrders', json('true'),
        'EnableReports', json('false'),
        'EnableCashRegister', json('true'),
        'DefaultCashRegister', 1,
        'DefaultBank', 2,
        'CompanyDefaultPriceGroup', 1,
        'ClientsListLimit', 200,
        'EnableClientsEdition', json('true'),
        'SupportedEvents', json_array(1, 2, 3),
        -- tasks (kind 3) are signed on the signature pad
        'EventsUseSignaturePad', json('true'),
        'SupportedEventsSettings', json_array(json_object('EventKind', 1), json_object('EventKind', 2), json_object('EventKind', 3, 'UseSignaturePad', json('true'))),
        'SupportedDocuments', json_array(1, 2, 7, 30, 34),
        'SupportedDocumentsSettings', json_array(json_object('Kind', 1, 'DefaultWarehouse', 1), json_object('Kind', 7, 'DefaultWarehouse', 1),
            json_object('Kind', 30, 'DefaultWarehouse', 1), json_object('Kind', 34, 'DefaultWarehouse', 1),
            json_object('Kind', 2, 'DefaultWarehouse', 1, 'RequiresUsingSignaturePadOnClosing', json('true'))),
        -- warehouse issues (kind 2) are signed on the signature pad (AddSignatureFile, CloseDocument)
        'DocumentsRequireUsingSignaturePadOnClosing', json('true'),
        'SupportedPaymentForms', json_array(1, 2, 3),
        'DocumentsListShowNetValue', json('true'),
        'DocumentsOfflineNumeration', json('true'),
        'DocumentsOfflineNumerationInfix', 'MOB',
        'DocumentNumberOfDecimalPlaces', 2,
        'ListNumberOfDecimalPlaces', 2,
        'ArticlesListLimit', 200,
        'ArticlesListPriceGroup', 1,
        'ArticlesListEnableEan', json('true'),
        'EnableArticlesEdition', json('false'),
        'SupportedOrders', json_array(1),
        'UserFieldsEnableShowing', json('true'),
        'CashRegisterOfflineNumeration', json('true'),
        'CashRegisterOfflineNumerationInfix', 'MOB',
        -- the example user may do everything: each UprawnienieTyp (0 .. 108, by its value) granted, on its own and for
        -- each kind of event, document and order above (Rodzaj)
        'Permissions', json((WITH RECURSIVE t(typ) AS (SELECT 0 UNION ALL SELECT typ + 1 FROM t WHERE typ < 108),
                k(rodzaj) AS (VALUES (NULL), (1), (2), (3), (7), (30), (34))
            SELECT json_group_array(json_object('Rodzaj', rodzaj, 'Typ', typ, 'Wartosc', json('true'))) FROM t, k)))),
    ('PhoneNumbers_TryRecognizeUnknownPhoneNumbers', 'true'),
    ('PhoneNumbers_AddEventAfterPhoneCall', 'false');
