-- Stand-in for the central sync server's database: the seed it is made from on first start.
-- Tables it sends mirror the insert statements of Synchronization.Download; tables it receives
-- mirror the selects of Synchronization.Upload, plus the device and the ids the server assigns.

-- The shop object this server serves (handshake) and options.order_days
create table object(object_id integer primary key, object_code text, object_name text, order_days integer);
insert into object values(1, '1001', 'Магазин №1 «Центральний»', 7);

-- Devices that have synced; DctName is 'ТЗД №' || device_id
create table devices(device_id integer primary key autoincrement, device_key text unique, last_seen text);
-- Update files delivered to a device (not offered to it again)
create table updates_sent(device_key text, file text);

-- password is the server's own (NetProto Login); the app signs in with signature
create table users(user_id integer primary key, user_login text, user_keyword text, user_surname text, user_first_name text, user_second_name text, signature text, rights_grp_id integer, password text);
insert into users values(1, 'ivanenko', 'ivanenko', 'Іваненко', 'Олена', 'Петрівна', '1111', 1, 'secret1');
insert into users values(2, 'petrenko', 'petrenko', 'Петренко', 'Андрій', 'Іванович', '2222', 2, 'secret2');

-- Sections (AccessSection): 500100 goods reception, 500200 price review, 500300 revisions and
-- pre-checks, 500400 competitor price monitoring. Group 2 (petrenko) has no goods reception.
create table rights(right_id integer primary key, rights_grp_id integer, access_id integer, is_enabled integer);
insert into rights values(1, 1, 500100, 1);
insert into rights values(2, 1, 500200, 1);
insert into rights values(3, 1, 500300, 1);
insert into rights values(4, 1, 500400, 1);
insert into rights values(5, 2, 500200, 1);
insert into rights values(6, 2, 500300, 1);
insert into rights values(7, 2, 500400, 1);

create table user_access(user_id integer, access_id integer, access_mode integer, primary key(user_id, access_id));
insert into user_access values(1, 500100, 1);
insert into user_access values(1, 500200, 1);
insert into user_access values(1, 500300, 1);
insert into user_access values(1, 500400, 1);
insert into user_access values(2, 500200, 1);
insert into user_access values(2, 500300, 1);
insert into user_access values(2, 500400, 1);

create table user_rights_grps(user_id integer, right_grp_id integer, primary key(user_id, right_grp_id));
insert into user_rights_grps values(1, 1);
insert into user_rights_grps values(2, 2);

create table si(si_id integer primary key, si_name text);
insert into si values(1, 'шт');
insert into si values(2, 'кг');

create table makers(maker_id integer primary key, maker_name text);
insert into makers values(1, 'Галичина');
insert into makers values(2, 'Київхліб');
insert into makers values(3, 'Моршинська');
insert into makers values(4, 'Рудь');

-- Weighed goods (is_weight 1) have a code 22xxxx/28xxxx: a scale barcode 22xxxx + weight is
-- found by its first six digits. Хліб білий has a promo price (act_price, action_id).
create table nomens(nomen_id integer primary key, nomen_name text, is_weight integer, si_id integer, maker_id integer, nomen_code text, in_pack real, out_price real, act_price real, purchase_price real, rest real, action_id integer, w3_nomen_id integer);
insert into nomens values(1, 'Молоко 2,5% 900 г', 0, 1, 1, '100001', 12, 32.50, 0, 27.10, 40, 0, 5001);
insert into nomens values(2, 'Хліб білий 500 г', 0, 1, 2, '100002', 1, 24.00, 19.99, 18.40, 25, 7, 5002);
insert into nomens values(3, 'Вода мінеральна 1,5 л', 0, 1, 3, '100003', 6, 18.90, 0, 14.20, 60, 0, 5003);
insert into nomens values(4, 'Сир Гауда ваговий', 1, 2, 1, '221001', 1, 289.00, 0, 231.00, 8.5, 0, 5004);
insert into nomens values(5, 'Ковбаса Лікарська вагова', 1, 2, 4, '281002', 1, 215.50, 0, 170.00, 4.2, 0, 5005);
insert into nomens values(6, 'Печиво вівсяне 300 г', 0, 1, 2, '100006', 20, 41.20, 0, 33.00, 30, 0, 5006);

