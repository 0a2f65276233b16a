-- Local database of the app, created once on a new install.
-- Reference tables are filled by Synchronization.Download; documents are written by the app and sent by Synchronization.Upload.

create table options (
    order_days integer,
    max_doc_id integer,
    max_docrec_id integer,
    max_pricereview_id integer,
    max_price_review_id integer,
    max_price_review_rec_id integer,
    max_rev_place_kilk_id integer
);

create table users (
    user_id integer primary key,
    signature text,
    user_second_name text,
    user_first_name text,
    user_surname text,
    user_keyword text,
    user_login text,
    rights_grp_id integer
);

create table rights (
    right_id integer primary key,
    rights_grp_id integer,
    access_id integer,
    is_enabled integer
);

create table user_access (
    user_id integer,
    access_id integer,
    access_mode integer
);

create table user_rights_grps (
    user_id integer,
    right_grp_id integer
);

create table si (
    si_id integer primary key,
    si_name text
);

create table makers (
    maker_id integer primary key,
    maker_name text
);

create table nomens (
    nomen_id integer primary key,
    nomen_name text,
    is_weight integer,
    si_id integer,
    maker_id integer,
    nomen_code text,
    in_pack real,
    out_price real,
    act_price real,
    purchase_price real,
    rest real,
    action_id integer,
    w3_nomen_id integer
);

create table barcodes (
    barcode_id integer,
    nomen_id integer,
    code text
);
create index barcodes_code on barcodes(code);

create table clients (
    clients_id integer primary key,
    shortname text,
    zkpo text
);

create table autoorders (
    autoorder_id integer primary key,
    ao_note text,
    ao_client_id integer,
    date_in datetime,
    warehouse_id integer
);

create table ao_records (
    ao_record_id integer primary key,
    aor_autoorder_id integer,
    aor_nomen_id integer,
    aor_ordered real
);

create table documents (
    local_doc_id integer primary key autoincrement,
    document_id integer,
    doc_num text,
    created datetime,
    clients_id integer default 0,
    object_id integer default 0,
    invoice_date datetime,
    invoice_num text default '',
    is_closed integer default 0
);

create table docrec (
    local_docrec_id integer primary key autoincrement,
    docrec_id integer,
    local_doc_id integer,
    nomen_id integer,
    kilk real default 0,
    ts datetime
);

create table pricereview (
    local_pricereview_id integer primary key autoincrement,
    pricereview_id integer,
    created datetime,
    user_id integer,
    is_closed integer default 0
);

create table pricereview_recs (
    local_pricereview_rec_id integer primary key,
    local_pricereview_id integer,
    nomen_id integer,
    quantity integer default 0
);

create table revision_places (
    rev_place_id integer primary key,
    rev_place_name text
);

create table revision (
    revision_id integer primary key,
    revision_date datetime,
    revision_lock integer,
    revision_mark text,
    rev_place_id integer,
    take integer default 0
);

create table rev_records (
    rev_records_id integer primary key,
    revision_id integer,
    nomen_id integer
);

create table rev_place_kilk (
    id integer primary key autoincrement,
    rev_place_kilk_id integer default -1,
    revision_id integer,
    nomen_id integer,
    rev_place_id integer,
    user_id integer,
    new_kilk real default 0
);

create table psychological (
    id integer primary key,
    psychological_id_central integer default 0,
    user_login text default '',
    ts datetime,
    ps_date datetime,
    note text default '',
    block integer default 0,
    rival1 text default '',
    rival2 text default '',
    monitoring_type integer default 0,
    is_fixed integer default 0
);

create table psychological_records (
    id integer primary key,
    psychological_record_id_central integer default 0,
    psychological_id integer,
    nomen_id integer,
    price real default 0,
    price1 real default 0,
    type_price integer default 0,
    type_price1 integer default 0,
    user_login text default '',
    ts datetime,
    is_fixed integer default 0
);

create table prechecks (
    id integer primary key,
    code text,
    ts datetime,
    precheck_type integer,
    status integer default 0
);

create table prechecks_records (
    id integer primary key,
    precheck_id integer,
    w3_nomen_id integer,
    ordered_count real default 0,
    prepared_count real default 0
);
