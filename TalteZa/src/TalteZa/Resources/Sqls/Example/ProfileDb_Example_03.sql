-- Example profile data 03: articles, their groups, prices, stocks, alternative units and client characteristics.
-- Article groups: kind_id 1 goods, 2 services. Article price flag 1 = the article's default price.

INSERT INTO tb_article_group (id, kind_id, code, name, parent_id) VALUES
    (1, 1, 'NAP', 'Napoje', NULL),
    (2, 1, 'SOK', 'Soki', 1),
    (3, 1, 'SLOD', 'Słodycze', NULL),
    (4, 2, 'USL', 'Usługi', NULL);

INSERT INTO tb_article (id, flag, code, name, supplier_code, supplier_name, kind, ean, unit_id, group1_id, group2_id,
    index_type, index_id, index_sufix, sell_vat_rate_type, sell_vat_rate_percent, buy_vat_rate_type, buy_vat_rate_percent,
    description, kgo_net_price, average_price, last_purchase_price, last_purchase_price_currency_id, last_acquire_price,
    base_price, base_price_currency_id, default_price, default_price_currency_id) VALUES
    (1, 0, 'WODA-05', 'Woda mineralna 0,5 l', 'W05', 'Źródło Sp. z o.o.', 0, '5900000000011', 1, 1, 0,
     0, NULL, NULL, 1, 23, 1, 23, 'Woda niegazowana', 0, 0.80, 0.85, 1, 0.85, 1.20, 1, 1.50, 1),
    (2, 0, 'SOK-JAB-1', 'Sok jabłkowy 1 l', 'SJ1', 'Sady Polskie', 0, '5900000000028', 1, 2, 0,
     0, NULL, NULL, 1, 5, 1, 5, 'Sok 100%', 0, 2.90, 3.00, 1, 3.00, 4.00, 1, 4.99, 1),
    (3, 0, 'CZEK-100', 'Czekolada mleczna 100 g', 'CZ100', 'Słodka Fabryka', 0, '5900000000035', 1, 3, 0,
     0, NULL, NULL, 1, 5, 1, 5, NULL, 0, 2.50, 2.60, 1, 2.60, 3.50, 1, 4.49, 1),
    (4, 0, 'KAWA-1KG', 'Kawa ziarnista 1 kg', 'K1', 'Palarnia', 0, '5900000000042', 2, 1, 0,
     0, NULL, NULL, 1, 23, 1, 23, NULL, 0, 45.00, 46.00, 1, 46.00, 60.00, 1, 69.90, 1),
    (5, 0, 'DOSTAWA', 'Dostawa do klienta', NULL, NULL, 1, NULL, 4, 4, 0,
     0, NULL, NULL, 1, 23, 1, 23, 'Usługa transportowa', 0, 0, 0, 1, 0, 50.00, 1, 50.00, 1);

INSERT INTO tb_article_price (id, article_id, price_group_id, currency_id, net, gross, flag) VALUES
    (1, 1, 1, 1, 1.50, 1.85, 1),
    (2, 1, 2, 1, 1.20, 1.48, 0),
    (3, 2, 1, 1, 4.99, 5.24, 1),
    (4, 2, 2, 1, 4.00, 4.20, 0),
    (5, 3, 1, 1, 4.49, 4.71, 1),
    (6, 3, 2, 1, 3.50, 3.68, 0),
    (7, 4, 1, 1, 69.90, 85.98, 1),
    (8, 4, 2, 1, 60.00, 73.80, 0),
    (9, 4, 3, 2, 14.00, 17.22, 0),
    (10, 5, 1, 1, 50.00, 61.50, 1);

INSERT INTO tb_article_state (id, article_id, warehouse_id, quantity_real, quantity_trader, request, expected, mobile_used) VALUES
    (1, 1, 1, 480, 450, 30, 0, 0),
    (2, 1, 2, 120, 120, 0, 0, 0),
    (3, 2, 1, 200, 180, 20, 100, 0),
    (4, 3, 1, 75, 75, 0, 0, 0),
    (5, 4, 1, 12.500, 10.000, 2.500, 25, 0);

INSERT INTO tb_alternative_unit (id, article_id, unit_id, numerator, denominator) VALUES
    (1, 1, 3, 12, 1),
    (2, 2, 3, 6, 1);

INSERT INTO tb_article_characteristic (id, article_id, client_id, unit_id, code, name) VALUES
    (1, 1, 1, 1, 'ALFA-W05', 'Woda 0,5 l (kod Alfa)');
