-- Example profile data 10: attachments, object files, mobile print templates, GPS history and chat state.
-- object/owner data types: 1 client, 8 document; attachment type 0 note; print templates: datatype 8 document (kind 1 invoice), 16 event and 1052 cash entry (any kind), flag 3 = active (bit 0) and default (bit 1).

INSERT INTO tb_attachment (id, flag, name, type, content, object_id, object_data_type, owner_id, owner_data_type) VALUES
    (1, 0, 'Notatka z wizyty', 0, 'Klient zainteresowany większymi opakowaniami wody.', 1, 1, 21, 11);

INSERT INTO tb_objectfile (of_id, of_name, of_description, of_extension, of_objectdatatype, of_objectid, of_type, of_content) VALUES
    (1, 'warunki-wspolpracy', 'Warunki współpracy 2024', 'txt', 1, 1, 0, 'V2FydW5raSB3c3DDs8WCcHJhY3kgMjAyNA==');

INSERT INTO tb_mobileprinttemplate (mpt_id, mpt_datatype, mpt_kind, mpt_subkind, mpt_name, mpt_content, mpt_flag) VALUES
    (1, 8, 1, NULL, 'Faktura - wydruk mobilny', '<document><bold><text-line>FAKTURA {FullNumber}</text-line></bold><text-line>Data: {Date1 format="yyyy-MM-dd"}</text-line><text-line>Nabywca: {BuyerClient.Name}</text-line><collection DataSource="{Positions}"><collection.item><text-line>{ds:iterator}. {Name}</text-line><text-line>{Quantity format="0.###"} x {NetPrice format="0.00"} = {NetValue format="0.00"}</text-line></collection.item></collection><text-line>Netto: {VatRatesSummary.NetValue format="0.00"}</text-line><text-line>VAT: {VatRatesSummary.VatValue format="0.00"}</text-line><text-line>Brutto: {VatRatesSummary.GrossValue format="0.00"}</text-line><text-line>Dziękujemy za zakupy.</text-line><paper-cut/></document>', 3),
    (2, 16, NULL, NULL, 'Zdarzenie - wydruk mobilny', '<document><bold><text-line>Zdarzenie {Number}</text-line></bold><text-line>{Topic}</text-line><text-line>Miejsce: {Place}</text-line><paper-cut/></document>', 3),
    (3, 1052, NULL, NULL, 'KP/KW - wydruk mobilny', '<document><bold><text-line>{Number}</text-line></bold><text-line>Kwota: {Amount format="0.00"}</text-line><text-line>{Description}</text-line><paper-cut/></document>', 3);

INSERT INTO tb_map_gps_history (id, connected_object_data_type, connected_object_id, date_time, latitude, longitude, altitude,
    accuracy, altitude_accuracy, speed, direction) VALUES
    (1, 11, 21, '2024-06-03 08:40:00', 52.2297, 21.0122, 100, 10, 5, 0, NULL),
    (2, 11, 21, '2024-06-03 10:20:00', 52.2319, 21.0067, 102, 8, 5, 30, 90.0);

INSERT INTO tb_chatnotificationinfo (id, last_checked_id, last_checked_date) VALUES
    (1, 0, '2024-06-03 08:00:00');
