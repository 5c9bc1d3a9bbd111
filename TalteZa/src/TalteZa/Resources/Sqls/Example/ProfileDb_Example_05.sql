-- Example profile data 05: document kinds, numbering and documents with positions.
-- Document kind ids are EDocumentKind values (1 invoice, 7 receipt, 30 order, 34 offer).
-- logic_settings: IsRealizable, UseIndividualPrice, IsMultiCurrency, Client2BaseOnClient1, IsMultiWarehouse,
-- AutoPrices, IsSales, UseMinimumPrice, BasePriceIsMinimumSalePrice;
-- value_settings: realized by (kind ids), individual price calculation mode (1 date 1 + 24 client 1 or 2), default price group.
-- Document flag bits: 0 gross issued, 1 closed.

INSERT INTO tb_document_kind (id, flag, code, name, logic_settings, value_settings) VALUES
    (1, 0, 'FV', 'Faktura VAT', '[false,true,false,true,false,true,true,false,false]', '[null,"25","1"]'),
    (7, 0, 'PA', 'Paragon', '[false,true,false,true,false,true,true,false,false]', '[null,"25","1"]'),
    (30, 0, 'ZO', 'Zamówienie od odbiorcy', '[true,true,true,true,false,true,true,false,false]', '["1,7","25","1"]'),
    (34, 0, 'OF', 'Oferta', '[true,true,true,true,false,true,true,false,false]', '["30","25","1"]');

INSERT INTO tb_document_number (pattern, first_number, next_number) VALUES
    ('FV/MOB/2024', 1, 3),
    ('ZO/MOB/2024', 1, 2);

INSERT INTO tb_document (id, flag, full_number, strange_number, order_number, number, series, year, prefix,
    date1, date2, payment_date, net_value, gross_value, vat_value, paid_value, kind_id, realization_document_kind_id,
    warehouse_id, branch_id, buyer_client_id, receiver_client_id, payment_form_id, price_group_id, currency_id,
    currency_exchange, trader_id, price_correction_id, order_id, status_id, description,
    buyer_client_name, buyer_client_nip, buyer_client_address, buyer_client_address_city, buyer_client_address_zip_or_postal_code,
    receiver_client_name, receiver_client_nip, receiver_client_address, receiver_client_address_city, receiver_client_address_zip_or_postal_code) VALUES
    (1, 2, 'FV/1/MOB/2024', NULL, NULL, 1, 'MOB', 2024, 'FV', '2024-05-06 00:00:00', '2024-05-06 00:00:00', '2024-05-20 00:00:00',
     300.00, 325.80, 25.80, 325.80, 1, NULL, 1, 1, 1, 1, 2, 2, 1, 1, 21, NULL, NULL, 3, 'Dostawa tygodniowa',
     'Hurtownia Alfa Sp. z o.o.', '5261040828', 'Marszałkowska 10/5', 'Warszawa', '00-001',
     'Hurtownia Alfa Sp. z o.o.', '5261040828', 'Marszałkowska 10/5', 'Warszawa', '00-001'),
    (2, 0, 'FV/2/MOB/2024', NULL, NULL, 2, 'MOB', 2024, 'FV', '2024-06-03 00:00:00', '2024-06-03 00:00:00', '2024-06-10 00:00:00',
     89.80, 94.29, 4.49, 0, 1, NULL, 1, 1, 2, 2, 1, 1, 1, 1, 22, NULL, NULL, 1, NULL,
     'Sklep Beta s.c.', '6762000000', 'Floriańska 3', 'Kraków', '31-019',
     'Sklep Beta s.c.', '6762000000', 'Floriańska 3', 'Kraków', '31-019'),
    (3, 0, 'ZO/1/MOB/2024', NULL, 'ZAM-2024-001', 1, 'MOB', 2024, 'ZO', '2024-06-10 00:00:00', '2024-06-14 00:00:00', '2024-06-24 00:00:00',
     699.00, 859.77, 160.77, 0, 30, 1, 1, 1, 1, 1, 2, 2, 1, 1, 21, NULL, NULL, 1, 'Zamówienie kawy',
     'Hurtownia Alfa Sp. z o.o.', '5261040828', 'Marszałkowska 10/5', 'Warszawa', '00-001',
     'Hurtownia Alfa Sp. z o.o.', '5261040828', 'Marszałkowska 10/5', 'Warszawa', '00-001');

