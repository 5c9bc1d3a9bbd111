-- Example profile data 02: clients, their groups, contact persons, phone numbers and e-mail addresses.
-- connected_object_data_type: 1 client, 35 client person.
-- Ids: clients 1-3, people 11-13, employees (01) 21-23.

INSERT INTO tb_client_group (id, code, name, parent_id) VALUES
    (1, 'DET', 'Klienci detaliczni', NULL),
    (2, 'HURT', 'Hurtownie', NULL),
    (3, 'HURT-SP', 'Hurtownie spożywcze', 2);

INSERT INTO tb_client (id, flag, code, name, forename, surname, status, kind_id, nip, regon,
    address_street, address_building_number, address_apartment_number, address_zip_or_postal_code, address_city,
    address_state_or_province_id, address_country_id, phone_number, email_address, website_address,
    price_group_id, payment_form_id, discount, credit_limit, liabilities, default_exportation, payment_period,
    employee_found_id, employee_attendant_id, currency_id, description, credit_limit_to_use,
    payer_id, payer_name, payer_nip, payer_price_group_id, payer_payment_form_id, payer_kind_id, receiver_id) VALUES
    (1, 0, 'ALFA', 'Hurtownia Alfa Sp. z o.o.', NULL, NULL, 1, 3, '5261040828', '012345678',
     'Marszałkowska', '10', '5', '00-001', 'Warszawa', 1, 1, '22 555 01 01', 'biuro@alfa.example.pl', 'www.alfa.example.pl',
     2, 2, 5, 50000, 1230, 0, 14, 21, 21, 1, 'Stały klient hurtowy', 48770,
     NULL, NULL, NULL, NULL, NULL, NULL, NULL),
    (2, 0, 'BETA', 'Sklep Beta s.c.', NULL, NULL, 1, 1, '6762000000', NULL,
     'Floriańska', '3', NULL, '31-019', 'Kraków', 2, 1, '12 444 02 02', 'sklep@beta.example.pl', NULL,
     1, 1, NULL, 5000, 0, 0, 7, 22, 22, 1, NULL, 5000,
     1, 'Hurtownia Alfa Sp. z o.o.', '5261040828', 2, 2, 3, NULL),
    (3, 0, 'KOWALSKA', 'Maria Kowalska', 'Maria', 'Kowalska', 1, 1, NULL, NULL,
     'Długa', '7', NULL, '60-001', 'Poznań', 3, 1, '600 100 200', 'maria.kowalska@example.pl', NULL,
     1, 1, NULL, NULL, 0, 0, 0, 21, 21, 1, 'Klientka indywidualna', 0,
     NULL, NULL, NULL, NULL, NULL, NULL, NULL);

INSERT INTO tb_client_person (id, flag, default_client_id, forename, surname, email_address, phone_number, description) VALUES
    (11, 1, 1, 'Tomasz', 'Zieliński', 'tomasz.zielinski@alfa.example.pl', '601 111 222', 'Zaopatrzeniowiec'),
    (12, 1, 1, 'Ewa', 'Lewandowska', 'ewa.lewandowska@alfa.example.pl', '602 333 444', 'Księgowość'),
    (13, 1, 2, 'Marek', 'Wójcik', 'marek@beta.example.pl', '603 555 666', 'Właściciel');

INSERT INTO tb_client_person_connection (client_id, client_person_id, flag, position, title, influence_on_decision_id) VALUES
    (1, 11, 1, 'Kierownik zakupów', 'Pan', NULL),
    (1, 12, 1, 'Główna księgowa', 'Pani', NULL),
    (2, 13, 1, 'Właściciel', 'Pan', NULL);

INSERT INTO tb_phone_number (id, flag, connected_object_data_type, connected_object_id, number, normalized_number, internal_number, notes) VALUES
    (1, 0, 1, 1, '22 555 01 01', '+48225550101', NULL, 'Centrala'),
    (2, 0, 1, 2, '12 444 02 02', '+48124440202', NULL, NULL),
    (3, 0, 1, 3, '600 100 200', '+48600100200', NULL, 'Komórka'),
    (4, 0, 35, 11, '601 111 222', '+48601111222', NULL, NULL),
    (5, 0, 35, 13, '603 555 666', '+48603555666', NULL, NULL);

INSERT INTO tb_email_address (id, flag, connected_object_data_type, connected_object_id, address, notes) VALUES
    (1, 0, 1, 1, 'biuro@alfa.example.pl', NULL),
    (2, 0, 1, 2, 'sklep@beta.example.pl', NULL),
    (3, 0, 1, 3, 'maria.kowalska@example.pl', NULL),
    (4, 0, 35, 11, 'tomasz.zielinski@alfa.example.pl', NULL);
