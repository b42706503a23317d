-- The home page's tables, in SQLite.
create table ewpi_product_usergroup (ugid text, product_code text);
create table ewpi_document (doc_id text primary key, title text, lang_name text, rpt_date text, product_code text, doc_active text, show text, lang text);
create table ewpi_userprofile (userprofile_id text primary key, firstname text, lastname text, cname_tc text, cname_sc text);
create table ewpi_homelink (link_id text primary key, type text, active text, sort_order integer, cp text, cp_tc text, cp_sc text, link text, link_tc text, link_sc text);
create table _en_richtext (id text primary key, text text);
create table _en_application (objid text primary key, description text);
create table _en_translation (section text, name text, lang text, label text);