create table barcodes(barcode_id integer primary key, nomen_id integer, code text);
insert into barcodes values(1, 1, '4820001000016');
insert into barcodes values(2, 2, '4820001000023');
insert into barcodes values(3, 3, '4820001000030');
insert into barcodes values(4, 3, '4820001000047');
insert into barcodes values(5, 6, '4820001000061');

-- Suppliers
create table clients(clients_id integer primary key, shortname text, zkpo text);
insert into clients values(1, 'ТОВ «Галичина-Постач»', '30000001');
insert into clients values(2, 'ПП «Хлібодар»', '30000002');
insert into clients values(3, 'ТОВ «Аква Трейд»', '30000003');
insert into clients values(100, 'Магазин №1 «Центральний»', '30000100');

-- Auto-orders within order_days (dates relative to now)
create table autoorders(autoorder_id integer primary key, ao_note text, ao_client_id integer, date_in text, warehouse_id integer);
insert into autoorders values(1, 'Молочка на тиждень', 1, date('now', '-1 day'), 100);
insert into autoorders values(2, 'Хліб і печиво', 2, date('now'), 100);

create table ao_records(ao_record_id integer primary key, aor_autoorder_id integer, aor_nomen_id integer, aor_ordered real);
insert into ao_records values(1, 1, 1, 24);
insert into ao_records values(2, 1, 4, 5.5);
insert into ao_records values(3, 2, 2, 30);
insert into ao_records values(4, 2, 6, 20);

create table revision_places(rev_place_id integer primary key, rev_place_name text);
insert into revision_places values(1, 'Торговий зал');
insert into revision_places values(2, 'Склад');

-- locked_by: the device holding a revision (take 1); revision 2 is held by another device
create table revision(revision_id integer primary key, revision_date text, revision_lock integer, revision_mark text, rev_place_id integer, locked_by text);
insert into revision values(1, date('now', '-1 day'), 0, 'Молочний відділ', 1, null);
insert into revision values(2, date('now'), 1, 'Напої', 2, 'OTHER-DEVICE');

create table rev_records(rev_records_id integer primary key, revision_id integer, nomen_id integer);
insert into rev_records values(1, 1, 1);
insert into rev_records values(2, 1, 4);
insert into rev_records values(3, 1, 6);
insert into rev_records values(4, 2, 3);
insert into rev_records values(5, 2, 2);

-- Received from devices
create table documents(document_id integer primary key autoincrement, doc_num text, device_key text, local_doc_id integer, created text, clients_id integer, invoice_date text, invoice_num text, object_id integer);
create table docrec(docrec_id integer primary key autoincrement, document_id integer, device_key text, local_docrec_id integer, nomen_id integer, kilk real, ts text, local_doc_id integer);
create table pricereview(pricereview_id integer primary key autoincrement, device_key text, local_pricereview_id integer, created text, user_id integer);
create table pricereview_recs(pricereview_rec_id integer primary key autoincrement, pricereview_id integer, local_pricereview_id integer, nomen_id integer, quantity real);
create table rev_place_kilk(rev_place_kilk_id integer primary key autoincrement, device_key text, id integer, revision_id integer, nomen_id integer, rev_place_id integer, user_id integer, new_kilk real);
create table psychological(psychological_id integer primary key autoincrement, device_key text, user_login text, ts text, ps_date text, note text, block integer, id integer);
create table psychological_records(psychological_record_id integer primary key autoincrement, device_key text, type_price1 integer, price1 real, type_price integer, user_login text, ts text, price real, nomen_id integer, psychological_id integer, id integer);
