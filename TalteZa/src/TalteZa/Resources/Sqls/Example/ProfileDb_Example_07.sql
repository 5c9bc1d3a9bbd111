-- Example profile data 07: cash and bank registers and cash register entries (payments).
-- Registers: type 0 cash, 1 bank; entries: registryId = the register, document_id = the paid document,
-- type 1 a deposit (KP), -1 a withdrawal (KW) (eCashRegisterType).

INSERT INTO tb_bankregister (id, name, code, type, default_) VALUES
    (1, 'Kasa główna', 'KASA', 0, 1),
    (2, 'Rachunek bankowy', 'BANK', 1, 0);

INSERT INTO tb_cashregister (id, registryId, number, amount, entry_date, description, client_id, currency_id, payment_form_id,
    remained, document_id, synchronization_date, storno, type, creator_id, course, state, posted, infix, short_number) VALUES
    (1, 1, 'KP/1/2024', 325.80, '2024-05-06 12:30:00', 'Zapłata za FV/1/MOB/2024', 1, 1, 1,
     0, 1, '2024-05-06 18:00:00', NULL, 1, 21, 1, 0, 1, 'MOB', 1),
    (2, 1, 'KW/1/2024', 50.00, '2024-06-03 15:00:00', 'Wypłata na paliwo', NULL, 1, 1,
     0, NULL, NULL, NULL, -1, 21, 1, 0, 0, 'MOB', 2);
