// Stand-in for the central sync server: one sync session, step for step as
// MileZa.Shared.Synchronization.Execute runs it (handshake, sync type, upload, download, EOF).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MileZa.Shared.Enums;
using MileZa.Shared.Synchronization;

namespace SyncServer
{
    class SyncSession
    {
        readonly Wire _w;
        readonly TextWriter _log;
        readonly Db _db;
        readonly string _dataDir;
        string _device;
        SyncType _type;
        int _version;
        bool _android;
        // Ids assigned in this session by the device's local ids
        readonly Dictionary<int, int> _docIds = new Dictionary<int, int>();
        readonly Dictionary<int, int> _reviewIds = new Dictionary<int, int>();
        readonly List<int> _sentRevisions = new List<int>();

        public SyncSession(Wire w, Db db, string dataDir, TextWriter log)
        {
            _w = w;
            _log = log;
            _db = db;
            _dataDir = dataDir;
        }

        /// <summary>Serves the session; channel is the first byte, already read. What it stores
        /// is committed only when the client ends the session with its EOF.</summary>
        public void Run(byte channel)
        {
            _db.Transaction = _db.Connection.BeginTransaction();
            try
            {
                string update = Handshake(channel);
                if (update != null)
                {
                    SendUpdate(update);
                }
                else
                {
                    NetPacket st = _w.ReadPacket();
                    _type = (SyncType)Int(st, 0);
                    _version = Int(st, 1);
                    _android = Int(st, 2) == (int)OperationSystemType.Android;
                    _log.WriteLine("sync: " + _type + ", protocol " + _version + ", " + (OperationSystemType)Int(st, 2));
                    Upload();
                    Download();
                }
                if (_w.ReadPacket().Channel() != TypeChannel.EOF)
                    throw new InvalidDataException("expected the client's final EOF");
                _db.Transaction.Commit();
                _log.WriteLine("sync: done");
            }
            catch
            {
                _db.Transaction.Rollback();
                throw;
            }
            finally
            {
                _db.Transaction = null;
            }
        }

        string Handshake(byte channel)
        {
            NetPacket p = _w.ReadPacket(channel);
            _device = Str(p, 0);
            int updateId = Int(p, 1);
            string clientObject = Str(p, 2);

            _db.Exec("insert or ignore into devices(device_key) values(@p0)", _device);
            _db.Exec("update devices set last_seen = datetime('now', 'localtime') where device_key = @p0", _device);
            string dct = "ТЗД №" + _db.Scalar("select device_id from devices where device_key = @p0", _device);
            object[] obj = _db.Query("select object_id, object_code, object_name from object").First();
            int newUpdateId;
            string update = FindUpdate(out newUpdateId);

            NetPacket a = new NetPacket(TypeChannel.Data);
            a.mData.Add(new TString((string)obj[2]));
            a.mData.Add(Ts(DateTime.Now));
            a.mData.Add(new TInt32(Convert.ToInt32(obj[0])));
            a.mData.Add(new TString(dct));
            a.mData.Add(new TInt32(MaxId("select max(local_doc_id) from documents where device_key = @p0")));
            a.mData.Add(new TInt32(MaxId("select max(local_docrec_id) from docrec where device_key = @p0")));
            a.mData.Add(new TString(update ?? ""));
            a.mData.Add(new TInt32(newUpdateId));
            a.mData.Add(new TString((string)obj[1]));
            a.mData.Add(new TInt32(MaxId("select max(local_pricereview_id) from pricereview where device_key = @p0")));
            a.mData.Add(new TInt32(MaxId("select max(id) from rev_place_kilk where device_key = @p0")));
            a.mData.Add(new TInt32((int)LicenseType.Missing));
            a.mData.Add(Ts(DateTime.Today));
            _w.SendPacket(a);

            _log.WriteLine("handshake: device '" + _device + "' update " + updateId + " object '" + clientObject + "' -> object "
                + obj[1] + " '" + obj[2] + "', " + dct + ", licence " + LicenseType.Missing
                + (update != null ? ", offering update " + update : ""));
            return update;
        }

        int MaxId(string sql)
        {
            object v = _db.Scalar(sql, _device);
            return v is DBNull || v == null ? 0 : Convert.ToInt32(v);
        }

