-- Example profile data 09: user dictionaries and user fields (definitions and values).
-- Field definitions: type 0 text, 1 number, 5 dictionary; object_data_type 1 client, 10 article.

INSERT INTO tb_user_dictionary (id, name) VALUES
    (1, 'Branża');

INSERT INTO tb_user_dictionary_element (id, flag, dictionary_id, text, article_id, value) VALUES
    (1, 0, 1, 'Handel hurtowy', NULL, 'HURT'),
    (2, 0, 1, 'Handel detaliczny', NULL, 'DET'),
    (3, 0, 1, 'Gastronomia', NULL, 'GASTRO');

INSERT INTO tb_user_field_definition (id, flag, type, object_data_type, owner_data_type, owner_kind, name, internal_name,
    dictionary_id, dictionary_sizes_id, default_value, number_decimal_places) VALUES
    (1, 0, 5, 1, NULL, NULL, 'Branża', 'BRANZA', 1, NULL, NULL, NULL),
    (2, 0, 1, 1, NULL, NULL, 'Liczba sklepów', 'LICZBA_SKLEPOW', NULL, NULL, '1', 0),
    (3, 0, 0, 10, NULL, NULL, 'Kraj pochodzenia', 'KRAJ_POCHODZENIA', NULL, NULL, NULL, NULL);

INSERT INTO tb_user_field_value (id, owner_id, owner_data_type, value, description) VALUES
    (1, 1, 1, '1', 'Handel hurtowy'),
    (2, 1, 1, '12', NULL),
    (1, 2, 1, '2', 'Handel detaliczny'),
    (3, 2, 10, 'Polska', NULL);
