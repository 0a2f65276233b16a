/*
 * Turns query results from a local DataAccess layer into model objects for revisions,
 * "psychological" documents, price reviews, reception-goods documents, clients and nomens, and
 * forwards inserts, updates and deletes to that layer unchanged. Read methods follow one pattern:
 * take a DbDataReader from DataAccess, copy columns by name into a new model per row, close the
 * reader and return a list or a single object. Shared state is the DataAccess instance and the
 * IConfiguration resolved from TinyIoC, into which user sign-in and sign-out write the current
 * user's id, name and login. When no row matches, some single-item lookups return a default object
 * with Id 0 and others return null, as each method notes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading.Tasks;
using Java.IO;
using PricesCheck.Models;
using PricesCheck.Synchronization.Enums;
using MileZa.Shared;
using TinyIoC;

namespace PricesCheck.BLL
{
	internal class BusinessLogicLayer
	{
		/// <summary>
		/// Created once per instance in the constructor; every read and write in this class goes
		/// through it.
		/// </summary>
		private DataAccess _dataAccess;
		readonly IConfiguration _configuration;

		public BusinessLogicLayer()
		{
			_dataAccess = new DataAccess();
			// The TinyIoC container must already hold an IConfiguration registration when this
			// class is constructed, or the resolve fails.
			_configuration = TinyIoCContainer.Current.Resolve<IConfiguration>();
		}
		public void ClearUserData()
		{
            // -1 is also what GetUserBySignatureAsync returns when no user matches, so it serves
            // as the signed-out marker, with fixed "not signed in" text standing in for a name.
            _configuration.UserId = -1;
            _configuration.UserName = "Вхід не виконано";
        }

        public List<Revision> GetRevisions()
        {
            // Each row becomes one Revision; revision_date is read as a string and parsed with
            // DateTime.Parse, so it must be in a format the current culture accepts.
            DbDataReader reader = _dataAccess.GetRevisions();
            List<Revision> resultList = new List<Revision>();
            while (reader.Read())
            {
                Revision revision = new Revision();
                revision.RevisionID = Convert.ToInt32(reader["revision_id"]);
                revision.RevisionMark = reader["revision_mark"].ToString();
                revision.RevisionDate = DateTime.Parse(reader["revision_date"].ToString());
                revision.Take = Convert.ToInt32(reader["take"]);
                revision.RevisionPlaceId = Convert.ToInt32(reader["rev_place_id"]);
                resultList.Add(revision);
            }
            reader.Close();
            return resultList;
        }

        /// <summary>
        /// Returns display text, not a number: a count of 0 yields a fixed "no documents" message,
        /// otherwise a label plus the count, e.g. 3 gives "Документів: 3".
        /// </summary>
        public string GetDocumentsCount(string tableName)
        {
            int documentsCount = 0;
#pragma warning disable CS0618 // Type or member is obsolete
            documentsCount = _dataAccess.GetRecordsCount(tableName);
#pragma warning restore CS0618 // Type or member is obsolete
            if (documentsCount == 0)
                return "Немає документів";
            else
                return "Документів: " + documentsCount.ToString();

        }

        public int CreatePsychologicalDocument()
        {
            return _dataAccess.CreatePsychologicalDocument();
        }

        public void UpdatePsychologicalDocument(Psychological psychological)
        {
            _dataAccess.UpdatePsychologicalDocument(psychological);
        }

        public void DeletePsychologicalDocumentRecord(int id)
        {
            _dataAccess.DeletePsychologicalDocumentRecord(id);
        }
        public bool CheckAccess(AccessSection accessSection)
        {
            return _dataAccess.CheckAccess(accessSection);
        }
        
		public void UpdatePsychologicalDocumentRecord(PsychologicalRecord psychologicalRecord)
		{
			_dataAccess.UpdatePsychologicalDocumentRecord(psychologicalRecord);
		}

		/// <summary>
		/// The passed record is used only as the lookup key for DataAccess; a fresh record is
		/// filled from the result. If several rows come back, each overwrites the fields, so the
		/// last row wins. If none come back, the fresh record keeps its defaults, including Id 0,
		/// which AddPsychologicalDocumentRecord reads as "not found".
		/// </summary>
		public PsychologicalRecord GetPsychologicalDocumentRecord(PsychologicalRecord psychologicalRecord)
		{
			PsychologicalRecord record = new PsychologicalRecord();
			DbDataReader reader = _dataAccess.GetPsychologicalDocumentRecordByNomenId(psychologicalRecord);
			while (reader.Read())
			{
				record.PsychologicalId = Convert.ToInt32(reader["psychological_id"]);
				// These columns go through ToString before conversion, so a DBNull becomes an
				// empty string and Convert.ToInt32 or ToDecimal throws a FormatException instead
				// of yielding 0.
				record.NomenId = Convert.ToInt32(reader["nomen_id"].ToString());
				record.Price = Convert.ToDecimal(reader["price"].ToString());
				record.Price1 = Convert.ToDecimal(reader["price1"].ToString());
				record.TypePrice = Convert.ToInt32(reader["type_price"].ToString());
				record.TypePrice1 = Convert.ToInt32(reader["type_price1"].ToString());
				record.Id = Convert.ToInt32(reader["id"].ToString());
				record.NomenName = reader["nomen_name"].ToString();
				record.MakerName = reader["maker_name"].ToString();
				record.SiName = reader["si_name"].ToString();
				record.NomenCode = Convert.ToInt32(reader["nomen_code"].ToString());
				record.RealizationPrice = Convert.ToDecimal(reader["out_price"]);
				record.PurchasePrice = Convert.ToDecimal(reader["purchase_price"]);
			}
			reader.Close();
			return record;
		}

		/// <summary>
		/// Inserts only when the lookup finds no existing row. In that case the caller's own object
		/// is returned, with its Id set to the value DataAccess returns for the new row. Otherwise
		/// the lookup is run again and the stored row is returned, so the caller's prices and types
		/// are not written.
		/// </summary>
		public PsychologicalRecord AddPsychologicalDocumentRecord(PsychologicalRecord psychologicalRecord)
		{
			PsychologicalRecord record = GetPsychologicalDocumentRecord(psychologicalRecord);
			if (record.Id == 0)
			{
				record = psychologicalRecord;
				record.Id = _dataAccess.AddPsychologicalDocumentRecord(psychologicalRecord);
			}
			else
				record = GetPsychologicalDocumentRecord(psychologicalRecord);
			return record;
		}

        /// <summary>
        /// Returns null when no row has this id; with several rows the last one wins. RecordsCount
        /// comes from a separate count query, issued while this reader is still open.
        /// </summary>
        public Psychological GetPsychologicalDocument(int id)
        {
	        Psychological psychological = null;
            DbDataReader reader = _dataAccess.GetPsychologicalDocument(id);
            while (reader.Read())
            {
                psychological = new Psychological();
                psychological.Id = id;
                psychological.Block = Convert.ToInt32(reader["block"]);
                psychological.Date = DateTime.Parse(reader["ps_date"].ToString());
                psychological.Rival1 = reader["rival1"].ToString();
                psychological.Rival2 = reader["rival2"].ToString();
                psychological.Note = reader["note"].ToString();
                psychological.MonitoringType = Convert.ToInt32(reader["monitoring_type"]);
                psychological.CentralId = Convert.ToInt32(reader["psychological_id_central"]);
                psychological.RecordsCount = _dataAccess.GetPsychologicalDocumentRecordsCount(id);
                psychological.IsFixed = Convert.ToBoolean(reader["is_fixed"]);
            }
            reader.Close();
            return psychological;
        }

        public void FixPsychologicalDocument(int documentId)
        {
            _dataAccess.FixPsychologicalDocument(documentId);
        }
        public void DeletePsychologicalDocument(int id)
        {
            _dataAccess.DeletePsychologicalDocument(id);
        }

        /// <summary>
        /// The header is loaded first so that its Rival1 and Rival2 can be copied onto every
        /// record. It is dereferenced for each row, so a document id that has records must also
        /// have a header row.
        /// </summary>
        public List<PsychologicalRecord> GetPsychologicalDocumentRecords(int id)
        {
            Psychological psychological = GetPsychologicalDocument(id);
            List<PsychologicalRecord> resultList = new List<PsychologicalRecord>();
            DbDataReader reader = _dataAccess.GetPsychologicalDocumentRecords(id);
            while (reader.Read())
            {
                PsychologicalRecord record = new PsychologicalRecord();
				record.PsychologicalId = id;
                record.NomenId = Convert.ToInt32(reader["nomen_id"]);
                record.Price = Convert.ToDecimal(reader["price"]);
                record.Price1 = Convert.ToDecimal(reader["price1"]);
                record.TypePrice = Convert.ToInt32(reader["type_price"]);
                record.TypePrice1 = Convert.ToInt32(reader["type_price1"]);
                record.Id = Convert.ToInt32(reader["id"].ToString());
                record.NomenName = reader["nomen_name"].ToString();
                record.MakerName = reader["maker_name"].ToString();
                record.SiName = reader["si_name"].ToString();
				record.RealizationPrice = Convert.ToDecimal(reader["out_price"]);
				record.PurchasePrice = Convert.ToDecimal(reader["purchase_price"]);
                record.NomenCode = Convert.ToInt32(reader["nomen_code"]);
                record.Rival1 = psychological.Rival1;
                record.Rival2 = psychological.Rival2;
                resultList.Add(record);
            }
            reader.Close();
            return resultList;
        }

        /// <summary>
        /// PricereviewID becomes 0 when the column is NULL. The null test uses ordinal 2 but the
        /// read uses the column name, so pricereview_id must stay the third column of the query.
        /// </summary>
        public async Task<List<PriceReview>> GetPriceReviewDocumensAsync()
        {
            var reader = await _dataAccess.GetPriceReviewDocumensAsync();
            List<PriceReview> resultList = new List<PriceReview>();
            while (await reader.ReadAsync())
            {
                PriceReview record = new PriceReview();
                record.LocalPricereviewID = Convert.ToInt32(reader["local_pricereview_id"]);
                record.Created= DateTime.Parse(reader["created"].ToString());
                record.PricereviewID = !reader.IsDBNull(2) ? Convert.ToInt32(reader["pricereview_id"]) : 0;
                record.IsClosed = Convert.ToInt32(reader["is_closed"]);
                resultList.Add(record);
            }
            reader.Close();
            return resultList;
        }

        /// <summary>
        /// A placeholder Client with Id 0 and "not specified" text is always first, so the list is
        /// never empty even when the query returns no rows. Real rows follow in query order.
        /// </summary>
        public List<Client> GetObjects()
		{
			DbDataReader reader = _dataAccess.GetObjects();

			List<Client> resultList = new List<Client>();
            Client item = new Client();
            item.Id = 0;
            item.ShortName = "Не вказано";
            resultList.Add(item);
			while (reader.Read())
			{
				item = new Client();
				item.Id = Convert.ToInt32(reader["clients_id"]);
				item.ShortName = reader["shortname"].ToString();
				resultList.Add(item);
			}
			reader.Close();
			return resultList;
		}

		public List<RevisionPlace> GetRevisionPlaces()
		{
			DbDataReader reader = _dataAccess.GetRevisionPlaces();
			List<RevisionPlace> resultList = new List<RevisionPlace>();

			RevisionPlace item;
			while (reader.Read())
			{
				item = new RevisionPlace();
				item.Id = Convert.ToInt32(reader["rev_place_id"]);
				item.Name = reader["rev_place_name"].ToString();
				resultList.Add(item);
			}
			reader.Close();
			return resultList;
		}

		public List<Psychological> GetPsychologicalDocuments()
		{
			DbDataReader reader = _dataAccess.GetPsychologicalDocuments();
			List<Psychological> resultList = new List<Psychological>();

			Psychological item;
			while (reader.Read())
			{
				item = new Psychological()
				{
					Id = Convert.ToInt32(reader["id"]),
					Note = reader["note"].ToString(),
					Rival1 = reader["rival1"].ToString(),
                    Rival2 = reader["rival2"].ToString(),
					CentralId = Convert.ToInt32(reader["psychological_id_central"]),
                    Date = DateTime.Parse(reader["ps_date"].ToString()),
                    IsFixed = Convert.ToBoolean(reader["is_fixed"])
				};
				resultList.Add(item);
			}
			reader.Close();
			return resultList;
		}
		/// <summary>
		/// Returns the nomen_code of each skipped row as text, in query order.
		/// </summary>
		public List<string> GetSkippedRecords(int revisionId)
		{
			DbDataReader skippedRecordsReader = _dataAccess.GetSkippedRecords(revisionId);
			List<string> skippedRecords = new List<string>();
			while (skippedRecordsReader.Read())
			{
				skippedRecords.Add(skippedRecordsReader["nomen_code"].ToString());
			}
			skippedRecordsReader.Close();
			return skippedRecords;
		}

		/// <summary>
		/// Same placeholder-first layout as GetObjects, but limited to the given objectId.
		/// </summary>
		public List<Client> GetClients(int objectId)
		{
			DbDataReader reader = _dataAccess.GetClients(objectId);

			List<Client> resultList = new List<Client>();
			Client item = new Client();
			item.Id = 0;
			item.ShortName = "Не вказано";
			resultList.Add(item);
			while (reader.Read())
			{
				item = new Client();
				item.Id = Convert.ToInt32(reader["clients_id"]);
				item.ShortName = reader["shortname"].ToString();
				resultList.Add(item);
			}
			reader.Close();
			return resultList;
		}

        public int CreateReceptionGoodsDocument()
        {
            return _dataAccess.CreateReceptionGoodsDocument();
        }

        public void UpdateInvoiceNum(string value, int documentId)
        {
            _dataAccess.UpdateInvoiceNum(value, documentId);
        }

        /// <summary>
        /// Upsert keyed by nomen, revision and place. Only the existence of a row is checked,
        /// through HasRows, and that reader is closed before the insert or update is issued.
        /// </summary>
        public void RevisionAddRecord(int revision_id, int nomen_id, double new_kilk, int rev_place_id, int user_id)
        {
            DbDataReader reader = _dataAccess.GetRevisionRecord(nomen_id, revision_id, rev_place_id);
            bool hasRows = reader.HasRows;
            reader.Close();
            if (!hasRows)
                _dataAccess.RevisionAddRecord(revision_id, nomen_id, new_kilk, rev_place_id, user_id);
            else
                _dataAccess.RevisionUpdateRecord(revision_id, nomen_id, new_kilk, rev_place_id, user_id);
        }

        /// <summary>
        /// Convert.ToString turns a DBNull name column into an empty string, while the numeric and
        /// boolean columns throw on DBNull.
        /// </summary>
        public List<ReceptionGoodsRecord> GetDocumentRecords(int localDocumentId)
        {
            DbDataReader reader = _dataAccess.GetDocumentRecords(localDocumentId);
            var resultList = new List<ReceptionGoodsRecord>();
            while (reader.Read())
            {
                var row = new ReceptionGoodsRecord()
                {
                    LocalDocRecID = Convert.ToInt32(reader["local_docrec_id"]),
                    NomenId = Convert.ToInt32(reader["nomen_id"]),
                    Kilk = Convert.ToDouble(reader["kilk"]),
                    NomenName = Convert.ToString(reader["nomen_name"]),
                    MakerName = Convert.ToString(reader["maker_name"]),
                    SiName = Convert.ToString(reader["si_name"]),
                    IsWeight = Convert.ToBoolean(reader["is_weight"]),
                    NomenCode = Convert.ToInt32(reader["nomen_code"])
                };
                resultList.Add(row);
            }
            reader.Close();
            return resultList;
        }

        /// <summary>
        /// Each row is converted inside its own try block. A row whose conversion throws is logged
        /// to the Android debug log under the tag "LOG" and skipped, so the list can be shorter
        /// than the result set.
        /// </summary>
        public List<RevisionRecord> GetRevisionRecords(int revisionId)
        {
            DbDataReader reader = _dataAccess.GetRevisionRecords(revisionId);
            var resultList = new List<RevisionRecord>();
            while (reader.Read())
            {
                try
                {
                    var row = new RevisionRecord()
                    {
                        Id = Convert.ToInt32(reader["id"]),
                        NomenID = Convert.ToInt32(reader["nomen_id"]),
                        NewKilk = Convert.ToDouble(reader["new_kilk"]),
                        NomenName = Convert.ToString(reader["nomen_name"]),
                        MakerName = Convert.ToString(reader["maker_name"]),
                        NomenCode = reader["nomen_code"].ToString(),
                        SiName = Convert.ToString(reader["si_name"]),
                        RevPlaceId = Convert.ToInt32(reader["rev_place_id"]),
                        RevPlaceName = Convert.ToString(reader["rev_place_name"])
                    };
				    resultList.Add(row);
                }
                catch (Exception e)
                {
                    Android.Util.Log.Debug("LOG", e.Message);
                }
            }
            reader.Close();
            return resultList;
        }

        /// <summary>
        /// Only the first row is read. With no row, the result has Id 0 and NewKilk 0, RevPlaceId
        /// keeps the requested place, and NomenName is left unset.
        /// </summary>
        public RevisionRecord GetRevisionRecord(int nomenId, int revisionId, int revisionPlaceId)
        {
            DbDataReader reader = _dataAccess.GetRevisionRecord(nomenId, revisionId, revisionPlaceId);
            RevisionRecord record = new RevisionRecord();
            if (reader.Read())
            {
                record.NewKilk = Convert.ToDouble(reader["new_kilk"]);
                record.RevPlaceId = Convert.ToInt32(reader["rev_place_id"]);
                record.Id = Convert.ToInt32(reader["id"]);
                record.NomenName = reader["nomen_name"].ToString();
            }
            else
            {
                record.Id = 0;
                record.NewKilk = 0;
                record.RevPlaceId = revisionPlaceId;
            }
            reader.Close();
            return record;
        }

        /// <summary>
        /// LocalDocID becomes 0 when NULL. The check uses ordinal 7, so local_doc_id must stay the
        /// eighth column. Both dates are parsed from their string form.
        /// </summary>
        public async Task<List<ReceptionGoods>> GetReceptionGoodsAsync()
        {
            var reader = await _dataAccess.GetReceptionGoodsAsync();
            var resultList = new List<ReceptionGoods>();
            while (await reader.ReadAsync())
            {
                var row = new ReceptionGoods
                {
                    Created = DateTime.Parse(reader["created"].ToString()),
                    ClientShortName = reader["shortname"].ToString(),
                    DocNum = reader["doc_num"].ToString(),
                    ClientID = Convert.ToInt32(reader["clients_id"]),
                    InvoiceDate = DateTime.Parse(reader["invoice_date"].ToString()),
                    InvoiceNum = reader["invoice_num"].ToString(),
                    IsClosed = Convert.ToInt32(reader["is_closed"]),
                    LocalDocID = !reader.IsDBNull(7) ? Convert.ToInt32(reader["local_doc_id"]) : 0,
                    ObjectID = Convert.ToInt32(reader["object_id"])
                };
                resultList.Add(row);
            }
            reader.Close();
            return resultList;
        }

        /// <summary>
        /// Always returns an object. If no row matches, only RecordsCount is filled, and LocalDocID
        /// stays at its default because it is set inside the loop. Unlike GetReceptionGoodsAsync,
        /// invoice_date here goes through Convert.ToDateTime on the raw value.
        /// </summary>
        public ReceptionGoods GetReceptionGood(int localDocId)
        {
            var resultRecord = new ReceptionGoods();
            DbDataReader reader = _dataAccess.GetReceptionGood(localDocId);
            while (reader.Read())
            {
                resultRecord.Created = DateTime.Parse(reader["created"].ToString());
                resultRecord.ClientShortName = reader["shortname"].ToString();
                resultRecord.DocNum = reader["doc_num"].ToString();
                resultRecord.ClientID = Convert.ToInt32(reader["clients_id"]);
                resultRecord.InvoiceDate = Convert.ToDateTime(reader["invoice_date"]);
                resultRecord.InvoiceNum = reader["invoice_num"].ToString();
                resultRecord.IsClosed = Convert.ToInt32(reader["is_closed"]);
                resultRecord.LocalDocID = localDocId;
                resultRecord.ObjectID = Convert.ToInt32(reader["object_id"]);
            }
            reader.Close();
            resultRecord.RecordsCount = _dataAccess.GetDocumentRecordsCount(localDocId);
            return resultRecord;
        }

        /// <summary>
        /// fieldName and value are passed through as given; DataAccess decides how they are
        /// applied.
        /// </summary>
        public void UpdateReceptionGoodsData(string fieldName, object value, int documentId)
        {
            _dataAccess.UpdateReceptionGoodsData(fieldName, value, documentId);
        }

        /// <summary>
        /// LocalDocID on each row comes from the argument, not from a column.
        /// </summary>
        public async Task<List<ReceptionGoodsRecord>> GetReceptionGoodsRecordsAsync(int localDocID)
        {
            var reader = await _dataAccess.GetReceptionGoodsRecordsAsync(localDocID);
            var resultList = new List<ReceptionGoodsRecord>();
            while (await reader.ReadAsync())
            {
                var row = new ReceptionGoodsRecord
                {
                    LocalDocRecID = Convert.ToInt32(reader["local_docrec_id"]),
                    NomenId = Convert.ToInt32(reader["nomen_id"]),
                    Kilk = Convert.ToDouble(reader["kilk"]),
                    NomenName = reader["nomen_name"].ToString(),
                    MakerName = reader["maker_name"].ToString(),
                    SiName = reader["si_name"].ToString(),
                    IsWeight = Convert.ToBoolean(reader["is_weight"]),
                    NomenCode = Convert.ToInt32(reader["nomen_code"])
                };
                row.LocalDocID = localDocID;
                resultList.Add(row);
            }
            reader.Close();
            return resultList;
        }

        /// <summary>
        /// The query is awaited, but rows are read synchronously. The last matching row wins and
        /// writes its id, "first second" name and login into the shared configuration. With no
        /// match, -1 is returned and the configuration is left unchanged.
        /// </summary>
        public async Task<int> GetUserBySignatureAsync(string signature)
        {
            DbDataReader reader = await _dataAccess.GetUserBySignature(signature);
            int userId = -1;
            while (reader.Read())
            {
                userId = Convert.ToInt32(reader["user_id"]);
                _configuration.UserId = Convert.ToInt32(reader["user_id"]);
                _configuration.UserName = reader["user_first_name"].ToString() + " " +
                                      reader["user_second_name"].ToString();
                _configuration.UserLogin = reader["user_login"].ToString();
			}
            reader.Close();

            return userId;
        }

        /// <summary>
        /// Callers receive a plain Exception that carries only the original message; the original
        /// exception type and inner exception are not attached.
        /// </summary>
        public async Task UpdateDocumentRecord(double kilk, int localDocumentRecordId)
        {
            try
			{
                await _dataAccess.UpdateDocumentRecord(kilk, localDocumentRecordId);
			}
            catch (Exception e)
			{
                throw new Exception(e.Message);
			}
        }

        /// <summary>
        /// Upper limit for an order quantity. is_weight and in_pack come from the nomen row, where
        /// the last row wins and both stay 0 if the nomen is missing. The limit is then derived
        /// from the quantity already ordered for this warehouse.
        /// </summary>
        public double GetOrderMaxCount(int warehouseId, int nomenId)
        {
            int is_weight = 0;
            double in_pack = 0;
            DbDataReader reader = _dataAccess.GetNomen(nomenId);
            while (reader.Read())
            {
                is_weight = Convert.ToInt32(reader["is_weight"]);
                in_pack = Convert.ToDouble(reader["in_pack"]);
            }
            reader.Close();
            double orderedCount = _dataAccess.GetOrderedCount(warehouseId, nomenId);
            // Allows 10% over the ordered amount, but at least one more unit. For example, ordered
            // 5 gives max(5.5, 6) = 6, and ordered 20 gives max(22, 21) = 22.
            double result = Math.Max(orderedCount*1.1, orderedCount + 1);
            // Weighed goods are only rounded to one decimal: ordered 3.33 gives max(3.663, 4.33),
            // which rounds to 4.3. Goods that are neither weighed nor packed (in_pack up to 1)
            // keep the unrounded value, e.g. ordered 15 gives 16.5.
            if (is_weight == 1) result = Math.Round(result, 1);
            else if (in_pack > 1)
            {
                // kff is the number of whole packs in the ordered amount. If there is at least one
                // pack and the leftover is at least 0.6 of a pack, the limit rounds up to the next
                // full pack; otherwise the base value is truncated. With in_pack 12: ordered 20
                // gives kff 1 and a leftover of 8/12 ≈ 0.67, so the limit is 24. Ordered 14 gives
                // a leftover of 2/12, so 15.4 is truncated to 15. Ordered 8 gives kff 0, so 9.
                int kff = (int)(orderedCount / in_pack);
                if ((((orderedCount - kff * in_pack) / in_pack) >= 0.6) && (kff >= 1))
                    result = (kff + 1) * in_pack;
                else
                    result = (int)result;
            }
            return result;
        }

        public double GetOtherOrderedCount(int localDocumentId, int nomenId)
        {
            return _dataAccess.GetOtherOrderedCount(localDocumentId, nomenId);
        }

        public double GetOrderedCount(int warehouseId, int nomenId)
        {
            return _dataAccess.GetOrderedCount(warehouseId, nomenId);
        }
        /// <summary>
        /// Barcode is filled from the code column, and only id, name, maker and barcode are set.
        /// </summary>
        public List<Nomen> SearchNomenForDocument(int clientId, int localDocId, int warehouseId)
        {
            DbDataReader reader = _dataAccess.SearchNomenForDocument(clientId, localDocId, warehouseId);
            var resultList = new List<Nomen>();
            while (reader.Read())
            {
                var item = new Nomen
                {
                    Id = Convert.ToInt32(reader["nomen_id"]),
                    Name = reader["nomen_name"].ToString(),
                    MakerName = reader["maker_name"].ToString(),
                    Barcode = reader["code"].ToString()
                };

                resultList.Add(item);
            }

            reader.Close();
            return resultList;
        }

        /// <summary>
        /// One Nomen per row, including prices, action id and the w3_nomen_id column.
        /// </summary>
        public List<Nomen> GetNomens()
        {
            DbDataReader reader = _dataAccess.GetNomens();
            var resultList = new List<Nomen>();
            while (reader.Read())
            {
                var item = new Nomen
                {
                    Id = Convert.ToInt32(reader["nomen_id"]),
                    Name = reader["nomen_name"].ToString(),
                    OutPrice = Convert.ToDecimal(reader["out_price"]),
                    PurchasePrice = Convert.ToDecimal(reader["purchase_price"]),
                    ActionId = Convert.ToInt32(reader["action_id"]),
                    Barcode = Convert.ToString(reader["code"]),
                    W3NomenId = Convert.ToInt32(reader["w3_nomen_id"]),
                    SiName = Convert.ToString(reader["si_name"])
                };

                resultList.Add(item);
            }

            reader.Close();
            return resultList;
        }

        /// <summary>
        /// The query is awaited, but the rows themselves are read synchronously.
        /// </summary>
        public async Task<List<Nomen>> GetNomensByRevisionId(int revisionId)
        {
            DbDataReader reader = await _dataAccess.GetNomensByRevisionId(revisionId);
            var resultList = new List<Nomen>();
            while (reader.Read())
            {
                var item = new Nomen
                {
                    Id = Convert.ToInt32(reader["nomen_id"]),
                    Name = reader["nomen_name"].ToString(),
                    Barcode = reader["code"].ToString()
                };

                resultList.Add(item);
            }

            reader.Close();
            return resultList;
        }

        public List<Nomen> SearchNomens(string text)
        {
            DbDataReader reader = _dataAccess.SearchNomens(text);
            var resultList = new List<Nomen>();
            while (reader.Read())
            {
                var item = new Nomen
                {
                    Id = Convert.ToInt32(reader["nomen_id"]),
                    Name = reader["nomen_name"].ToString()
                };

                resultList.Add(item);
            }

            reader.Close();
            return resultList;
        }

        /// <summary>
        /// Returns null when nothing matches the barcode; with several matches the last row wins.
        /// </summary>
        public Nomen SearchNomen(string barcode)
        {
            DbDataReader reader = _dataAccess.SearchNomen(barcode);
            Nomen item = null;
            while (reader.Read())
            {
                item = new Nomen
                {
                    Id = Convert.ToInt32(reader["nomen_id"]),
                    Name = reader["nomen_name"].ToString(),
                    Code = Convert.ToInt32(reader["nomen_code"]),
                    PurchasePrice = Convert.ToDecimal(reader["purchase_price"]),
                    OutPrice= Convert.ToDecimal(reader["out_price"]),
                };
            }
            reader.Close();
            return item;
        }

        /// <summary>
        /// Returns 0 when no nomen matches; with several matches the last row's nomen_id wins.
        /// </summary>
        public int SearchNomenForDocumentByBarcode(int clientId, int localDocId, int warehouseId, string barcode)
        {
            int nomenId = 0;
            DbDataReader reader = _dataAccess.SearchNomenForDocumentByBarcode(clientId, localDocId, warehouseId, barcode);
            while (reader.Read())
            {
                nomenId = Convert.ToInt32(reader["nomen_id"]);
            }
            reader.Close();
            return nomenId;
        }
	}
}
