/*
 * Wraps one SQLite connection and turns each screen operation into a parameterised SQL statement.
 * The connection is opened in the constructor from the connection string of the IConfiguration
 * that TinyIoC resolves. Public methods bind name/value pairs through Command, then run through
 * Execute, Scalar, Reader or Insert, or call the command's async execute directly. Documents are
 * created through Insert to learn their key, filled with record rows keyed by it, and closed by
 * setting is_closed or is_fixed. Deletes of a header with its records run in one transaction, and
 * shared SQL fragments join goods to makers and units and limit auto-orders to the recent order
 * days.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading.Tasks;
using MileZa.Shared;
using Mono.Data.Sqlite;
using PricesCheck.Models;
using PricesCheck.Synchronization.Enums;

namespace PricesCheck
{
    /// <summary>
    /// Reads and writes the local database (Assets/schema.sql) for the screens and BusinessLogicLayer.
    /// Readers are returned open; the caller reads and closes them.
    /// </summary>
    public class DataAccess
    {
        /// <summary>
        /// Read on each call rather than copied, so the UserId and UserLogin used by CheckAccess
        /// and the record inserts follow the current configuration values.
        /// </summary>
        readonly IConfiguration _configuration;

        /// <summary>
        /// An open connection to the configuration's database, for the screens' own queries.
        /// </summary>
        public SqliteConnection DbConnection { get; }

        /// <summary>
        /// An IConfiguration must be registered in the TinyIoC container before this runs. The
        /// connection opens here and stays open, and every query of this object runs on it.
        /// </summary>
        public DataAccess()
        {
            _configuration = TinyIoC.TinyIoCContainer.Current.Resolve<IConfiguration>();
            DbConnection = new SqliteConnection(_configuration.DbConnectionString);
            DbConnection.Open();
        }

        // parameters: name, value, name, value...
        SqliteCommand Command(string text, params object[] parameters)
        {
            var command = DbConnection.CreateCommand();
            command.CommandText = text;
            // Parameters come as name/value pairs: ("@id", 5, "@name", "x") binds two parameters,
            // and an odd count throws IndexOutOfRangeException on the missing value.
            for (int i = 0; i < parameters.Length; i += 2)
                command.Parameters.AddWithValue((string)parameters[i], parameters[i + 1]);
            return command;
        }

        int Execute(string text, params object[] parameters)
        {
            // Returns the number of affected rows; DeletePrecheckById uses it to learn whether the
            // header row existed.
            using (var command = Command(text, parameters))
                return command.ExecuteNonQuery();
        }

        object Scalar(string text, params object[] parameters)
        {
            // Returns the first column of the first row, or null when there are no rows. Callers
            // query aggregates such as count(*) and coalesce(sum(...), 0), which return one row
            // even on an empty table.
            using (var command = Command(text, parameters))
                return command.ExecuteScalar();
        }

        DbDataReader Reader(string text, params object[] parameters)
        {
            // The command is not wrapped in using, so the returned reader stays open; the caller
            // reads it and closes it.
            return Command(text, parameters).ExecuteReader();
        }

        // Runs an insert and gives the key of the new row.
        int Insert(string text, params object[] parameters)
        {
            // The appended select runs right after the insert on the same connection, so
            // ExecuteScalar returns the new row's rowid, for example 7 when the new row got rowid
            // 7.
            return Convert.ToInt32(Scalar(text + "; select last_insert_rowid()", parameters));
        }

        // Deletes the rows of one document and the document itself while it is still open.
        bool DeleteOpenDocument(string recordsTable, string documentTable, string key, int id)
        {
            // The open check and both deletes share one transaction, so the records and the
            // document are removed together or not at all.
            using (var transaction = DbConnection.BeginTransaction())
            {
                // A null is_closed counts as open. When the document is missing or closed, false
                // is returned before any delete, and disposing the uncommitted transaction rolls
                // it back.
                if (Convert.ToInt32(Scalar("select count(*) from " + documentTable + " where " + key + " = @id and coalesce(is_closed, 0) = 0", "@id", id)) == 0)
                    return false;
                // Records are deleted before the header, so no record is left pointing at a
                // deleted document.
                Execute("delete from " + recordsTable + " where " + key + " = @id", "@id", id);
                Execute("delete from " + documentTable + " where " + key + " = @id", "@id", id);
                transaction.Commit();
                return true;
            }
        }

        /// <summary>
        /// The left joins keep goods that have no maker or unit, with null names; the fragment must
        /// follow a from clause that includes nomens.
        /// </summary>
        const string NomenColumns = @"left join makers on makers.maker_id = nomens.maker_id
            left join si on si.si_id = nomens.si_id";

        // Auto-orders dated within the order days the last sync brought (options.order_days), counted back from @today.
        const string RecentOrders = "julianday(@today) - julianday(date(autoorders.date_in)) <= coalesce((select max(order_days) from options), 0)";

        // Goods auto-ordered from a supplier for a warehouse.
        const string SupplierOrders = @"select aor_nomen_id from ao_records inner join autoorders on autoorders.autoorder_id = ao_records.aor_autoorder_id
            where autoorders.ao_client_id = @client_id and autoorders.warehouse_id = @warehouse_id and " + RecentOrders;

        // ---------- common ----------

        /// <summary>
        /// Number of rows in one of the document tables (pricereview, documents, revision, prechecks, psychological).
        /// </summary>
        [Obsolete("Counts every row of the named table; the table name cannot be a parameter.")]
        public int GetRecordsCount(string tableName)
        {
            // Only a name found in sqlite_master reaches the concatenated query, so an unknown
            // name throws ArgumentException instead of running. The double quotes allow names that
            // are keywords.
            if (Convert.ToInt32(Scalar("select count(*) from sqlite_master where type = 'table' and name = @name", "@name", tableName)) == 0)
                throw new ArgumentException("Unknown table: " + tableName);
            return Convert.ToInt32(Scalar("select count(*) from \"" + tableName + "\""));
        }

        /// <summary>
        /// Whether the logged-in user may open the section: a user_access row of the user decides by its access_mode;
        /// without one, an enabled right for the section in the user's group or any of the user's extra groups grants it.
        /// </summary>
        public bool CheckAccess(AccessSection accessSection)
        {
            // The first non-null value wins. A user_access row decides even when its mode is 0, so
            // a denial there overrides an enabled group right. max() over no rows is null, so the
            // lookup falls through to the group rights and then to 0. Example: with no user_access
            // row and a group right with is_enabled 1, the result is 1 and access is granted.
            object mode = Scalar(@"select coalesce(
                    (select max(access_mode) from user_access where user_id = @user_id and access_id = @access_id),
                    (select max(is_enabled) from rights where access_id = @access_id and rights_grp_id in
                        (select rights_grp_id from users where user_id = @user_id
                         union select right_grp_id from user_rights_grps where user_id = @user_id)),
                    0)",
                "@user_id", _configuration.UserId, "@access_id", (int)accessSection);
            // Any positive access_mode grants access, not only 1.
            return Convert.ToInt32(mode) > 0;
        }

        public async Task<DbDataReader> GetUserBySignature(string signature)
        {
            // Returns every user with that signature, in no set order; an unknown signature gives
            // an empty reader.
            return await Command("select user_id, user_first_name, user_second_name, user_login from users where signature = @signature",
                "@signature", signature).ExecuteReaderAsync();
        }

        // ---------- goods ----------

        public DbDataReader GetNomen(int nomenId)
        {
            // Null is_weight and in_pack read as 0; an unknown nomenId gives an empty reader.
            return Reader("select coalesce(is_weight, 0) as is_weight, coalesce(in_pack, 0) as in_pack from nomens where nomen_id = @nomen_id",
                "@nomen_id", nomenId);
        }

        public DbDataReader GetNomens()
        {
            // The code column is one barcode picked by limit 1 with no order. For a good with
            // several barcodes, which one appears is not fixed; a good with no barcode gets null.
            return Reader(@"select nomens.nomen_id, nomen_name, maker_name, si_name, coalesce(out_price, 0) as out_price,
                    coalesce(purchase_price, 0) as purchase_price, coalesce(action_id, 0) as action_id, coalesce(w3_nomen_id, 0) as w3_nomen_id,
                    (select code from barcodes where barcodes.nomen_id = nomens.nomen_id limit 1) as code
                from nomens " + NomenColumns + " order by nomen_name");
        }

        public async Task<DbDataReader> GetNomensByRevisionId(int revisionId)
        {
            // distinct keeps a good once, even when several rev_records rows of the revision list
            // it.
            return await Command(@"select distinct nomens.nomen_id, nomen_name,
                    (select code from barcodes where barcodes.nomen_id = nomens.nomen_id limit 1) as code
                from rev_records inner join nomens on nomens.nomen_id = rev_records.nomen_id
                where rev_records.revision_id = @revision_id order by nomen_name",
                "@revision_id", revisionId).ExecuteReaderAsync();
        }

        public DbDataReader SearchNomens(string text)
        {
            // Matches the text anywhere in the name. A % or _ typed by the user also acts as a
            // wildcard, and empty text matches every good; SQLite's like ignores case only for
            // ASCII letters.
            return Reader("select nomen_id, nomen_name from nomens where nomen_name like '%' || @text || '%' order by nomen_name", "@text", text);
        }

        public DbDataReader SearchNomen(string barcode)
        {
            // Matches the barcode exactly; a barcode linked to several goods gives one row for
            // each good.
            return Reader(@"select nomens.nomen_id, nomen_name, nomen_code, coalesce(purchase_price, 0) as purchase_price, coalesce(out_price, 0) as out_price
                from nomens inner join barcodes on barcodes.nomen_id = nomens.nomen_id where barcodes.code = @code",
                "@code", barcode);
        }

        // ---------- goods reception ----------

        public int CreateReceptionGoodsDocument()
        {
            // A new invoice starts open, with an empty number and client and object 0, and its
            // header fields are set later. The return value is its local_doc_id.
            return Insert("insert into documents(created, invoice_date, invoice_num, clients_id, object_id, is_closed) values(@created, @invoice_date, '', 0, 0, 0)",
                "@created", DateTime.Now, "@invoice_date", DateTime.Today);
        }

        public async Task<DbDataReader> GetReceptionGoodsAsync()
        {
            // The left join keeps invoices whose client is still 0 or unknown, with a null
            // shortname; the newest invoices come first.
            return await Command(@"select documents.created, clients.shortname, documents.doc_num, documents.clients_id, documents.invoice_date,
                    documents.invoice_num, documents.is_closed, documents.local_doc_id, documents.object_id
                from documents left join clients on clients.clients_id = documents.clients_id
                order by documents.local_doc_id desc").ExecuteReaderAsync();
        }

        public DbDataReader GetReceptionGood(int localDocId)
        {
            return Reader(@"select documents.created, clients.shortname, documents.doc_num, documents.clients_id, documents.invoice_date,
                    documents.invoice_num, documents.is_closed, documents.local_doc_id, documents.object_id
                from documents left join clients on clients.clients_id = documents.clients_id
                where documents.local_doc_id = @local_doc_id",
                "@local_doc_id", localDocId);
        }

        public int GetDocumentRecordsCount(int localDocId)
        {
            return Convert.ToInt32(Scalar("select count(*) from docrec where local_doc_id = @local_doc_id", "@local_doc_id", localDocId));
        }

        /// <summary>
        /// Sets one header field of an invoice: invoice_date, invoice_num, clients_id or object_id.
        /// </summary>
        public void UpdateReceptionGoodsData(string fieldName, object value, int documentId)
        {
            // The field name is concatenated into the SQL, so only these four names are accepted
            // and any other throws ArgumentException.
            if (Array.IndexOf(new[] { "invoice_date", "invoice_num", "clients_id", "object_id" }, fieldName) < 0)
                throw new ArgumentException("Not a header field: " + fieldName);
            Execute("update documents set " + fieldName + " = @value where local_doc_id = @local_doc_id", "@value", value, "@local_doc_id", documentId);
        }

        public void UpdateInvoiceNum(string value, int documentId)
        {
            // A null number is stored as an empty string, the same value
            // CreateReceptionGoodsDocument starts with.
            Execute("update documents set invoice_num = @invoice_num where local_doc_id = @local_doc_id", "@invoice_num", value ?? "", "@local_doc_id", documentId);
        }

        public async Task<bool> DeleteReceptionGoodsAsync(int localDocId)
        {
            // DeleteOpenDocument runs synchronously on the calling thread, and the Task only wraps
            // its result. The result is true when the open invoice and its docrec rows were
            // deleted.
            return await Task.FromResult(DeleteOpenDocument("docrec", "documents", "local_doc_id", localDocId));
        }

        public async Task<bool> FixReceptionGoodsAsync(int localDocId)
        {
            // True only when an open invoice was closed here; an invoice that is already closed or
            // missing updates no row and gives false.
            return await Command("update documents set is_closed = 1 where local_doc_id = @local_doc_id and coalesce(is_closed, 0) = 0",
                "@local_doc_id", localDocId).ExecuteNonQueryAsync() > 0;
        }

        /// <summary>
        /// Shared by the sync and async record readers. The left joins keep records whose good is
        /// not in nomens, and the newest records come first.
        /// </summary>
        const string DocumentRecords = @"select docrec.local_docrec_id, docrec.nomen_id, coalesce(docrec.kilk, 0) as kilk, nomen_name, maker_name, si_name,
                coalesce(is_weight, 0) as is_weight, nomen_code
            from docrec left join nomens on nomens.nomen_id = docrec.nomen_id " + NomenColumns + @"
            where docrec.local_doc_id = @local_doc_id order by docrec.local_docrec_id desc";

        public DbDataReader GetDocumentRecords(int localDocumentId)
        {
            return Reader(DocumentRecords, "@local_doc_id", localDocumentId);
        }

        public async Task<DbDataReader> GetReceptionGoodsRecordsAsync(int localDocID)
        {
            return await Command(DocumentRecords, "@local_doc_id", localDocID).ExecuteReaderAsync();
        }

        public void AddDocumentRecord(int localDocId, int nomenId, double kilk)
        {
            // ts stamps the time of the change; UpdateDocumentRecord refreshes it.
            Execute("insert into docrec(local_doc_id, nomen_id, kilk, ts) values(@local_doc_id, @nomen_id, @kilk, @ts)",
                "@local_doc_id", localDocId, "@nomen_id", nomenId, "@kilk", kilk, "@ts", DateTime.Now);
        }

        public void DeleteDocumentRecord(int localDocRecId)
        {
            Execute("delete from docrec where local_docrec_id = @local_docrec_id", "@local_docrec_id", localDocRecId);
        }

        public async Task UpdateDocumentRecord(double kilk, int localDocumentRecordId)
        {
            await Command("update docrec set kilk = @kilk, ts = @ts where local_docrec_id = @local_docrec_id",
                "@kilk", kilk, "@ts", DateTime.Now, "@local_docrec_id", localDocumentRecordId).ExecuteNonQueryAsync();
        }

        /// <summary>
        /// Warehouses (recipients) that have auto-orders.
        /// </summary>
        public DbDataReader GetObjects()
        {
            // Lists only clients that appear as the warehouse of some auto-order, whatever the
            // order's date.
            return Reader("select clients_id, shortname from clients where clients_id in (select warehouse_id from autoorders) order by shortname");
        }

        /// <summary>
        /// Suppliers with auto-orders for the warehouse.
        /// </summary>
        public DbDataReader GetClients(int objectId)
        {
            // Suppliers are the clients named as ao_client_id in any auto-order for the warehouse,
            // without the order-days limit that applies to goods.
            return Reader("select clients_id, shortname from clients where clients_id in (select ao_client_id from autoorders where warehouse_id = @warehouse_id) order by shortname",
                "@warehouse_id", objectId);
        }

        /// <summary>
        /// Total auto-ordered quantity of the good for the warehouse within the order days.
        /// </summary>
        public double GetOrderedCount(int warehouseId, int nomenId)
        {
            // RecentOrders compares whole days. With order_days 3 and @today on the 10th, an order
            // dated the 7th at any hour counts (10 - 7 = 3) and one dated the 6th does not. With
            // no options row the limit is 0, so only orders dated today count; no matching rows
            // gives 0.
            return Convert.ToDouble(Scalar(@"select coalesce(sum(aor_ordered), 0) from ao_records
                    inner join autoorders on autoorders.autoorder_id = ao_records.aor_autoorder_id
                where autoorders.warehouse_id = @warehouse_id and ao_records.aor_nomen_id = @nomen_id and " + RecentOrders,
                "@warehouse_id", warehouseId, "@nomen_id", nomenId, "@today", DateTime.Today));
        }

        /// <summary>
        /// Quantity of the good already taken in by the other invoices for the same warehouse.
        /// </summary>
        public double GetOtherOrderedCount(int localDocumentId, int nomenId)
        {
            // Sums every other invoice whose object_id equals this invoice's, whether open or
            // closed. If the invoice does not exist, the subquery is null, the comparison never
            // holds and the result is 0.
            return Convert.ToDouble(Scalar(@"select coalesce(sum(docrec.kilk), 0) from docrec
                    inner join documents on documents.local_doc_id = docrec.local_doc_id
                where docrec.nomen_id = @nomen_id and documents.local_doc_id <> @local_doc_id
                  and documents.object_id = (select object_id from documents where local_doc_id = @local_doc_id)",
                "@nomen_id", nomenId, "@local_doc_id", localDocumentId));
        }

        /// <summary>
        /// Goods of the supplier's auto-orders for the warehouse (localDocId is the invoice they are picked for).
        /// </summary>
        public DbDataReader SearchNomenForDocument(int clientId, int localDocId, int warehouseId)
        {
            // The goods come from SupplierOrders, limited by RecentOrders to the order days
            // counted back from today. The maker is left joined, so goods without a maker stay in
            // the list.
            return Reader(@"select nomens.nomen_id, nomen_name, maker_name,
                    (select code from barcodes where barcodes.nomen_id = nomens.nomen_id limit 1) as code
                from nomens left join makers on makers.maker_id = nomens.maker_id
                where nomens.nomen_id in (" + SupplierOrders + ") order by nomen_name",
                "@client_id", clientId, "@warehouse_id", warehouseId, "@today", DateTime.Today);
        }

        public DbDataReader SearchNomenForDocumentByBarcode(int clientId, int localDocId, int warehouseId, string barcode)
        {
            // Returns the good only when the scanned barcode belongs to one of the supplier's
            // recent auto-ordered goods for the warehouse; otherwise the reader is empty.
            return Reader(@"select nomens.nomen_id from nomens inner join barcodes on barcodes.nomen_id = nomens.nomen_id
                where barcodes.code = @code and nomens.nomen_id in (" + SupplierOrders + ")",
                "@code", barcode, "@client_id", clientId, "@warehouse_id", warehouseId, "@today", DateTime.Today);
        }

        // ---------- price review ----------

        public async Task<DbDataReader> GetPriceReviewDocumensAsync()
        {
            // A null is_closed reads as 0, the open state that the delete and fix methods look
            // for; the newest reviews come first.
            return await Command("select local_pricereview_id, created, pricereview_id, coalesce(is_closed, 0) as is_closed from pricereview order by local_pricereview_id desc")
                .ExecuteReaderAsync();
        }

        public async Task<bool> DeletePriceReviewAsync(int localPricereviewId)
        {
            // The same synchronous open-only delete as for invoices, applied to pricereview_recs
            // and pricereview.
            return await Task.FromResult(DeleteOpenDocument("pricereview_recs", "pricereview", "local_pricereview_id", localPricereviewId));
        }

        public async Task<bool> FixPriceReviewAsync(int localPricereviewId)
        {
            // True only for a review that was still open.
            return await Command("update pricereview set is_closed = 1 where local_pricereview_id = @local_pricereview_id and coalesce(is_closed, 0) = 0",
                "@local_pricereview_id", localPricereviewId).ExecuteNonQueryAsync() > 0;
        }

        public async Task AddPriceReviewRecord(int localPricereviewId, int nomenId, int quantity)
        {
            // Nothing here checks whether the good already has a row in the review.
            await Command("insert into pricereview_recs(local_pricereview_id, nomen_id, quantity) values(@local_pricereview_id, @nomen_id, @quantity)",
                "@local_pricereview_id", localPricereviewId, "@nomen_id", nomenId, "@quantity", quantity).ExecuteNonQueryAsync();
        }

        public async Task DeletePriceReviewRecord(int localPricereviewRecId)
        {
            await Command("delete from pricereview_recs where local_pricereview_rec_id = @local_pricereview_rec_id",
                "@local_pricereview_rec_id", localPricereviewRecId).ExecuteNonQueryAsync();
        }

        // ---------- revisions ----------

        public DbDataReader GetRevisions()
        {
            // Null take and rev_place_id read as 0.
            return Reader("select revision_id, revision_mark, revision_date, coalesce(take, 0) as take, coalesce(rev_place_id, 0) as rev_place_id from revision order by revision_id");
        }

        public DbDataReader GetRevisionPlaces()
        {
            return Reader("select rev_place_id, rev_place_name from revision_places order by rev_place_id");
        }

        public DbDataReader GetRevisionRecords(int revisionId)
        {
            // Gives one row per count at a place, newest first; the left joins keep counts whose
            // good or place is missing.
            return Reader(@"select rev_place_kilk.id, rev_place_kilk.nomen_id, coalesce(new_kilk, 0) as new_kilk, nomen_name, maker_name, nomen_code, si_name,
                    rev_place_kilk.rev_place_id, rev_place_name
                from rev_place_kilk left join nomens on nomens.nomen_id = rev_place_kilk.nomen_id " + NomenColumns + @"
                    left join revision_places on revision_places.rev_place_id = rev_place_kilk.rev_place_id
                where rev_place_kilk.revision_id = @revision_id order by rev_place_kilk.id desc",
                "@revision_id", revisionId);
        }

        public DbDataReader GetRevisionRecord(int nomenId, int revisionId, int revPlaceId)
        {
            // Looks up the count of one good at one place of one revision; an empty reader means
            // that no count has been entered yet.
            return Reader(@"select rev_place_kilk.id, coalesce(new_kilk, 0) as new_kilk, rev_place_kilk.rev_place_id, nomen_name
                from rev_place_kilk left join nomens on nomens.nomen_id = rev_place_kilk.nomen_id
                where rev_place_kilk.nomen_id = @nomen_id and rev_place_kilk.revision_id = @revision_id and rev_place_kilk.rev_place_id = @rev_place_id",
                "@nomen_id", nomenId, "@revision_id", revisionId, "@rev_place_id", revPlaceId);
        }

        public void RevisionAddRecord(int revisionId, int nomenId, double newKilk, int revPlaceId, int userId)
        {
            // Each call inserts a new count row; for a good, revision and place that already have
            // a count, RevisionUpdateRecord changes it instead.
            Execute("insert into rev_place_kilk(revision_id, nomen_id, rev_place_id, user_id, new_kilk) values(@revision_id, @nomen_id, @rev_place_id, @user_id, @new_kilk)",
                "@revision_id", revisionId, "@nomen_id", nomenId, "@rev_place_id", revPlaceId, "@user_id", userId, "@new_kilk", newKilk);
        }

        public void RevisionUpdateRecord(int revisionId, int nomenId, double newKilk, int revPlaceId, int userId)
        {
            // Matches on revision, good and place together and updates no row when no count
            // exists, so the first count must go through RevisionAddRecord.
            Execute("update rev_place_kilk set new_kilk = @new_kilk, user_id = @user_id where revision_id = @revision_id and nomen_id = @nomen_id and rev_place_id = @rev_place_id",
                "@new_kilk", newKilk, "@user_id", userId, "@revision_id", revisionId, "@nomen_id", nomenId, "@rev_place_id", revPlaceId);
        }

        /// <summary>
        /// Deletes the not yet sent counts of the good, at every place.
        /// </summary>
        public void DeleteRevisionRecord(int nomenId)
        {
            // Unlike the other revision queries, this filter has no revision_id, so it spans every
            // revision as well as every place.
            Execute("delete from rev_place_kilk where nomen_id = @nomen_id and rev_place_kilk_id = -1", "@nomen_id", nomenId);
        }

        /// <summary>
        /// Codes of the revision's goods that have no count yet.
        /// </summary>
        public DbDataReader GetSkippedRecords(int revisionId)
        {
            // A good counted at any one place is no longer skipped; only goods with no count at
            // all in the revision are listed.
            return Reader(@"select nomen_code from rev_records inner join nomens on nomens.nomen_id = rev_records.nomen_id
                where rev_records.revision_id = @revision_id
                  and not exists (select 1 from rev_place_kilk where rev_place_kilk.revision_id = rev_records.revision_id and rev_place_kilk.nomen_id = rev_records.nomen_id)",
                "@revision_id", revisionId);
        }

        // ---------- competitor price monitoring ----------

        public int CreatePsychologicalDocument()
        {
            // ts and ps_date both take the current time, and a null login is stored as an empty
            // string. The return value is the new id.
            return Insert("insert into psychological(user_login, ts, ps_date) values(@user_login, @ts, @ps_date)",
                "@user_login", _configuration.UserLogin ?? "", "@ts", DateTime.Now, "@ps_date", DateTime.Now);
        }

        public void UpdatePsychologicalDocument(Psychological psychological)
        {
            // Null text fields are stored as empty strings, and ts is refreshed on every save.
            Execute("update psychological set note = @note, block = @block, rival1 = @rival1, rival2 = @rival2, monitoring_type = @monitoring_type, ts = @ts where id = @id",
                "@note", psychological.Note ?? "", "@block", psychological.Block, "@rival1", psychological.Rival1 ?? "", "@rival2", psychological.Rival2 ?? "",
                "@monitoring_type", psychological.MonitoringType, "@ts", DateTime.Now, "@id", psychological.Id);
        }

        public DbDataReader GetPsychologicalDocument(int id)
        {
            return Reader("select id, block, ps_date, rival1, rival2, note, monitoring_type, psychological_id_central, is_fixed from psychological where id = @id", "@id", id);
        }

        public DbDataReader GetPsychologicalDocuments()
        {
            return Reader("select id, note, rival1, rival2, psychological_id_central, ps_date, is_fixed from psychological order by id desc");
        }

        public int GetPsychologicalDocumentRecordsCount(int id)
        {
            return Convert.ToInt32(Scalar("select count(*) from psychological_records where psychological_id = @id", "@id", id));
        }

        /// <summary>
        /// Closes the document and its records; the next full sync sends them.
        /// </summary>
        public void FixPsychologicalDocument(int documentId)
        {
            // Both flags change in one transaction; if either update throws, disposing the
            // uncommitted transaction rolls both back.
            using (var transaction = DbConnection.BeginTransaction())
            {
                Execute("update psychological set is_fixed = 1 where id = @id", "@id", documentId);
                Execute("update psychological_records set is_fixed = 1 where psychological_id = @id", "@id", documentId);
                transaction.Commit();
            }
        }

        public void DeletePsychologicalDocument(int id)
        {
            using (var transaction = DbConnection.BeginTransaction())
            {
                // Records are deleted before the document, in one transaction, whether or not the
                // document is fixed.
                Execute("delete from psychological_records where psychological_id = @id", "@id", id);
                Execute("delete from psychological where id = @id", "@id", id);
                transaction.Commit();
            }
        }

        /// <summary>
        /// The shared select for monitoring records; callers append their where and order clauses
        /// after NomenColumns.
        /// </summary>
        const string PsychologicalRecords = @"select psychological_records.id, psychological_id, psychological_records.nomen_id, price, price1, type_price, type_price1,
                nomen_name, maker_name, si_name, nomen_code, coalesce(out_price, 0) as out_price, coalesce(purchase_price, 0) as purchase_price
            from psychological_records left join nomens on nomens.nomen_id = psychological_records.nomen_id " + NomenColumns;

        public DbDataReader GetPsychologicalDocumentRecords(int id)
        {
            return Reader(PsychologicalRecords + " where psychological_id = @id order by psychological_records.id desc", "@id", id);
        }

        public DbDataReader GetPsychologicalDocumentRecordByNomenId(PsychologicalRecord psychologicalRecord)
        {
            // Finds the record of one good in one document; if the good was added twice, every
            // such row comes back.
            return Reader(PsychologicalRecords + " where psychological_id = @psychological_id and psychological_records.nomen_id = @nomen_id",
                "@psychological_id", psychologicalRecord.PsychologicalId, "@nomen_id", psychologicalRecord.NomenId);
        }

        public int AddPsychologicalDocumentRecord(PsychologicalRecord psychologicalRecord)
        {
            // The enum price types are stored as their integer values; the return value is the new
            // record's id.
            return Insert(@"insert into psychological_records(psychological_id, nomen_id, price, price1, type_price, type_price1, user_login, ts)
                values(@psychological_id, @nomen_id, @price, @price1, @type_price, @type_price1, @user_login, @ts)",
                "@psychological_id", psychologicalRecord.PsychologicalId, "@nomen_id", psychologicalRecord.NomenId,
                "@price", psychologicalRecord.Price, "@price1", psychologicalRecord.Price1,
                "@type_price", (int)psychologicalRecord.TypePrice, "@type_price1", (int)psychologicalRecord.TypePrice1,
                "@user_login", _configuration.UserLogin ?? "", "@ts", DateTime.Now);
        }

        public void UpdatePsychologicalDocumentRecord(PsychologicalRecord psychologicalRecord)
        {
            // Records the login and time of the last edit, overwriting the ones written at insert.
            Execute("update psychological_records set price = @price, price1 = @price1, type_price = @type_price, type_price1 = @type_price1, user_login = @user_login, ts = @ts where id = @id",
                "@price", psychologicalRecord.Price, "@price1", psychologicalRecord.Price1,
                "@type_price", (int)psychologicalRecord.TypePrice, "@type_price1", (int)psychologicalRecord.TypePrice1,
                "@user_login", _configuration.UserLogin ?? "", "@ts", DateTime.Now, "@id", psychologicalRecord.Id);
        }

        public void DeletePsychologicalDocumentRecord(int id)
        {
            Execute("delete from psychological_records where id = @id", "@id", id);
        }

        // ---------- pre-checks ----------

        public int CreatePrecheck(string code, PrecheckType precheckType)
        {
            // The pre-check type is stored as its integer value; the return value is the new id.
            return Insert("insert into prechecks(code, ts, precheck_type) values(@code, @ts, @precheck_type)",
                "@code", code, "@ts", DateTime.Now, "@precheck_type", (int)precheckType);
        }

        PrecheckModel ReadPrecheck(DbDataReader reader)
        {
            // Expects the columns id, code, ts, status and precheck_type. The queries coalesce
            // status, so a null becomes false instead of failing the conversion.
            return new PrecheckModel
            {
                Id = Convert.ToInt32(reader["id"]),
                Code = reader["code"].ToString(),
                TS = new DateTimeOffset(Convert.ToDateTime(reader["ts"])),
                Status = Convert.ToInt32(reader["status"]) != 0,
                PrecheckType = (PrecheckType)Convert.ToInt32(reader["precheck_type"])
            };
        }

        public List<PrecheckModel> GetAllPrechecks()
        {
            var result = new List<PrecheckModel>();
            // Reads every pre-check, newest first, and closes the reader before returning the
            // list.
            using (var reader = Reader("select id, code, ts, coalesce(status, 0) as status, precheck_type from prechecks order by id desc"))
                while (reader.Read())
                    result.Add(ReadPrecheck(reader));
            return result;
        }

        /// <summary>
        /// The pre-check with this id, or null when there is none.
        /// </summary>
        public PrecheckModel GetPrecheckById(int id)
        {
            // Reads at most the first row; a missing id gives null.
            using (var reader = Reader("select id, code, ts, coalesce(status, 0) as status, precheck_type from prechecks where id = @id", "@id", id))
                return reader.Read() ? ReadPrecheck(reader) : null;
        }

        public bool DeletePrecheckById(int id)
        {
            using (var transaction = DbConnection.BeginTransaction())
            {
                // Lines are deleted first, inside one transaction. The result reports only whether
                // the header row existed, so a header that is already gone gives false even after
                // its lines are removed.
                Execute("delete from prechecks_records where precheck_id = @id", "@id", id);
                bool deleted = Execute("delete from prechecks where id = @id", "@id", id) > 0;
                transaction.Commit();
                return deleted;
            }
        }

        /// <summary>
        /// Lines of the pre-check with the name, code, unit and price (the promo price when there is one) of their good, found by its w3 id.
        /// </summary>
        public List<PrecheckRecordModel> GetPrecheckRecordsById(int precheckId)
        {
            var result = new List<PrecheckRecordModel>();
            // The limit 1 subquery joins each line to at most one good by w3_nomen_id, so a line
            // is not repeated when several goods share that id. Price example: act_price 12.5
            // gives 12.5, while act_price 0 or null falls back to out_price, and to 0 when the
            // good is missing.
            using (var reader = Reader(@"select prechecks_records.id, precheck_id, prechecks_records.w3_nomen_id, coalesce(nomen_code, 0) as nomen_code, nomen_name, si_name,
                    case when act_price > 0 then act_price else coalesce(out_price, 0) end as price,
                    coalesce(ordered_count, 0) as ordered_count, coalesce(prepared_count, 0) as prepared_count
                from prechecks_records left join nomens on nomens.nomen_id =
                    (select nomen_id from nomens where nomens.w3_nomen_id = prechecks_records.w3_nomen_id limit 1)
                left join si on si.si_id = nomens.si_id
                where precheck_id = @precheck_id order by prechecks_records.id", "@precheck_id", precheckId))
            {
                while (reader.Read())
                {
                    // A line whose good is missing gets an empty name and unit, because
                    // DBNull.ToString() is empty, and code 0 from the coalesce.
                    result.Add(new PrecheckRecordModel
                    {
                        Id = Convert.ToInt32(reader["id"]),
                        PrecheckId = Convert.ToInt32(reader["precheck_id"]),
                        W3NomenId = Convert.ToInt32(reader["w3_nomen_id"]),
                        NomenCode = Convert.ToInt32(reader["nomen_code"]),
                        Name = reader["nomen_name"].ToString(),
                        SiName = reader["si_name"].ToString(),
                        Price = Convert.ToDouble(reader["price"]),
                        OrderedCount = Convert.ToDouble(reader["ordered_count"]),
                        PreparedCount = Convert.ToDouble(reader["prepared_count"])
                    });
                }
            }
            return result;
        }

        public int CreatePrecheckRecord(PrecheckRecordModel precheckRecord)
        {
            // Stores the good by its w3 id, not its nomen_id; GetPrecheckRecordsById resolves the
            // good when reading.
            return Insert("insert into prechecks_records(precheck_id, w3_nomen_id, ordered_count, prepared_count) values(@precheck_id, @w3_nomen_id, @ordered_count, @prepared_count)",
                "@precheck_id", precheckRecord.PrecheckId, "@w3_nomen_id", precheckRecord.W3NomenId,
                "@ordered_count", precheckRecord.OrderedCount, "@prepared_count", precheckRecord.PreparedCount);
        }

        public void DeletePrecheckRecordById(int id)
        {
            Execute("delete from prechecks_records where id = @id", "@id", id);
        }

        public void UpdatePrecheckRecordPreparedCount(int id, double preparedCount)
        {
            // Changes only the prepared count; the ordered count stays as it was created.
            Execute("update prechecks_records set prepared_count = @prepared_count where id = @id", "@prepared_count", preparedCount, "@id", id);
        }
    }
}