INSERT INTO tb_document_position (id, flag, document_id, article_id, name, quantity, unit_id, net_base_price, discount_percent,
    vat_rate_percent, net_price, gross_price, net_price_document_currency, gross_price_document_currency, net_value, gross_value,
    net_value_document_currency, gross_value_document_currency, currency_id, currency_exchange, serial_number, order_number,
    expiration_date, realization_date, status_id, source_id, description) VALUES
    (1, 0, 1, 2, 'Sok jabłkowy 1 l', 60, 1, 4.00, 0, 5, 4.00, 4.20, 4.00, 4.20, 240.00, 252.00, 240.00, 252.00, 1, 1,
     NULL, NULL, NULL, NULL, NULL, NULL, NULL),
    (2, 0, 1, 1, 'Woda mineralna 0,5 l', 50, 1, 1.20, 0, 23, 1.20, 1.48, 1.20, 1.48, 60.00, 73.80, 60.00, 73.80, 1, 1,
     NULL, NULL, NULL, NULL, NULL, NULL, NULL),
    (3, 0, 2, 3, 'Czekolada mleczna 100 g', 20, 1, 4.49, 0, 5, 4.49, 4.71, 4.49, 4.71, 89.80, 94.29, 89.80, 94.29, 1, 1,
     NULL, NULL, NULL, NULL, NULL, NULL, NULL),
    (4, 0, 3, 4, 'Kawa ziarnista 1 kg', 10, 2, 69.90, 0, 23, 69.90, 85.98, 69.90, 85.98, 699.00, 859.77, 699.00, 859.77, 1, 1,
     NULL, NULL, NULL, NULL, NULL, NULL, NULL);

-- A warehouse document (issue 11, the WarehouseDocuments page had no tab on the example): the kind WZ (EDocumentKind.ExternalIssue = 2),
-- supported in the example settings (ProfileDb_Example_01.sql), with one issue to the first client.
INSERT INTO tb_document_kind (id, flag, code, name, logic_settings, value_settings) VALUES
    (2, 0, 'WZ', 'Wydanie zewnętrzne', '[false,true,false,true,false,true,true,false,false]', '[null,"25","1"]');

INSERT INTO tb_document (id, flag, full_number, strange_number, order_number, number, series, year, prefix,
    date1, date2, payment_date, net_value, gross_value, vat_value, paid_value, kind_id, realization_document_kind_id,
    warehouse_id, branch_id, buyer_client_id, receiver_client_id, payment_form_id, price_group_id, currency_id,
    currency_exchange, trader_id, price_correction_id, order_id, status_id, description,
    buyer_client_name, buyer_client_nip, buyer_client_address, buyer_client_address_city, buyer_client_address_zip_or_postal_code,
    receiver_client_name, receiver_client_nip, receiver_client_address, receiver_client_address_city, receiver_client_address_zip_or_postal_code) VALUES
    (4, 0, 'WZ/1/MOB/2024', NULL, NULL, 1, 'MOB', 2024, 'WZ', '2024-05-06 00:00:00', '2024-05-06 00:00:00', '2024-05-06 00:00:00',
     240.00, 252.00, 12.00, 0, 2, NULL, 1, 1, 1, 1, 2, 2, 1, 1, 21, NULL, NULL, 3, 'Wydanie soków',
     'Hurtownia Alfa Sp. z o.o.', '5261040828', 'Marszałkowska 10/5', 'Warszawa', '00-001',
     'Hurtownia Alfa Sp. z o.o.', '5261040828', 'Marszałkowska 10/5', 'Warszawa', '00-001');

INSERT INTO tb_document_position (id, flag, document_id, article_id, name, quantity, unit_id, net_base_price, discount_percent,
    vat_rate_percent, net_price, gross_price, net_price_document_currency, gross_price_document_currency, net_value, gross_value,
    net_value_document_currency, gross_value_document_currency, currency_id, currency_exchange, serial_number, order_number,
    expiration_date, realization_date, status_id, source_id, description) VALUES
    (5, 0, 4, 2, 'Sok jabłkowy 1 l', 60, 1, 4.00, 0, 5, 4.00, 4.20, 4.00, 4.20, 240.00, 252.00, 240.00, 252.00, 1, 1,
     NULL, NULL, NULL, NULL, NULL, NULL, NULL);
