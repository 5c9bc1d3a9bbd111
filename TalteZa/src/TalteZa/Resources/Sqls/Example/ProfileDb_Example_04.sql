-- Example profile data 04: individual prices (discounts) and a marketing campaign, read by the price list (001).
-- flag bits: 0 for sale, 1 promotion, 2 only for the campaign's clients; discount_type: 0 percent, 1 fixed price,
-- 2 reduction; discount_usage_type 0 selling; level 0 basic, 1 extended; action_id = the campaign (tb_order id).

INSERT INTO tb_individual_price (id, flag, article_id, client_id, group1_id, price_group_id, payment_form_id, client_kind_id,
    level, discount_cash, discount_percent, currency_id, from_date, to_date, action_id, unit_id, created_date, creator_id,
    discount_type, minimal_amount, discount_usage_type, package_unit_id, sale_or_purchase_id, application_type) VALUES
    (1, 1, NULL, NULL, 1, NULL, NULL, 3, 0, 0, 5, 1, '2020-01-01 00:00:00', '2099-12-31 00:00:00', NULL, NULL, '2020-01-01 00:00:00', 21,
     0, 0, 0, NULL, NULL, NULL),
    (2, 3, 3, NULL, NULL, NULL, NULL, NULL, 0, 3.99, 0, 1, '2020-01-01 00:00:00', '2099-12-31 00:00:00', NULL, NULL, '2020-01-01 00:00:00', 21,
     1, 0, 0, NULL, NULL, NULL),
    (3, 5, 1, NULL, NULL, NULL, NULL, NULL, 1, 0, 10, 1, '2020-01-01 00:00:00', '2099-12-31 00:00:00', 1, NULL, '2020-01-01 00:00:00', 21,
     0, 0, 0, NULL, NULL, NULL),
    (4, 1, 4, 1, NULL, 2, NULL, NULL, 0, 5.00, 0, 1, '2020-01-01 00:00:00', '2099-12-31 00:00:00', NULL, NULL, '2020-01-01 00:00:00', 21,
     2, 0, 0, NULL, NULL, NULL);

INSERT INTO tb_marketing_campaign_article_limit (id, order_id, article_id, maximum_quantity, current_quantity) VALUES
    (1, 1, 1, 1000, 240);

INSERT INTO tb_marketing_campaign_member (id, order_id, client_id) VALUES
    (1, 1, 1),
    (2, 1, 2);
