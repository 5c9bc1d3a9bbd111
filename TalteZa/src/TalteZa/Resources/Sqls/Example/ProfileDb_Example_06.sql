-- Example profile data 06: event kinds, events (meetings, calls, tasks), their references and work time.
-- Event kind settings: 32 logic flags (19 edit only by owner and creator, 31 create a case with the event) and
-- 46 values (45 default case kind). Events: realization_state 0 to do, 1 done; owner_type 0 employee.
-- Event references: ref_type is the data type of the referred record (1 client, 8 document).
-- The events and their work time fall in the week the database is made (Monday to Friday), which Mine and Terminarz list.

INSERT INTO tb_event_kind (id, flag, code, name, logic_settings, value_settings) VALUES
    (1, 0, 'SPOT', 'Spotkanie', '[false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false]', '[null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null]'),
    (2, 0, 'TEL', 'Rozmowa telefoniczna', '[false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false]', '[null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null]'),
    (3, 0, 'ZAD', 'Zadanie', '[false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false]', '[null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null]');
-- the tasks have a window of their own in the menu
UPDATE tb_event_kind SET has_separate_window = 1, window_name = 'Zadania' WHERE id = 3;

INSERT INTO tb_event (id, flag, case_id, realization_state, start, finish, deadline, topic, description, place,
    client_id, client_person_id, order_id, kind_id, creator_id, owner_employee_id, owner_department_id, owner_role_id,
    owner_type, priority, number, mail_id) VALUES
    (1, 0, NULL, 1, datetime('now', 'localtime', 'start of day', '-6 days', 'weekday 1', '+9 hours'), datetime('now', 'localtime', 'start of day', '-6 days', 'weekday 1', '+10 hours'), NULL, 'Prezentacja nowej oferty', 'Omówienie cennika na lato',
     'Warszawa, Marszałkowska 10', 1, 11, NULL, 1, 21, 21, NULL, NULL, 0, 2, 'ZD/1/2024', NULL),
    (2, 0, NULL, 0, datetime('now', 'localtime', 'start of day', '-6 days', 'weekday 1', '+2 days', '+11 hours'), datetime('now', 'localtime', 'start of day', '-6 days', 'weekday 1', '+2 days', '+11 hours', '+15 minutes'), NULL, 'Potwierdzenie zamówienia', 'Telefon w sprawie ZO/1/MOB/2024',
     NULL, 1, 12, NULL, 2, 21, 21, NULL, NULL, 0, 1, 'ZD/2/2024', NULL),
    (3, 0, NULL, 0, datetime('now', 'localtime', 'start of day', '-6 days', 'weekday 1', '+3 days', '+8 hours'), datetime('now', 'localtime', 'start of day', '-6 days', 'weekday 1', '+4 days', '+16 hours'), datetime('now', 'localtime', 'start of day', '-6 days', 'weekday 1', '+4 days', '+16 hours'), 'Inwentaryzacja ekspozycji', 'Sprawdzić półki z napojami',
     'Kraków, Floriańska 3', 2, 13, NULL, 3, 22, 22, NULL, NULL, 0, 1, 'ZD/3/2024', NULL);

INSERT INTO tb_event_reference (id, event_id, ref_id, ref_type) VALUES
    (1, 2, 3, 8),
    (2, 1, 1, 1);

INSERT INTO tb_work (id, flag, employee_id, connected_object_data_type, connected_object_id, start, finish) VALUES
    (1, 0, 21, 16, 1, datetime('now', 'localtime', 'start of day', '-6 days', 'weekday 1', '+9 hours'), datetime('now', 'localtime', 'start of day', '-6 days', 'weekday 1', '+10 hours', '+5 minutes'));
