-- Example profile data 08: representative orders and marketing campaigns (tb_order) and e-mails.
-- Order type 1 = representative's order; order 1 is the campaign that tb_individual_price.action_id names.

INSERT INTO tb_order (id, flag, type, client_id, supervisor_id, project_name, order_number, description, start_date, end_date) VALUES
    (1, 0, 1, NULL, 21, 'Akcja letnia - woda', 'AKC/1/2024', 'Rabat 10% na wodę dla uczestników akcji', '2024-06-01 00:00:00', '2099-12-31 00:00:00'),
    (2, 0, 1, 1, 21, 'Wyposażenie sklepu Alfa', 'ZLP/1/2024', 'Dostawa regałów chłodniczych', '2024-06-05 00:00:00', '2024-07-31 00:00:00');

INSERT INTO tb_mail (id, flag, from_address_name, to_address_name, topic, html_content) VALUES
    (1, 0, 'Tomasz Zieliński <tomasz.zielinski@alfa.example.pl>', 'Jan Kowalski <jan.kowalski@example.pl>', 'Zamówienie kawy',
     '<p>Dzień dobry,</p><p>proszę o 10 kg kawy ziarnistej w przyszłym tygodniu.</p><p>Pozdrawiam, Tomasz Zieliński</p>'),
    (2, 0, 'Jan Kowalski <jan.kowalski@example.pl>', 'sklep@beta.example.pl', 'Oferta na lato',
     '<p>W załączeniu przesyłam ofertę napojów na sezon letni.</p>');

-- Production: a technology of the apple juice with its operations (typ_operacji 1 normal, 0 cooperation with the client
-- that performs it), workstations and materials (typ 1 income, 2 outgoing), and a product inspection card (KKW) of the order ZLP/1/2024
-- with its operations, serial numbers, material moves (type 2 outgoing) and a disposition.
INSERT INTO tb_technology (id, code, name, technology_group_id, active, accepted, is_default, product_id, warehouse_id,
    conversion_counter, conversion_counter_denominator, optimum_batch_size, description) VALUES
    (1, 'TECH-SOK', 'Tłoczenie soku jabłkowego', NULL, 1, 1, 1, 2, 1, 1, 1, 100, 'Sok 100% z jabłek');

INSERT INTO tb_technology_operation (id, technologia_id, lp, nazwa, typ_operacji, ilosc_osob, tpz, czas_produkcji,
    domyslny_kooperant_id, rejestracja_pracownikow, rejestracja_start_stop) VALUES
    (1, 1, 1, 'Mycie owoców', 1, 1, 15, 30, NULL, 1, 1),
    (2, 1, 2, 'Tłoczenie', 1, 2, 20, 45, NULL, 1, 1),
    (3, 1, 3, 'Pasteryzacja', 0, NULL, NULL, NULL, 1, 0, 0);

INSERT INTO tb_technology_operation_material (id, technologia_id, operacja_id, typ, skladnik_id, magazyn_id,
    ilosc_licznik, ilosc_mianownik, ilosc_wspolczynnik, ilosc_minimalna) VALUES
    (1, 1, 2, 2, 1, 1, 1, 5, 0.2, 0),
    (2, 1, 3, 1, 2, 1, 1, 1, 1, 0);

INSERT INTO tb_technology_workstation (id, stanowisko_id, technologia_id, operacja_id, code, name, efficiency, tpz, personel_count) VALUES
    (1, 11, 1, 2, 'PRASA-1', 'Prasa taśmowa', 150, 20, 2),
    (2, 10, 1, 1, 'MYJ-1', 'Myjka owoców', 200, 10, 1);

INSERT INTO tb_product_inspection_card (id, number, code, name, order_id, order_number, quantity, quantity_received,
    start, end_date, technology_id, product_id, product_name, warehouse_id, description, creation_date, is_closed) VALUES
    (1, 'KKW/1/2024', 'SOK-JAB-1', 'Sok jabłkowy 1 l', 2, 'ZLP/1/2024', 100, 40,
     '2024-06-06 08:00:00', '2024-06-10 16:00:00', 1, 2, 'Sok jabłkowy 1 l', 1, 'Partia czerwcowa', '2024-06-05 12:00:00', 0);

INSERT INTO tb_pic_operation (id, card_id, operation_id, lp, name, order_id, order_number, personel_count, tpz, quantity_co) VALUES
    (1, 1, 1, 1, 'Mycie owoców', 2, 'ZLP/1/2024', 1, 15, 100),
    (2, 1, 2, 2, 'Tłoczenie', 2, 'ZLP/1/2024', 2, 20, 100);

INSERT INTO tb_pic_serial_number (id, card_id, article_id, product_code, product_name, serial_number, expected_qty) VALUES
    (1, 1, 2, 'SOK-JAB-1', 'Sok jabłkowy 1 l', 'SN-0002', 1),
    (2, 1, 2, 'SOK-JAB-1', 'Sok jabłkowy 1 l', 'SN-0001', 1);

INSERT INTO tb_pic_material_move (id, card_id, type, seq, component_code, component_name, warehouse_code,
    qty_planned, qty_ordered, qty_issued, qty_from_execution) VALUES
    (1, 1, 2, 1, 'WODA-05', 'Woda mineralna 0,5 l', 'MAG', 20, 20, 8, 8);

INSERT INTO tb_pic_disposition (id, card_id, number, date, description, product_code, product_name, warehouse_code, qty, qty_moved, qty_left) VALUES
    (1, 1, 'DM/1/2024', '2024-06-06 07:30:00', 'Wydanie materiałów na KKW/1/2024', 'WODA-05', 'Woda mineralna 0,5 l', 'MAG', 20, 8, 12);