        /// <summary>A file in DATA_DIR/updates this device has not received yet; its update id is
        /// the last number in its name (0 if none).</summary>
        string FindUpdate(out int updateId)
        {
            updateId = 0;
            string dir = Path.Combine(_dataDir, "updates");
            if (!Directory.Exists(dir))
                return null;
            foreach (string path in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
            {
                string name = Path.GetFileName(path);
                if (_db.Query("select 1 from updates_sent where device_key = @p0 and file = @p1", _device, name).Count > 0)
                    continue;
                Match m = Regex.Match(name, @"(\d+)\D*$");
                int.TryParse(m.Success ? m.Groups[1].Value : "0", out updateId);
                return name;
            }
            return null;
        }

        void SendUpdate(string name)
        {
            string path = Path.Combine(_dataDir, "updates", name);
            _w.SendFile(path, 0);
            int res = Int(_w.ReadPacket(), 0);
            _log.WriteLine("update: sent " + name + " (" + new FileInfo(path).Length + " bytes), client answered " + res);
            if (res == 0)
                _db.Exec("insert into updates_sent(device_key, file) values(@p0, @p1)", _device, name);
        }

        void Upload()
        {
            if (_type == SyncType.Full)
            {
                foreach (object[] r in ReadRows())
                {
                    int id = Store("documents", "device_key, local_doc_id, created, clients_id, invoice_date, invoice_num, object_id", r);
                    string num = "ПН-" + id.ToString("000000");
                    _db.Exec("update documents set doc_num = @p0 where document_id = @p1", num, id);
                    _docIds[Convert.ToInt32(r[0])] = id;
                    Print("documents", "local_doc_id, created, clients_id, invoice_date, invoice_num, object_id", r, "document_id=" + id + " doc_num=" + num);
                    Send(new TInt32(id), new TString(num), new TInt32(Convert.ToInt32(r[0])));
                }
                SendEof();

                foreach (object[] r in ReadRows())
                {
                    int localDoc = Convert.ToInt32(r[4]);
                    int docId;
                    if (!_docIds.TryGetValue(localDoc, out docId))
                        docId = MaxId("select max(document_id) from documents where device_key = @p0 and local_doc_id = " + localDoc);
                    int id = Store("docrec", "device_key, local_docrec_id, nomen_id, kilk, ts, local_doc_id, document_id", r.Append(docId).ToArray());
                    Print("docrec", "local_docrec_id, nomen_id, kilk, ts, local_doc_id", r, "docrec_id=" + id + " document_id=" + docId);
                    Send(new TInt32(id), new TInt32(Convert.ToInt32(r[0])));
                }
                SendEof();

                foreach (object[] r in ReadRows())
                {
                    int id = Store("pricereview", "device_key, local_pricereview_id, created, user_id", r);
                    _reviewIds[Convert.ToInt32(r[0])] = id;
                    Print("pricereview", "local_pricereview_id, created, user_id", r, "pricereview_id=" + id);
                    Send(new TInt32(id), new TInt32(Convert.ToInt32(r[0])));
                }
                SendEof();

                foreach (object[] r in ReadRows())
                {
                    int reviewId;
                    _reviewIds.TryGetValue(Convert.ToInt32(r[0]), out reviewId);
                    _db.Exec("insert into pricereview_recs(local_pricereview_id, nomen_id, quantity, pricereview_id) values(@p0, @p1, @p2, @p3)", r[0], r[1], r[2], reviewId);
                    Print("pricereview_recs", "local_pricereview_id, nomen_id, quantity", r, "pricereview_id=" + reviewId);
                }
                // Upload() then waits for one packet before closing the price reviews
                _w.SendPacket(new NetPacket(TypeChannel.Data));
            }

            foreach (object[] r in ReadRows())
            {
                int revisionId = Convert.ToInt32(r[0]);
                int take = Convert.ToInt32(r[1]);
                Send(new TInt32(revisionId), new TInt32(RevisionTake(revisionId, take)));
            }
            SendEof();

            foreach (object[] r in ReadRows())
            {
                int id = Store("rev_place_kilk", "device_key, id, revision_id, nomen_id, rev_place_id, user_id, new_kilk", r);
                Print("rev_place_kilk", "id, revision_id, nomen_id, rev_place_id, user_id, new_kilk", r, "rev_place_kilk_id=" + id);
                Send(new TInt32(id), new TInt32(Convert.ToInt32(r[0])));
            }
            SendEof();
            foreach (int revisionId in _sentRevisions)
            {
                _db.Exec("update revision set locked_by = null, revision_lock = 0 where revision_id = @p0", revisionId);
                _log.WriteLine("revision " + revisionId + ": counts received, freed");
            }

            if (_type == SyncType.Full && _android)
            {
                foreach (object[] r in ReadRows())
                {
                    int id = Store("psychological", "device_key, user_login, ts, ps_date, note, block, id", r);
                    Print("psychological", "user_login, ts, ps_date, note, block, id", r, "psychological_id_central=" + id);
                    Send(new TInt32(id), new TInt32(Convert.ToInt32(r[5])));
                }
                SendEof();

                foreach (object[] r in ReadRows())
                {
                    int id = Store("psychological_records", "device_key, type_price1, price1, type_price, user_login, ts, price, nomen_id, psychological_id, id", r);
                    Print("psychological_records", "type_price1, price1, type_price, user_login, ts, price, nomen_id, psychological_id_central, id", r, "psychological_record_id_central=" + id);
                    Send(new TInt32(id), new TInt32(Convert.ToInt32(r[8])));
                }
                SendEof();
            }
        }

        /// <summary>take 2 sends a revision back (answer 3, freed once its counts are in); any
        /// other take pulls it (answer 1 and lock it, or 0 when another device holds it).</summary>
        int RevisionTake(int revisionId, int take)
        {
            List<object[]> rev = _db.Query("select locked_by from revision where revision_id = @p0", revisionId);
            int answer;
            string note;
            if (rev.Count == 0)
            {
                answer = 0;
                note = "unknown revision";
            }
            else
            {
                string lockedBy = rev[0][0] as string;
                bool other = lockedBy != null && lockedBy != _device;
                if (take == 2)
                {
                    answer = other ? 1 : 3;
                    note = other ? "send refused, held by '" + lockedBy + "'" : "send";
                    if (!other)
                        _sentRevisions.Add(revisionId);
                }
                else if (other)
                {
                    answer = 0;
                    note = "pull refused, locked by '" + lockedBy + "'";
                }
                else
                {
                    answer = 1;
                    note = "pull, locked for this device";
                    _db.Exec("update revision set locked_by = @p0, revision_lock = 1 where revision_id = @p1", _device, revisionId);
                }
            }
            _log.WriteLine("revision " + revisionId + ": take " + take + ", " + note + " -> take " + answer);
            return answer;
        }

        void Download()
        {
            SendTable("options", "select order_days from object", "I");
            SendTable("users", "select user_id, user_login, user_keyword, user_surname, user_first_name, user_second_name, signature, rights_grp_id from users", "ISSSSSSI");
            SendTable("rights", "select right_id, rights_grp_id, access_id, is_enabled from rights", "IIII");
            SendTable("si", "select si_id, si_name from si", "IS");
            SendTable("makers", "select maker_id, maker_name from makers", "IS");
            if (_android)
                SendTable("nomens", "select nomen_id, nomen_name, is_weight, si_id, maker_id, nomen_code, in_pack, out_price, act_price, purchase_price, rest, action_id, w3_nomen_id from nomens", "ISIIISDDDDDII");
            else
                SendTable("nomens", "select nomen_id, nomen_name, is_weight, si_id, maker_id, nomen_code, in_pack, out_price, act_price from nomens", "ISIIISDDD");
            SendTable("barcodes", "select barcode_id, nomen_id, code from barcodes", "IIS");
            SendTable("clients", "select clients_id, shortname, zkpo from clients", "ISS");
            if (_type == SyncType.Full)
            {
                SendTable("autoorders", "select autoorder_id, ao_note, ao_client_id, date_in, warehouse_id from autoorders", "ISITI");
                SendTable("ao_records", "select ao_record_id, aor_autoorder_id, aor_nomen_id, aor_ordered from ao_records", "IIID");
            }
            SendTable("revision_places", "select rev_place_id, rev_place_name from revision_places", "IS");
            SendTable("revision", "select revision_id, revision_date, revision_lock, revision_mark, rev_place_id from revision", "ITISI");
            SendTable("rev_records", "select rev_records_id, revision_id, nomen_id from rev_records", "III");
            if (_version >= 1)
            {
                // No rights are withdrawn here, so the two deletion lists are empty
                SendEof();
                SendTable("user_access", "select user_id, access_id, access_mode from user_access", "III");
                SendEof();
                SendTable("user_rights_grps", "select user_id, right_grp_id from user_rights_grps", "II");
            }
        }

        /// <summary>Sends each row as a packet of TLVs typed by kinds (I Int32, S String, D Double,
        /// T Timestamp), then EOF.</summary>
        void SendTable(string name, string sql, string kinds)
        {
            List<object[]> rows = _db.Query(sql);
            foreach (object[] row in rows)
            {
                NetPacket p = new NetPacket(TypeChannel.Data);
                for (int i = 0; i < kinds.Length; i++)
                {
                    object v = row[i] is DBNull ? null : row[i];
                    switch (kinds[i])
                    {
                        case 'I': p.mData.Add(new TInt32(Convert.ToInt32(v))); break;
                        case 'D': p.mData.Add(new TDouble(Convert.ToDouble(v, CultureInfo.InvariantCulture))); break;
                        case 'S': p.mData.Add(new TString(Convert.ToString(v, CultureInfo.InvariantCulture) ?? "")); break;
                        case 'T': p.mData.Add(Ts(v == null ? new DateTime(1900, 1, 1) : DateTime.Parse((string)v, CultureInfo.InvariantCulture))); break;
                    }
                }
                _w.SendPacket(p);
            }
            SendEof();
            _log.WriteLine("sent " + name + ": " + rows.Count + " rows");
        }

        /// <summary>Reads the rows of one UploadTable up to its EOF as plain values.</summary>
        List<object[]> ReadRows()
        {
            List<object[]> rows = new List<object[]>();
            NetPacket p = _w.ReadPacket();
            while (p.Channel() != TypeChannel.EOF)
            {
                rows.Add(p.mData.Select(Value).ToArray());
                p = _w.ReadPacket();
            }
            return rows;
        }

        static object Value(TLV t)
        {
            if (t is TInt32) return ((TInt32)t).mValue;
            if (t is TUInt16) return (int)((TUInt16)t).mValue;
            if (t is TDouble) return ((TDouble)t).mValue;
            if (t is TString) return ((TString)t).mValue;
            return ((TTimestamp)t).mValue.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>Inserts the device and the row's values into the named columns; returns the
        /// new id.</summary>
        int Store(string table, string columns, object[] row)
        {
            object[] args = new object[] { _device }.Concat(row).ToArray();
            string pars = string.Join(", ", Enumerable.Range(0, args.Length).Select(i => "@p" + i));
            return _db.Insert("insert into " + table + "(" + columns + ") values(" + pars + ")", args);
        }

        void Print(string table, string columns, object[] row, string assigned)
        {
            string[] names = columns.Split(',');
            string values = string.Join(" ", row.Select((v, i) => (i < names.Length ? names[i].Trim() : "#" + i) + "=" + Convert.ToString(v, CultureInfo.InvariantCulture)));
            _log.WriteLine("recv " + table + ": " + values + " -> " + assigned);
        }

        void Send(params TLV[] values)
        {
            NetPacket p = new NetPacket(TypeChannel.Data);
            p.mData.AddRange(values);
            _w.SendPacket(p);
        }

        void SendEof()
        {
            _w.SendPacket(new NetPacket(TypeChannel.EOF));
        }

        static TTimestamp Ts(DateTime value)
        {
            TTimestamp t = new TTimestamp();
            t.mValue = value;
            return t;
        }

        static int Int(NetPacket p, int i)
        {
            return ((TInt32)p.mData[i]).mValue;
        }

        static string Str(NetPacket p, int i)
        {
            return ((TString)p.mData[i]).mValue;
        }
    }
}
