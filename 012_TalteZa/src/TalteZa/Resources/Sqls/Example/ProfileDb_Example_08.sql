-- Example profile data 08: representative orders and marketing campaigns (tb_order) and e-mails.
-- Order type 1 = representative's order; order 1 is the campaign that tb_individual_price.action_id names.

INSERT INTO tb_order (id, flag, type, client_id, supervisor_id, project_name, order_number, description, start_date, end_date) VALUES
    (1, 0, 1, NULL, 1, 'Akcja letnia - woda', 'AKC/1/2024', 'Rabat 10% na wodę dla uczestników akcji', '2024-06-01 00:00:00', '2099-12-31 00:00:00'),
    (2, 0, 1, 1, 1, 'Wyposażenie sklepu Alfa', 'ZLP/1/2024', 'Dostawa regałów chłodniczych', '2024-06-05 00:00:00', '2024-07-31 00:00:00');

INSERT INTO tb_mail (id, flag, from_address_name, to_address_name, topic, html_content) VALUES
    (1, 0, 'Tomasz Zieliński <tomasz.zielinski@alfa.example.pl>', 'Jan Kowalski <jan.kowalski@example.pl>', 'Zamówienie kawy',
     '<p>Dzień dobry,</p><p>proszę o 10 kg kawy ziarnistej w przyszłym tygodniu.</p><p>Pozdrawiam, Tomasz Zieliński</p>'),
    (2, 0, 'Jan Kowalski <jan.kowalski@example.pl>', 'sklep@beta.example.pl', 'Oferta na lato',
     '<p>W załączeniu przesyłam ofertę napojów na sezon letni.</p>');
