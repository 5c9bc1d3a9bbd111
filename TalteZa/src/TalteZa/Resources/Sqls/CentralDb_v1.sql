-- Central database (TalteZaCentral.db3), version 1: profiles, printers and the settings
-- shared by all profiles (Profile, Printer and CentralSetting entities).

-- Printer, PrinterTable
CREATE TABLE IF NOT EXISTS tb_printer (
    prt_id INTEGER PRIMARY KEY,
    prt_name TEXT,
    prt_address TEXT,
    prt_port INTEGER,
    prt_interface INTEGER,
    prt_protocol INTEGER,
    prt_linelengthinchars INTEGER
);

-- Profile, ProfileTable
CREATE TABLE IF NOT EXISTS tb_profile (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    flag INTEGER NOT NULL DEFAULT 0,
    url TEXT,
    port INTEGER NOT NULL DEFAULT 0,
    api_user_name TEXT,
    api_user_password TEXT,
    allaren_user_name TEXT,
    allaren_user_password TEXT,
    allaren_user_id INTEGER,
    allaren_user_display_name TEXT,
    allaren_database_version TEXT,
    allaren_database_hash TEXT,
    synchronize_datetime DATETIME,
    display_name TEXT,
    company_name TEXT,
    company_icon TEXT,
    company_dark_icon TEXT,
    default_printer_id INTEGER
);

-- Setting, CentralSetting, SettingTable, CentralSettingTable
CREATE TABLE IF NOT EXISTS tb_setting (
    key TEXT PRIMARY KEY,
    value TEXT
);

-- The example profile (Profile.IsExample, flag bit 6): it runs the app offline on the example data
-- (Example/ProfileDb_Example_*.sql), so the app starts on the profile list; its user is the example data's trader 1.
INSERT INTO tb_profile (flag, display_name, company_name, allaren_user_id) VALUES (64, 'Przykład', 'Firma przykładowa', 21);
