/*
 * Synchronizes a local database with a remote host in one call to Execute, after the constructor
 * has opened the database connection. Execute connects and runs Handshake to exchange identity and
 * object details. It then either receives an update file, or runs Upload, CleanDatabase and
 * Download in that order inside one transaction. Upload sends local rows through UploadTable and
 * reads host-assigned ids back through the single-command DownloadTable, while Download receives
 * host rows through the insert-or-update DownloadTable. In both directions packet fields line up
 * by position with query columns or command parameters, each table ends with an EOF packet, and
 * progress goes out through the OnExecute event.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.IO;
using PricesCheck.Services.DeviceId;
using MileZa.Shared.Enums;

namespace MileZa.Shared.Synchronization
{
    /// <summary>
    /// Holds the state of one synchronization run: values set by Handshake decide which branch
    /// Execute takes, and _transaction is shared by the commands of Upload, CleanDatabase and
    /// Download.
    /// </summary>
    public class Synchronization
    {
        // Файл оновлення
        string _newUpdateFile = String.Empty;

        // Код об'єкта, отриманий від хоста
        private string RemoteObjectCode = String.Empty;

        /// <summary>
        /// Supplies the host, port, OS, paths and ids, and receives the values the host reports
        /// back; the constructor also takes its DBConnection from here.
        /// </summary>
        IConfiguration _configuration;

        /// <summary>
        /// Created once per instance, so Execute, Handshake and every table helper below send and
        /// receive through this same NP object.
        /// </summary>
        NetProto NP = new NetProto();

        // Синхронізація інтвентаризації
        public int target_revision_id = -1;
        /// <summary>
        /// When true, Upload sends 2 as the take value of the target revision instead of its stored
        /// take.
        /// </summary>
        public bool target_revision_close = false;

        /// <summary>
        /// Stays null until the data branch of Execute begins it, so the catch block rolls back
        /// only when a transaction exists; failures during connect, handshake or the update-file
        /// branch have nothing to roll back.
        /// </summary>
        DbTransaction _transaction = null;

        /// <summary>
        /// Raised with a step name, a fixed total of 23 and the current step number, through
        /// OnExecuteInformation.
        /// </summary>
        public event SynchronizationEventArgs OnExecute;
        /// <summary>
        /// Handler signature: step name, total number of steps, then current step.
        /// </summary>
        public delegate void SynchronizationEventArgs(string stepName, int stepCount, int currentStep);

        /// <summary>
        /// Full by default; with Full, Upload and Download also exchange documents, price reviews
        /// and autoorders, and the integer value of this property is sent to the host before the
        /// upload starts.
        /// </summary>
        public SyncType SyncType { get; set; }

        /// <summary>
        /// Opened by the constructor and kept open for the instance; every command in this class is
        /// created on it.
        /// </summary>
        public DbConnection DBConnection { get; }

        int _newUpdateID = 0;

        /// <summary>
        /// Lets callers pass only the step name and number; the null-conditional call does nothing
        /// when no handler is attached.
        /// </summary>
        void OnExecuteInformation(string stepName, int currentStep)
        {
            OnExecute?.Invoke(stepName, 23, currentStep);
        }

        /// <summary>
        /// Forces full sync and protocol version 2 in the configuration before opening the
        /// connection. With version 2, the version-1-and-above branches in EmptyDatabase and
        /// Download always run for instances built here. If the database cannot be opened,
        /// construction throws.
        /// </summary>
        public Synchronization(IConfiguration Configuration)
        {
            SyncType = SyncType.Full;

            _configuration = Configuration;
            _configuration.SyncVersion = 2;

            DBConnection = Configuration.DBConnection;
            DBConnection.Open();
        }

        /// <summary>
        /// Returns true when the run reaches its end and false after an error has been reported
        /// through Notify. Only exceptions derived from SystemException are caught here.
        /// </summary>
        public bool Execute()
        {
            // Cleared first so a transaction from an earlier run on this instance cannot be rolled
            // back by this run's catch block.
            _transaction = null;

            try
            {
                // Підключаємось до хоста
                OnExecuteInformation("Підключення", 1);

                // A failure here is reported and returns false at once, with no disconnect or
                // rollback, because nothing else has happened yet.
                NP.ConnectToHost(_configuration.SyncHost, _configuration.Port);
            }
            catch (System.SystemException e)
            {
                _configuration.Notify("Помилка підключення до: " + _configuration.SyncHost + ":" + _configuration.Port + " " + e.Message);
                return false;
            }

            try
            {
                // On Android the update id sent in the handshake is replaced with a fixed value
                // before Handshake reads it.
                if (_configuration.OS == OperationSystemType.Android)
                {
                    _configuration.UpdateId = 3054000;
                }

                // Виконуємо рукостискання
                OnExecuteInformation("Handshake", 2);

                // Must run before the branch below, because it fills _newUpdateFile,
                // RemoteObjectCode and the id counters.
                Handshake();

                // Обробляємо прийом оновлення
                if (_newUpdateFile != String.Empty)
                {
                    // Result sent back to the host: stays -1 unless the file was received, then
                    // becomes 0.
                    int Res = -1;

                    // Only the file name from the host path is kept. Backslashes are first turned
                    // into slashes so Path.GetFileName also splits Windows-style paths on other
                    // platforms; for example, a host path dir\new.bin becomes dir/new.bin and is
                    // saved as new.bin under UpdatesPath.
                    string FilePath = Path.Combine(_configuration.UpdatesPath, Path.GetFileName(_newUpdateFile.Replace('\\', '/')));

                    // Created on demand so RecvFile has a directory to write into.
                    if (!Directory.Exists(_configuration.UpdatesPath))
                    {
                        Directory.CreateDirectory(_configuration.UpdatesPath);
                    }

                    // InstallUpdate is called only after a successful receive. A failed receive is
                    // reported, but the run still sends the result, finishes the session and
                    // returns true.
                    if (NP.RecvFile(FilePath, false))
                    {
                        Res = 0;
                        _configuration.InstallUpdate(FilePath);
                    }
                    else
                        _configuration.Notify("Recive failed: " + _newUpdateFile);

                    // Завершуємо синхронизацію по оновленню програми
                    NetPacket p = new NetPacket(TypeChannel.Data);
                    // A single integer tells the host whether the update file arrived.
                    p.mData.Add(new TInt32(Res));

                    // In the update branch no data tables are exchanged; control goes straight to
                    // the EOF packet below.
                    NP.SendPacket(p);
                }
                else
                {
                    // Перевіряємо чи змінився об'єкт як при прошвиці
                    if (_configuration.ObjectCode != RemoteObjectCode)
                    {
                        // Очищуємо всю БД
                        EmptyDatabase();

                        // Встановлюємо новий номер об'єкта
                        _configuration.ObjectCode = RemoteObjectCode;
                    }

                    // Opens the data exchange with three integers in a fixed order: sync type,
                    // protocol version, then OS. The host uses these to decide which tables to
                    // expect and send, for example the longer nomen rows on Android.
                    NetPacket SyncTypePacket = new NetPacket(TypeChannel.Data);
                    SyncTypePacket.mData.Add(new TInt32((int)SyncType));
                    SyncTypePacket.mData.Add(new TInt32(_configuration.SyncVersion));
                    // Convert.ToInt32 on the enum value gives its underlying integer.
                    SyncTypePacket.mData.Add(new TInt32(Convert.ToInt32(_configuration.OS)));

                    NP.SendPacket(SyncTypePacket);

                    // Begun after the handshake and object check, so Upload, CleanDatabase and
                    // Download commit or roll back together; EmptyDatabase above is not part of
                    // this transaction.
                    _transaction = DBConnection.BeginTransaction();

                    // Завантажуємо зміни на хост
                    Upload();

                    // Чистимо стару БД
                    CleanDatabase();

                    // Завантажуємо зміни з хоста
                    Download();

                    // Reached only when all three phases succeeded.
                    _transaction.Commit();
                }

                // Sent in both branches to end the session before disconnecting.
                NetPacket FinishPacket = new NetPacket(TypeChannel.EOF);
                NP.SendPacket(FinishPacket);
                NP.Disconnect();

                // Set only on success, as the default string form of the local clock.
                _configuration.LastUpdateDateTime = DateTime.Now.ToString();

            }
            catch (System.SystemException e)
            {
                // Rolling back also undoes the is_closed and take marks that Upload set, so the
                // same local rows are selected and sent again on the next run.
                if (_transaction != null) _transaction.Rollback();
                NP.Disconnect();

                // The full exception text and its stack trace are passed to Notify.
                _configuration.Notify("Помилка: " + e.ToString() + " Стек: " + e.StackTrace);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs inside the sync transaction, after Upload has marked what it sent and before
        /// Download writes new data. It deletes aged autoorders, documents and revisions, then
        /// resets all promotion prices. Deleting only after the upload lets rows moved to state 2
        /// in this run already count as sent.
        /// </summary>
        void CleanDatabase()
        {
            using (DbCommand CleanCmd = DBConnection.CreateCommand())
            {
                CleanCmd.Transaction = _transaction;

                // попередньо отримуємо кількість днів

                CleanCmd.CommandText = "select order_days from options";

                // ExecuteScalar gives DBNull when order_days is NULL. When options has no row it
                // gives null, which passes the DBNull test, and Convert.ToInt32 then turns it into
                // 0.
                object DaysObj = CleanCmd.ExecuteScalar();

                // A NULL order_days leaves the previously configured OrderDays in place.
                if (!(DaysObj is DBNull))
                {
                    _configuration.OrderDays = Convert.ToInt32(DaysObj);
                }

                // The same command object is reused for four statements, so parameters are cleared
                // before each new statement binds its own.
                CleanCmd.Parameters.Clear();

                // Якщо автозамовлення має дату на одиницю більшу ніж order_days
                if (_configuration.OS == OperationSystemType.Android)
                {
                    // Android uses SQLite date functions and other platforms use SQL Server's
                    // DATEDIFF; both compare the age of date_in in days with the parameter.
                    CleanCmd.CommandText = @"delete from autoorders where JulianDay(date('now')) - JulianDay(autoorders.date_in) > @order_days";
                }
                else
                {
                    CleanCmd.CommandText = @"delete from autoorders where DATEDIFF(day, autoorders.date_in, GETDATE()) > @order_days";
                }

                DbParameter DaysParameter = CleanCmd.CreateParameter();
                DaysParameter.ParameterName = "@order_days";
                DaysParameter.DbType = System.Data.DbType.Int32;
                // The limit is one more than OrderDays: with OrderDays = 7 the bound value is 8,
                // so an autoorder is deleted once its age exceeds 8 days.
                DaysParameter.Value = _configuration.OrderDays + 1;

                CleanCmd.Parameters.Add(DaysParameter);

                CleanCmd.ExecuteNonQuery();

                CleanCmd.Parameters.Clear();

                // Чистимо документи якщо вони відвантажені і знаходяться на одну одиницю більше давніше ніж order_days
                if (_configuration.OS == OperationSystemType.Android)
                {
                    // The is_closed > 0 filter keeps every document with is_closed 0 or below,
                    // whatever its age.
                    CleanCmd.CommandText = @"delete from documents where is_closed > 0 and (JulianDay(date('now')) - JulianDay(created)) > @doc_days";
                }
                else
                {
                    CleanCmd.CommandText = @"delete from documents where is_closed > 0 and DATEDIFF(day, created, GETDATE()) > @doc_days";
                }

                DaysParameter = CleanCmd.CreateParameter();
                DaysParameter.ParameterName = "@doc_days";
                DaysParameter.DbType = System.Data.DbType.Int32;
                // Same limit as for autoorders: 8 when OrderDays is 7.
                DaysParameter.Value = _configuration.OrderDays + 1;

                CleanCmd.Parameters.Add(DaysParameter);

                CleanCmd.ExecuteNonQuery();

                CleanCmd.Parameters.Clear();

                // Чистимо ревізії якщо вони відвантажені і знаходяться на одну одиницю більше давніше ніж order_days
                if (_configuration.OS == OperationSystemType.Android)
                {
                    // COALESCE makes a NULL take count as 0, so revisions with no take value are
                    // aged out too; any nonzero take keeps the revision.
                    CleanCmd.CommandText = @"DELETE FROM revision WHERE (COALESCE (take, 0) = 0) and JulianDay(date('now')) - JulianDay(revision_date) > @doc_days " ;
                }
                else
                {
                    CleanCmd.CommandText = @"DELETE FROM revision WHERE (COALESCE (take, 0) = 0) and DATEDIFF(day, revision_date, GETDATE()) > @doc_days ";
                }

                DaysParameter = CleanCmd.CreateParameter();
                DaysParameter.ParameterName = "@doc_days";
                DaysParameter.DbType = System.Data.DbType.Int32;
                DaysParameter.Value = _configuration.OrderDays + 1;

                CleanCmd.Parameters.Add(DaysParameter);

                CleanCmd.ExecuteNonQuery();

                CleanCmd.Parameters.Clear();

                // Скидаємо минулі акційні ціни
                CleanCmd.CommandText = "update nomens set act_price = 0 where act_price <> 0";
                // Runs on every data sync, before Download writes act_price again for each nomen
                // row the host sends; nomens the host does not send keep 0.
                CleanCmd.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Sends the device identity, update id and current object code, then reads the host reply
        /// by fixed field positions and casts each field to the expected wrapper type. The reply
        /// needs at least 11 fields (indices 0 to 10); a shorter or differently typed reply throws,
        /// and Execute catches that.
        /// </summary>
        void Handshake()
        {
            NetPacket p = new NetPacket(TypeChannel.Data);

            // Device id and application version are joined into one string with no separator
            // between them.
            p.mData.Add(new TString(DeviceIdService.GetId() + _configuration.ApplicationVersion));

            p.mData.Add(new TInt32(_configuration.UpdateId));
            p.mData.Add(new TString(_configuration.ObjectCode));

            NP.SendPacket(p);
            p.CleanData();

            // The reply packet replaces p; everything below reads from the reply.
            p = NP.RecvPacket();

            _configuration.ObjectName = ((TString)p.mData[0]).mValue;
            _configuration.SystemTime = ((TTimestamp)p.mData[1]).mValue;
            _configuration.DctName = ((TString)p.mData[3]).mValue;

            // Шлях до файлу оновлення
            _newUpdateFile = ((TString)p.mData[6]).mValue;
            _newUpdateID = ((TInt32)p.mData[7]).mValue;


            // Отримуємо данні про об'єкт для перевірки
            RemoteObjectCode = ((TString)p.mData[8]).mValue;

            // Reply fields 4, 5, 9 and 10 raise the local id counters to at least the host's
            // values. These commands run while _transaction is still null, so a later rollback in
            // Execute does not undo them.
            UpdateDocGenerators(((TInt32)p.mData[4]).mValue, //max_doc_id
                ((TInt32)p.mData[5]).mValue, // max_docrec_id
                ((TInt32)p.mData[9]).mValue, // max_pricereview_id 
                ((TInt32)p.mData[10]).mValue); // rev_place_kilk_id

            // The license fields are read only when the reply has 13 or more fields, which covers
            // indices 11 and 12; with exactly 12 fields both are left unchanged.
            if (p.mData.Count > 12)
            {
                _configuration.LicenseType = (LicenseType)((TInt32)p.mData[11]).mValue;
                _configuration.LicenseLimitDate = ((TTimestamp)p.mData[12]).mValue;
            }
        }

        /// <summary>
        /// Clearing the stored object code first means the next Execute sees a mismatch with any
        /// non-empty code from the host and empties the database again.
        /// </summary>
        public void ClearDB()
        {
            _configuration.ObjectCode = string.Empty;
            EmptyDatabase();
        }

        /// <summary>
        /// Deletes all rows from the listed data tables. user_access and user_rights_grps are
        /// included only for protocol version 1 or above, and the psychological tables only on
        /// Android, matching the cases in which Download and Upload use them.
        /// </summary>
        public void EmptyDatabase()
        {
            // Очищуємо БД
            DbTransaction trans = DBConnection.BeginTransaction();

            using (DbCommand Cmd = DBConnection.CreateCommand())
            {
                Cmd.CommandText = @"delete from revision";
                Cmd.ExecuteNonQuery();

                Cmd.CommandText = @"delete from pricereview";
                Cmd.ExecuteNonQuery();

                Cmd.CommandText = @"delete from pricereview_recs";
                Cmd.ExecuteNonQuery();

                Cmd.CommandText = @"delete from documents";
                Cmd.ExecuteNonQuery();

                Cmd.CommandText = @"delete from docrec";
                Cmd.ExecuteNonQuery();

                Cmd.CommandText = @"delete from autoorders";
                Cmd.ExecuteNonQuery();

                Cmd.CommandText = @"delete from ao_records";
                Cmd.ExecuteNonQuery();

                // The constructor sets SyncVersion to 2, so this branch runs for every instance
                // built through it.
                if (_configuration.SyncVersion >= 1)
                {
                    Cmd.CommandText = @"delete from user_access";
                    Cmd.ExecuteNonQuery();

                    Cmd.CommandText = @"delete from user_rights_grps";
                    Cmd.ExecuteNonQuery();
                }

                Cmd.CommandText = @"delete from rights";
                Cmd.ExecuteNonQuery();

                Cmd.CommandText = @"delete from users";
                Cmd.ExecuteNonQuery();

                Cmd.CommandText = @"delete from barcodes";
                Cmd.ExecuteNonQuery();

                Cmd.CommandText = @"delete from makers";
                Cmd.ExecuteNonQuery();

                Cmd.CommandText = @"delete from si";
                Cmd.ExecuteNonQuery();

                Cmd.CommandText = @"delete from nomens";
                Cmd.ExecuteNonQuery();

                Cmd.CommandText = @"delete from clients";
                Cmd.ExecuteNonQuery();

                Cmd.CommandText = @"delete from prechecks";
                Cmd.ExecuteNonQuery();

                Cmd.CommandText = @"delete from prechecks_records";
                Cmd.ExecuteNonQuery();

                // Only Android deletes these tables, just as only Android uploads psychological
                // rows in Upload.
                if (_configuration.OS == OperationSystemType.Android)
                {
                    Cmd.CommandText = @"delete from psychological_records";
                    Cmd.ExecuteNonQuery();

                    Cmd.CommandText = @"delete from psychological";
                    Cmd.ExecuteNonQuery();
                }

                Cmd.CommandText = @"update options set max_doc_id = 0, max_docrec_id = 0, max_price_review_id = 0, max_price_review_rec_id = 0, max_rev_place_kilk_id = 0";
            }
            trans.Commit();
        }


        /// <summary>
        /// Applies one pattern to four counters. It raises the options column to the host value
        /// when the stored value is lower or NULL. When no row changes, it inserts a row only if
        /// the column reads as DBNull. On Android it also writes the host value into the
        /// SQLITE_SEQUENCE entry of the matching table, so SQLite generates later AUTOINCREMENT
        /// keys there above that value.
        /// </summary>
        void UpdateDocGenerators(int max_doc_id, 
            int max_docrec_id, 
            int max_pricereview_id,
            int max_rev_place_kilk_id)
        {
            using (DbCommand Cmd = DBConnection.CreateCommand())
            {
                // Only raises the counter: a stored 80 with host value 100 becomes 100, a stored
                // 120 stays 120, and a NULL column takes 100.
                Cmd.CommandText = @"update options set max_doc_id = @max_doc_id where (max_doc_id < @max_doc_id) or (max_doc_id is NULL)";

                DbParameter IdPar = Cmd.CreateParameter();
                IdPar.ParameterName = "@max_doc_id";
                IdPar.DbType = DbType.Int32;
                IdPar.Value = max_doc_id;

                Cmd.Parameters.Add(IdPar);

                // Zero affected rows means the stored value was already at least the host value,
                // or options has no row at all.
                if (Cmd.ExecuteNonQuery() <= 0)
                {
                    Cmd.CommandText = @"select max_doc_id from options";

                    // The insert runs only when the select returns DBNull. When options has no
                    // row, ExecuteScalar returns null rather than DBNull, so no insert happens in
                    // that case.
                    if (Cmd.ExecuteScalar() is DBNull)
                    {
                        Cmd.CommandText = @"insert into options(max_doc_id) values(@max_doc_id)";
                        Cmd.ExecuteNonQuery();
                    }
                }

                if (_configuration.OS == OperationSystemType.Android)
                {
                    // A new parameter with the same name and value is bound for this separate
                    // statement; the SQLITE_SEQUENCE update changes nothing if the table has no
                    // entry there yet.
                    Cmd.Parameters.Clear();
                    Cmd.CommandText = @"UPDATE SQLITE_SEQUENCE SET seq = @max_doc_id WHERE name = 'documents'";

                    IdPar = Cmd.CreateParameter();
                    IdPar.ParameterName = "@max_doc_id";
                    IdPar.DbType = DbType.Int32;
                    IdPar.Value = max_doc_id;

                    Cmd.Parameters.Add(IdPar);

                    Cmd.ExecuteNonQuery();
                }

                Cmd.Parameters.Clear();
                // Same raise-only pattern for the docrec counter, using host reply field 5.
                Cmd.CommandText = @"update options set max_docrec_id = @max_docrec_id where (max_docrec_id < @max_docrec_id) or (max_docrec_id is NULL)";

                IdPar = Cmd.CreateParameter();
                IdPar.ParameterName = "@max_docrec_id";
                IdPar.DbType = DbType.Int32;
                IdPar.Value = max_docrec_id;

                Cmd.Parameters.Add(IdPar);

                if (Cmd.ExecuteNonQuery() <= 0)
                {
                    Cmd.CommandText = @"select max_docrec_id from options";

                    if (Cmd.ExecuteScalar() is DBNull)
                    {
                        Cmd.CommandText = @"insert into options(max_docrec_id) values(@max_docrec_id)";
                        Cmd.ExecuteNonQuery();
                    }
                }

                if (_configuration.OS == OperationSystemType.Android)
                {

                    Cmd.Parameters.Clear();
                    // Writes the docrec counter into SQLite's sequence entry for the docrec table.
                    Cmd.CommandText = @"UPDATE SQLITE_SEQUENCE SET seq = @max_docrec_id WHERE name = 'docrec'";

                    IdPar = Cmd.CreateParameter();
                    IdPar.ParameterName = "@max_docrec_id";
                    IdPar.DbType = DbType.Int32;
                    IdPar.Value = max_docrec_id;

                    Cmd.Parameters.Add(IdPar);

                    Cmd.ExecuteNonQuery();
                }

                Cmd.Parameters.Clear();
                // Same raise-only pattern for the price review counter, using host reply field 9.
                Cmd.CommandText = @"update options set max_pricereview_id = @max_pricereview_id where (max_pricereview_id < @max_pricereview_id) or (max_pricereview_id is NULL)";

                IdPar = Cmd.CreateParameter();
                IdPar.ParameterName = "@max_pricereview_id";
                IdPar.DbType = DbType.Int32;
                IdPar.Value = max_pricereview_id;

                Cmd.Parameters.Add(IdPar);

                if (Cmd.ExecuteNonQuery() <= 0)
                {
                    Cmd.CommandText = @"select max_pricereview_id from options";

                    if (Cmd.ExecuteScalar() is DBNull)
                    {
                        Cmd.CommandText = @"insert into options(max_pricereview_id) values(@max_pricereview_id)";
                        Cmd.ExecuteNonQuery();
                    }
                }

                if (_configuration.OS == OperationSystemType.Android)
                {

                    Cmd.Parameters.Clear();
                    // Writes the price review counter into SQLite's sequence entry for the
                    // pricereview table.
                    Cmd.CommandText = @"UPDATE SQLITE_SEQUENCE SET seq = @max_pricereview_id WHERE name = 'pricereview'";

                    IdPar = Cmd.CreateParameter();
                    IdPar.ParameterName = "@max_pricereview_id";
                    IdPar.DbType = DbType.Int32;
                    IdPar.Value = max_pricereview_id;

                    Cmd.Parameters.Add(IdPar);

                    Cmd.ExecuteNonQuery();
                }

                Cmd.Parameters.Clear();
                // Same raise-only pattern for the rev_place_kilk counter, using host reply field
                // 10.
                Cmd.CommandText = @"update options set max_rev_place_kilk_id = @max_rev_place_kilk_id where (max_rev_place_kilk_id < @max_rev_place_kilk_id) or (max_rev_place_kilk_id is NULL)";

                IdPar = Cmd.CreateParameter();
                IdPar.ParameterName = "@max_rev_place_kilk_id";
                IdPar.DbType = DbType.Int32;
                IdPar.Value = max_rev_place_kilk_id;

                Cmd.Parameters.Add(IdPar);

                if (Cmd.ExecuteNonQuery() <= 0)
                {
                    Cmd.CommandText = @"select max_rev_place_kilk_id from options";

                    if (Cmd.ExecuteScalar() is DBNull)
                    {
                        Cmd.CommandText = @"insert into options(max_rev_place_kilk_id) values(@max_rev_place_kilk_id)";
                        Cmd.ExecuteNonQuery();
                    }
                }

                if (_configuration.OS == OperationSystemType.Android)
                {

                    Cmd.Parameters.Clear();
                    // Writes the counter into SQLite's sequence entry for rev_place_kilk.
                    Cmd.CommandText = @"UPDATE SQLITE_SEQUENCE SET seq = @max_rev_place_kilk_id WHERE name = 'rev_place_kilk'";

                    IdPar = Cmd.CreateParameter();
                    IdPar.ParameterName = "@max_rev_place_kilk_id";
                    IdPar.DbType = DbType.Int32;
                    IdPar.Value = max_rev_place_kilk_id;

                    Cmd.Parameters.Add(IdPar);

                    Cmd.ExecuteNonQuery();
                }

            }
        }

        /// <summary>
        /// Receives host tables in a fixed order that the host's sending order must match: options,
        /// users, rights, si, makers, nomens, barcodes, clients, then autoorders and ao_records for
        /// Full sync only, then revision_places, revision and rev_records, and last the user_access
        /// and user_rights_grps passes for version 1 and above. For each upsert table, parameters
        /// are added only to InsertCmd; DownloadTable copies them to UpdateCmd.
        /// </summary>
        void Download()
        {
            using DbCommand InsertCmd = DBConnection.CreateCommand();
            InsertCmd.Transaction = _transaction;

            using DbCommand UpdateCmd = DBConnection.CreateCommand();
            UpdateCmd.Transaction = _transaction;

            OnExecuteInformation("Завантаження опцій", 12);

            // The update has no WHERE clause, so it changes every options row; the insert runs
            // only when options is empty and the update affected nothing. The single parameter is
            // packet field 0.
            InsertCmd.CommandText = @"insert into options(order_days) values(@order_days)";
            UpdateCmd.CommandText = @"update options set order_days = @order_days";

            DbParameter P = InsertCmd.CreateParameter();
            P.ParameterName = "@order_days";
            P.DbType = DbType.Int32;

            InsertCmd.Parameters.Add(P);

            DownloadTable(InsertCmd, UpdateCmd);
            InsertCmd.Parameters.Clear();
            UpdateCmd.Parameters.Clear();

            OnExecuteInformation("Завантаження користувачів", 13);

            // Packet fields map to parameters in the order they are added below (user_id,
            // user_login, user_keyword, user_surname, user_first_name, user_second_name,
            // signature, rights_grp_id), not in the column order of the SQL, so the host must send
            // them in that added order.
            InsertCmd.CommandText = @"insert into users(user_id, signature, user_second_name, user_first_name, user_surname, user_keyword, user_login, rights_grp_id) values" +
                "(@user_id, @signature, @user_second_name, @user_first_name, @user_surname, @user_keyword, @user_login, @rights_grp_id)";
            UpdateCmd.CommandText = "update users set signature = @signature, user_second_name = @user_second_name, user_first_name = @user_first_name, " +
                " user_surname = @user_surname, user_keyword = @user_keyword, user_login = @user_login, rights_grp_id = @rights_grp_id where user_id = @user_id";

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@user_id";
            P.DbType = DbType.Int32;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@user_login";
            P.DbType = DbType.String;
            InsertCmd.Parameters.Add(P);


            P = InsertCmd.CreateParameter();
            P.ParameterName = "@user_keyword";
            P.DbType = DbType.String;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@user_surname";
            P.DbType = DbType.String;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@user_first_name";
            P.DbType = DbType.String;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@user_second_name";
            P.DbType = DbType.String;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@signature";
            P.DbType = DbType.String;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@rights_grp_id";
            P.DbType = DbType.Int32;
            InsertCmd.Parameters.Add(P);

            DownloadTable(InsertCmd, UpdateCmd);

            InsertCmd.Parameters.Clear();
            UpdateCmd.Parameters.Clear();

            OnExecuteInformation("Завантаження прав доступу", 14);

            // Four integer fields per rights row, in the order right_id, rights_grp_id, access_id,
            // is_enabled.
            InsertCmd.CommandText = @"insert into rights(right_id, rights_grp_id, access_id, is_enabled) values(@right_id, @rights_grp_id, @access_id, @is_enabled)";
            UpdateCmd.CommandText = @"update rights set rights_grp_id = @rights_grp_id, access_id = @access_id, is_enabled = @is_enabled where right_id = @right_id";

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@right_id";
            P.DbType = DbType.Int32;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@rights_grp_id";
            P.DbType = DbType.Int32;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@access_id";
            P.DbType = DbType.Int32;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@is_enabled";
            P.DbType = DbType.Int32;
            InsertCmd.Parameters.Add(P);

            DownloadTable(InsertCmd, UpdateCmd);

            InsertCmd.Parameters.Clear();
            UpdateCmd.Parameters.Clear();

            OnExecuteInformation("Завантаження одиниць виміру", 15);

            // The SQL lists si_name first, but the parameters are added id first, so packet field
            // 0 is si_id and field 1 is si_name.
            InsertCmd.CommandText = @"insert into si(si_name, si_id) values(@si_name, @si_id)";
            UpdateCmd.CommandText = @"update si set si_name = @si_name where si_id = @si_id";

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@si_id";
            P.DbType = DbType.Int32;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@si_name";
            P.DbType = DbType.String;
            InsertCmd.Parameters.Add(P);

            DownloadTable(InsertCmd, UpdateCmd);

            InsertCmd.Parameters.Clear();
            UpdateCmd.Parameters.Clear();

            OnExecuteInformation("Завантаження виробників", 16);

            // As with si, packet field 0 is maker_id and field 1 is maker_name, whatever the
            // column order in the SQL.
            InsertCmd.CommandText = @"insert into makers(maker_name, maker_id) values(@maker_name, @maker_id)";
            UpdateCmd.CommandText = @"update makers set maker_name = @maker_name where maker_id = @maker_id";

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@maker_id";
            P.DbType = DbType.Int32;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@maker_name";
            P.DbType = DbType.String;
            InsertCmd.Parameters.Add(P);

            DownloadTable(InsertCmd, UpdateCmd);

            InsertCmd.Parameters.Clear();
            UpdateCmd.Parameters.Clear();

            OnExecuteInformation("Завантаження товарів", 17);

            // Android stores four extra nomen columns, and their parameters are added only on
            // Android below, so a nomen row has 13 fields on Android and 9 elsewhere. The OS value
            // sent in the packet that opened the exchange is what tells the host which form to
            // send.
            if (_configuration.OS == OperationSystemType.Android)
            {
                InsertCmd.CommandText = @"insert into nomens(nomen_id, nomen_name, is_weight, si_id, maker_id, nomen_code, in_pack, out_price, act_price, purchase_price, rest, action_id, w3_nomen_id) values(@nomen_id, @nomen_name, @is_weight, @si_id, @maker_id, @nomen_code, @in_pack, @out_price, @act_price, @purchase_price, @rest, @action_id, @w3_nomen_id)";
                UpdateCmd.CommandText = @"update nomens set nomen_name = @nomen_name, is_weight = @is_weight, si_id = @si_id, maker_id = @maker_id, nomen_code = @nomen_code, in_pack = @in_pack, out_price = @out_price, act_price = @act_price, purchase_price = @purchase_price, rest = @rest, action_id = @action_id, w3_nomen_id = @w3_nomen_id where nomen_id = @nomen_id";
            }
            else
            {
                InsertCmd.CommandText = @"insert into nomens(nomen_id, nomen_name, is_weight, si_id, maker_id, nomen_code, in_pack, out_price, act_price) values(@nomen_id, @nomen_name, @is_weight, @si_id, @maker_id, @nomen_code, @in_pack, @out_price, @act_price)";
                UpdateCmd.CommandText = @"update nomens set nomen_name = @nomen_name, is_weight = @is_weight, si_id = @si_id, maker_id = @maker_id, nomen_code = @nomen_code, in_pack = @in_pack, out_price = @out_price, act_price = @act_price where nomen_id = @nomen_id";
            }

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@nomen_id";
            P.DbType = DbType.Int32;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@nomen_name";
            P.DbType = DbType.String;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@is_weight";
            P.DbType = DbType.Int32;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@si_id";
            P.DbType = DbType.Int32;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@maker_id";
            P.DbType = DbType.Int32;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@nomen_code";
            P.DbType = DbType.String;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@in_pack";
            P.DbType = DbType.Double;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@out_price";
            P.DbType = DbType.Double;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@act_price";
            P.DbType = DbType.Double;
            InsertCmd.Parameters.Add(P);
            
            // These four parameters follow act_price, so on Android they take packet fields 9 to
            // 12.
            if (_configuration.OS == OperationSystemType.Android)
            {

                P = InsertCmd.CreateParameter();
                P.ParameterName = "@purchase_price";
                P.DbType = DbType.Double;
                InsertCmd.Parameters.Add(P);

                P = InsertCmd.CreateParameter();
                P.ParameterName = "@rest";
                P.DbType = DbType.Double;
                InsertCmd.Parameters.Add(P);
                P = InsertCmd.CreateParameter();
                P.ParameterName = "@action_id";
                P.DbType = DbType.Int32;
                InsertCmd.Parameters.Add(P);
                P = InsertCmd.CreateParameter();
                P.ParameterName = "@w3_nomen_id";
                P.DbType = DbType.Int32;
                InsertCmd.Parameters.Add(P);
            }
            
            DownloadTable(InsertCmd, UpdateCmd);

            InsertCmd.Parameters.Clear();
            UpdateCmd.Parameters.Clear();
            OnExecuteInformation("Завантаження штрих-кодів", 18);

            InsertCmd.CommandText = @"insert into barcodes(barcode_id, nomen_id, code) values(@barcode_id, @nomen_id, @code)";
            // A barcode row is updated only when both barcode_id and nomen_id match a stored row;
            // otherwise the insert runs instead.
            UpdateCmd.CommandText = @"update barcodes set code = @code where barcode_id = @barcode_id and nomen_id = @nomen_id";

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@barcode_id";
            P.DbType = DbType.Int32;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@nomen_id";
            P.DbType = DbType.Int32;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@code";
            P.DbType = DbType.String;
            InsertCmd.Parameters.Add(P);

            DownloadTable(InsertCmd, UpdateCmd);

            InsertCmd.Parameters.Clear();
            UpdateCmd.Parameters.Clear();

            OnExecuteInformation("Завантаження клієнтів", 19);

            // Three fields per client in the order clients_id, shortname, zkpo.
            InsertCmd.CommandText = @"insert into clients(clients_id, shortname, zkpo) values(@clients_id, @shortname, @zkpo)";
            UpdateCmd.CommandText = @"update clients set shortname = @shortname, zkpo = @zkpo where clients_id = @clients_id ";

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@clients_id";
            P.DbType = DbType.Int32;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@shortname";
            P.DbType = DbType.String;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@zkpo";
            P.DbType = DbType.String;
            InsertCmd.Parameters.Add(P);

            DownloadTable(InsertCmd, UpdateCmd);

            InsertCmd.Parameters.Clear();
            UpdateCmd.Parameters.Clear();

            // Autoorders and their records are received only for Full sync, matching the Full-only
            // sections of Upload.
            if (this.SyncType == SyncType.Full)
            {
                OnExecuteInformation("Завантаження автозамовлень", 20);

                InsertCmd.CommandText = @"insert into autoorders(autoorder_id, ao_note, ao_client_id, date_in, warehouse_id) values(@autoorder_id, @ao_note, @ao_client_id, @date_in, @warehouse_id)";
                UpdateCmd.CommandText = @"update autoorders set ao_note = @ao_note, ao_client_id = @ao_client_id, date_in = @date_in, warehouse_id = @warehouse_id where autoorder_id = @autoorder_id";

                P = InsertCmd.CreateParameter();
                P.ParameterName = "@autoorder_id";
                P.DbType = DbType.Int32;
                InsertCmd.Parameters.Add(P);

                P = InsertCmd.CreateParameter();
                P.ParameterName = "@ao_note";
                P.DbType = DbType.String;
                InsertCmd.Parameters.Add(P);

                P = InsertCmd.CreateParameter();
                P.ParameterName = "@ao_client_id";
                P.DbType = DbType.Int32;
                InsertCmd.Parameters.Add(P);

                P = InsertCmd.CreateParameter();
                P.ParameterName = "@date_in";
                // A DateTime parameter makes FillParameters read this field as a timestamp.
                P.DbType = DbType.DateTime;
                InsertCmd.Parameters.Add(P);

                P = InsertCmd.CreateParameter();
                P.ParameterName = "@warehouse_id";
                P.DbType = DbType.Int32;
                InsertCmd.Parameters.Add(P);

                DownloadTable(InsertCmd, UpdateCmd);

                InsertCmd.Parameters.Clear();
                UpdateCmd.Parameters.Clear();

                // Records are received after their autoorders, in a separate EOF-terminated table.
                InsertCmd.CommandText = @"insert into ao_records(ao_record_id, aor_autoorder_id, aor_nomen_id, aor_ordered) values(@ao_record_id, @aor_autoorder_id, @aor_nomen_id, @aor_ordered)";
                UpdateCmd.CommandText = @"update ao_records set aor_autoorder_id = @aor_autoorder_id, aor_nomen_id = @aor_nomen_id, aor_ordered = @aor_ordered where ao_record_id = @ao_record_id";

                P = InsertCmd.CreateParameter();
                P.ParameterName = "@ao_record_id";
                P.DbType = DbType.Int32;
                InsertCmd.Parameters.Add(P);

                P = InsertCmd.CreateParameter();
                P.ParameterName = "@aor_autoorder_id";
                P.DbType = DbType.Int32;
                InsertCmd.Parameters.Add(P);

                P = InsertCmd.CreateParameter();

                P.ParameterName = "@aor_nomen_id";
                P.DbType = DbType.Int32;
                InsertCmd.Parameters.Add(P);

                P = InsertCmd.CreateParameter();
                P.ParameterName = "@aor_ordered";
                P.DbType = DbType.Double;
                InsertCmd.Parameters.Add(P);

                DownloadTable(InsertCmd, UpdateCmd);

                InsertCmd.Parameters.Clear();
                UpdateCmd.Parameters.Clear();
            }

            OnExecuteInformation("Завантаження місць інвентаризацій", 21);

            // Places come before revisions, which refer to them through rev_place_id.
            InsertCmd.CommandText = @"insert into revision_places(rev_place_id, rev_place_name) values(@rev_place_id, @rev_place_name)";
            UpdateCmd.CommandText = @"update revision_places set rev_place_name = @rev_place_name where rev_place_id = @rev_place_id ";

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@rev_place_id";
            P.DbType = DbType.Int32;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@rev_place_name";
            P.DbType = DbType.String;
            InsertCmd.Parameters.Add(P);

            DownloadTable(InsertCmd, UpdateCmd);

            InsertCmd.Parameters.Clear();
            UpdateCmd.Parameters.Clear();

            OnExecuteInformation("Завантаження інвентаризацій", 22);

            // Five fields per revision in the order revision_id, revision_date, revision_lock,
            // revision_mark, rev_place_id.
            InsertCmd.CommandText = @"insert into revision(revision_id, revision_date, revision_lock, revision_mark, rev_place_id) values" +
                "(@revision_id, @revision_date, @revision_lock, @revision_mark, @rev_place_id)";
            UpdateCmd.CommandText = @"update revision set revision_date = @revision_date, revision_lock = @revision_lock, " +
                "revision_mark = @revision_mark, rev_place_id = @rev_place_id where revision_id = @revision_id";

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@revision_id";
            P.DbType = DbType.Int32;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@revision_date";
            P.DbType = DbType.DateTime;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@revision_lock";
            P.DbType = DbType.Int32;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@revision_mark";
            P.DbType = DbType.String;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@rev_place_id";
            P.DbType = DbType.Int32;
            InsertCmd.Parameters.Add(P);

            DownloadTable(InsertCmd, UpdateCmd);

            InsertCmd.Parameters.Clear();
            UpdateCmd.Parameters.Clear();

            OnExecuteInformation("Завантаження записів інвентаризацій", 23);

            // Records come after the revisions they refer to.
            InsertCmd.CommandText = @"insert into rev_records(rev_records_id, revision_id, nomen_id) values(@rev_records_id, @revision_id, @nomen_id)";
            UpdateCmd.CommandText = @"update rev_records set revision_id = @revision_id, nomen_id = @nomen_id where rev_records_id = @rev_records_id ";

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@rev_records_id";
            P.DbType = DbType.Int32;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@revision_id";
            P.DbType = DbType.Int32;
            InsertCmd.Parameters.Add(P);

            P = InsertCmd.CreateParameter();
            P.ParameterName = "@nomen_id";
            P.DbType = DbType.Int32;
            InsertCmd.Parameters.Add(P);

            DownloadTable(InsertCmd, UpdateCmd);

            InsertCmd.Parameters.Clear();
            UpdateCmd.Parameters.Clear();

            // Протокол версії 1 і вище
            if (_configuration.SyncVersion >= 1)
            {
                // Rights arrive in two passes per table: first a list of pairs to delete, then an
                // upsert list. The delete pass uses the single-command DownloadTable, so unmatched
                // pairs are only counted and nothing is inserted.
                OnExecuteInformation("Завантаження прав", 23);

                // Parameters go straight onto UpdateCmd here because the single-command
                // DownloadTable does not copy them from an insert command.
                UpdateCmd.CommandText = @"delete from user_access where user_id = @user_id and access_id = @access_id";

                P = UpdateCmd.CreateParameter();
                P.ParameterName = "@user_id";
                P.DbType = DbType.Int32;
                UpdateCmd.Parameters.Add(P);

                P = UpdateCmd.CreateParameter();
                P.ParameterName = "@access_id";
                P.DbType = DbType.Int32;
                UpdateCmd.Parameters.Add(P);

                DownloadTable(UpdateCmd);

                UpdateCmd.Parameters.Clear();


                // Upsert pass: each row is user_id, access_id, access_mode; an existing pair gets
                // its access_mode updated, and a missing pair is inserted.
                InsertCmd.CommandText = @"insert into user_access(user_id, access_id, access_mode) values(@user_id, @access_id, @access_mode)";
                UpdateCmd.CommandText = @"update user_access set access_mode = @access_mode where user_id = @user_id and access_id = @access_id";

                P = InsertCmd.CreateParameter();
                P.ParameterName = "@user_id";
                P.DbType = DbType.Int32;
                InsertCmd.Parameters.Add(P);

                P = InsertCmd.CreateParameter();
                P.ParameterName = "@access_id";
                P.DbType = DbType.Int32;
                InsertCmd.Parameters.Add(P);

                P = InsertCmd.CreateParameter();
                P.ParameterName = "@access_mode";
                P.DbType = DbType.Int32;
                InsertCmd.Parameters.Add(P);

                DownloadTable(InsertCmd, UpdateCmd);

                InsertCmd.Parameters.Clear();
                UpdateCmd.Parameters.Clear();

                // Видаляємо записи з таблиці груп прав користувачів
                UpdateCmd.CommandText = @"delete from user_rights_grps where user_id = @user_id and right_grp_id = @right_grp_id";

                P = UpdateCmd.CreateParameter();
                P.ParameterName = "@user_id";
                P.DbType = DbType.Int32;
                UpdateCmd.Parameters.Add(P);

                P = UpdateCmd.CreateParameter();
                P.ParameterName = "@right_grp_id";
                P.DbType = DbType.Int32;
                UpdateCmd.Parameters.Add(P);

                DownloadTable(UpdateCmd);

                UpdateCmd.Parameters.Clear();


                InsertCmd.CommandText = @"insert into user_rights_grps(user_id, right_grp_id) values(@user_id, @right_grp_id)";
                // The update sets user_id to its own value, so it changes no data. It still
                // reports a matched row when the pair exists, which stops the insert; a missing
                // pair gives zero and falls through to the insert.
                UpdateCmd.CommandText = @"update user_rights_grps set user_id = @user_id where user_id = @user_id and right_grp_id = @right_grp_id";

                P = InsertCmd.CreateParameter();
                P.ParameterName = "@user_id";
                P.DbType = DbType.Int32;
                InsertCmd.Parameters.Add(P);

                P = InsertCmd.CreateParameter();
                P.ParameterName = "@right_grp_id";
                P.DbType = DbType.Int32;
                InsertCmd.Parameters.Add(P);

                DownloadTable(InsertCmd, UpdateCmd);

                InsertCmd.Parameters.Clear();
            }
        }

        /// <summary>
        /// For each packet up to EOF, tries the update and falls back to the insert when the update
        /// affected no row. Before the loop it copies each InsertCmd parameter's name, type and
        /// size onto UpdateCmd, so both commands read the same packet fields in the same order.
        /// </summary>
        void DownloadTable(DbCommand InsertCmd, DbCommand UpdateCmd)
        {
            int InsertedCount = 0;
            int UpdatedCount = 0;

            // The copy adds new parameters on every call, which is why Download clears
            // UpdateCmd.Parameters after each table; without that clear, each name would be added
            // again for the next table.
            if (UpdateCmd != null)
            {
                for (int i = 0; i < InsertCmd.Parameters.Count; i++)
                {
                    DbParameter UpParam = UpdateCmd.CreateParameter();
                    UpParam.ParameterName = InsertCmd.Parameters[i].ParameterName;
                    UpParam.DbType = InsertCmd.Parameters[i].DbType;
                    UpParam.Size = InsertCmd.Parameters[i].Size;

                    UpdateCmd.Parameters.Add(UpParam);
                }

                // Prepared after all parameters are in place, before the first row is bound.
                UpdateCmd.Prepare();
            }

            if (InsertCmd != null)
            {
                InsertCmd.Prepare();
            }

            NetPacket packet = NP.RecvPacket();

            // Each packet on another channel is one row; only an EOF-channel packet ends the
            // table.
            while (packet.Channel() != TypeChannel.EOF)
            {
                int Res = 0;

                if (UpdateCmd != null)
                {
                    FillParameters(UpdateCmd, packet);
                    // The affected-row count decides the path: a user row whose user_id already
                    // exists gives 1 and counts as updated, while an unknown user_id gives 0 and
                    // is inserted.
                    Res = UpdateCmd.ExecuteNonQuery();
                }

                // With no update command, Res stays 0, so every row goes to the insert.
                if (Res <= 0)
                {
                    if (InsertCmd != null)
                    {
                        FillParameters(InsertCmd, packet);
                        InsertCmd.ExecuteNonQuery();
                        InsertedCount++;
                    }
                }
                else
                {
                    UpdatedCount++;
                }

                packet = NP.RecvPacket();
            }

            if (UpdateCmd != null)
            {
                _configuration.DebugInfo(InsertCmd.CommandText);
                _configuration.DebugInfo(":inserted " + InsertedCount + " records");
            }

            if (InsertCmd != null)
            {
                _configuration.DebugInfo(UpdateCmd.CommandText);
                _configuration.DebugInfo(":updated " + UpdatedCount + " records");
            }
        }

        /// <summary>
        /// Runs one command per packet until EOF without any insert fallback. Rows matching nothing
        /// are counted as skipped. Upload uses it to write host-assigned ids onto local rows, and
        /// Download uses it for the rights delete lists.
        /// </summary>
        void DownloadTable(DbCommand UpdateCmd)
        {
            int SkippedCount = 0;
            int UpdatedCount = 0;

            // Parameters must already be on UpdateCmd, since this overload copies none.
            UpdateCmd.Prepare();

            NetPacket packet = NP.RecvPacket();

            while (packet.Channel() != TypeChannel.EOF)
            {
                FillParameters(UpdateCmd, packet);

                // Zero affected rows means the packet named no stored row; it is counted and
                // otherwise ignored.
                if (UpdateCmd.ExecuteNonQuery() <= 0)
                {
                    SkippedCount++;
                }
                else
                {
                    UpdatedCount++;
                }

                packet = NP.RecvPacket();
            }

            _configuration.DebugInfo(UpdateCmd.CommandText);
            _configuration.DebugInfo(":updated " + UpdatedCount + " records");
            _configuration.DebugInfo(":skipped " + SkippedCount + " records");
        }

        /// <summary>
        /// Binds parameter i to packet field i by position, casting the field to the wrapper type
        /// that matches the parameter's DbType. A field of another type throws
        /// InvalidCastException, and a packet with fewer fields than parameters throws an index
        /// exception. A parameter with any DbType not listed keeps its previous value.
        /// </summary>
        void FillParameters(DbCommand cmd, NetPacket packet)
        {
            for (int i = 0; i < cmd.Parameters.Count; i++)
            {
                DbParameter p = cmd.Parameters[i];
                switch (p.DbType)
                {
                    case DbType.Int32:
                        {
                            p.Value = ((TInt32)packet.mData[i]).mValue;
                        }
                        break;
                    case DbType.Double:
                        {
                            p.Value = ((TDouble)packet.mData[i]).mValue;
                        }
                        break;
                    case DbType.String:
                        {
                            p.Value = ((TString)packet.mData[i]).mValue;
                        }
                        break;
                    case DbType.DateTime:
                        {
                            p.Value = ((TTimestamp)packet.mData[i]).mValue;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Sends local changes in a fixed order: documents, docrec, pricereview and its records
        /// (Full only), the target revision's take, rev_place_kilk rows, then competitor monitoring
        /// (Full on Android). After each upload the host's reply rows are applied through
        /// DownloadTable. Documents move from is_closed 1 to 100 when the host returns their ids,
        /// and to 2 after their records are sent.
        /// </summary>
        void Upload()
        {
            DbParameter p;

            using DbCommand SelectCmd = DBConnection.CreateCommand();
            SelectCmd.Transaction = _transaction;

            using DbCommand UpdateCmd = DBConnection.CreateCommand();
            UpdateCmd.Transaction = _transaction;

            if (this.SyncType == SyncType.Full)
            {
                // Відвантажуємо документи
                OnExecuteInformation("Відвантаження документів", 3);

                // Only closed documents that have no host id yet are sent, so a document
                // acknowledged in an earlier run is not sent again.
                SelectCmd.CommandText = @"SELECT local_doc_id, created, clients_id, invoice_date, invoice_num, object_id
                FROM documents
                WHERE document_id is null and is_closed = 1";

                UploadTable(SelectCmd);

                // Each reply row is document_id, doc_num, local_doc_id; setting is_closed to 100
                // marks the documents whose records are sent next.
                UpdateCmd.CommandText = @"update documents set document_id = @document_id, doc_num = @doc_num, is_closed = 100  where local_doc_id = @local_doc_id";

                p = UpdateCmd.CreateParameter();
                p.ParameterName = "@document_id";
                p.DbType = DbType.Int32;
                UpdateCmd.Parameters.Add(p);

                p = UpdateCmd.CreateParameter();
                p.ParameterName = "@doc_num";
                p.DbType = DbType.String;
                UpdateCmd.Parameters.Add(p);

                p = UpdateCmd.CreateParameter();
                p.ParameterName = "@local_doc_id";
                p.DbType = DbType.Int32;
                UpdateCmd.Parameters.Add(p);

                DownloadTable(UpdateCmd);
                UpdateCmd.Parameters.Clear();

                // Записи документів
                OnExecuteInformation("Відвантаження записів документів", 4);

                // The join on is_closed = 100 limits this to records of documents the host
                // acknowledged in this run.
                SelectCmd.CommandText = @"SELECT docrec.local_docrec_id, docrec.nomen_id, docrec.kilk, docrec.ts, docrec.local_doc_id
                FROM documents INNER JOIN
                     docrec ON documents.local_doc_id = docrec.local_doc_id
                WHERE is_closed = 100";

                UploadTable(SelectCmd);

                // Reply rows are docrec_id then local_docrec_id.
                UpdateCmd.CommandText = @"update docrec set docrec_id = @docrec_id  where local_docrec_id = @local_docrec_id";

                p = UpdateCmd.CreateParameter();
                p.ParameterName = "@docrec_id";
                p.DbType = DbType.Int32;
                UpdateCmd.Parameters.Add(p);

                p = UpdateCmd.CreateParameter();
                p.ParameterName = "@local_docrec_id";
                p.DbType = DbType.Int32;
                UpdateCmd.Parameters.Add(p);

                DownloadTable(UpdateCmd);
                UpdateCmd.Parameters.Clear();

                // Moves acknowledged documents from 100 to 2 so neither they nor their records are
                // selected again.
                UpdateCmd.CommandText = @"update documents set is_closed = 2 where is_closed = 100";
                UpdateCmd.Prepare();
                UpdateCmd.ExecuteNonQuery();
                UpdateCmd.Parameters.Clear();

                // Перевірка цінників
                OnExecuteInformation("Відвантаження перевірок цінників", 5);

                // Same selection rule as for documents: closed price reviews without a host id.
                SelectCmd.CommandText = @"SELECT local_pricereview_id, created, user_id
                FROM pricereview
                WHERE pricereview_id is null and is_closed = 1";

                UploadTable(SelectCmd);

                // Reply rows are pricereview_id then local_pricereview_id; is_closed 100 marks the
                // reviews whose records are sent next.
                UpdateCmd.CommandText = @"update pricereview set pricereview_id = @pricereview_id, is_closed = 100  where local_pricereview_id = @local_pricereview_id";

                p = UpdateCmd.CreateParameter();
                p.ParameterName = "@pricereview_id";
                p.DbType = DbType.Int32;
                UpdateCmd.Parameters.Add(p);

                p = UpdateCmd.CreateParameter();
                p.ParameterName = "@local_pricereview_id";
                p.DbType = DbType.Int32;
                UpdateCmd.Parameters.Add(p);

                DownloadTable(UpdateCmd);
                UpdateCmd.Parameters.Clear();

                // Записи перевірок цінників
                OnExecuteInformation("Відвантаження записів перевірок цінників", 6);

                // Records of the price reviews marked 100 just above.
                SelectCmd.CommandText = @"SELECT pricereview_recs.local_pricereview_id, pricereview_recs.nomen_id, pricereview_recs.quantity
                FROM pricereview INNER JOIN
                     pricereview_recs ON pricereview.local_pricereview_id = pricereview_recs.local_pricereview_id
                WHERE is_closed = 100";

                UploadTable(SelectCmd);

                // Чекаємо приходу пустого пакету щоб не заблокувалась БД
                NetPacket EmptyPacket = NP.RecvPacket();


                // Moves acknowledged price reviews from 100 to 2.
                UpdateCmd.CommandText = @"update pricereview set is_closed = 2 where is_closed = 100";
                UpdateCmd.Prepare();
                UpdateCmd.ExecuteNonQuery();
                UpdateCmd.Parameters.Clear();
            }

            // Інвентаризації
            OnExecuteInformation("Відвантаження інтвентарицій", 7);

            // Спочатку індукуємо take при закриті до мінімуму щоб коректно відвантажити записи
            // Якщо це не зробити, отримуємо подвоєння об'єму одиниці

            if (target_revision_close)
            {
                // When closing, take is sent as 2 whatever is stored; otherwise the stored take
                // goes out, with NULL sent as 0. Only the row matching target_revision_id is
                // selected, so at most one revision is sent.
                SelectCmd.CommandText = "select revision_id, 2 as take from revision r where revision_id = @revision_id";
            }
            else
            {
                SelectCmd.CommandText = "select revision_id, coalesce(take, 0) as take from revision r where revision_id = @revision_id";
            }


            p = SelectCmd.CreateParameter();
            p.ParameterName = "@revision_id";
            p.DbType = DbType.Int32;
            p.Value = target_revision_id;

            SelectCmd.Parameters.Add(p);

            UploadTable(SelectCmd);
            SelectCmd.Parameters.Clear();


            // The host replies with revision_id and take, in the order the parameters are added
            // below. The take it returns decides the next step, because only revisions whose take
            // is now 3 have their rows sent.
            UpdateCmd.CommandText = @"update revision set take = @take  where revision_id = @revision_id";

            p = UpdateCmd.CreateParameter();
            p.ParameterName = "@revision_id";
            p.DbType = DbType.Int32;
            UpdateCmd.Parameters.Add(p);

            p = UpdateCmd.CreateParameter();
            p.ParameterName = "@take";
            p.DbType = DbType.Int32;
            UpdateCmd.Parameters.Add(p);

            DownloadTable(UpdateCmd);
            UpdateCmd.Parameters.Clear();


            // Записи інвентаризації

            OnExecuteInformation("Відвантаження записів інтвентарицій", 8);
            // Sends count rows of every revision whose take is 3, which includes the one just
            // updated from the host reply.
            SelectCmd.CommandText = @"select id, rev_place_kilk.revision_id, nomen_id, rev_place_kilk.rev_place_id, user_id, new_kilk 
                from rev_place_kilk inner join revision on rev_place_kilk.revision_id = revision.revision_id 
                where take = 3";

            UploadTable(SelectCmd);

            // Reply rows are rev_place_kilk_id then id.
            UpdateCmd.CommandText = @"update rev_place_kilk set rev_place_kilk_id = @rev_place_kilk_id  where id = @id";

            p = UpdateCmd.CreateParameter();
            p.ParameterName = "@rev_place_kilk_id";
            p.DbType = DbType.Int32;
            UpdateCmd.Parameters.Add(p);

            p = UpdateCmd.CreateParameter();
            p.ParameterName = "@id";
            p.DbType = DbType.Int32;
            UpdateCmd.Parameters.Add(p);

            DownloadTable(UpdateCmd);
            UpdateCmd.Parameters.Clear();

            // відправлені Записи видаляємо
            OnExecuteInformation("Очистка відвантажених ревізій", 9);

            // Deletes sent rows of take-3 revisions, keeping rows whose rev_place_kilk_id is -1. A
            // NULL rev_place_kilk_id also makes the condition NULL, so those rows stay as well.
            UpdateCmd.CommandText = @"DELETE FROM rev_place_kilk WHERE (revision_id IN (SELECT revision_id FROM revision WHERE (take = 3))) and (rev_place_kilk_id <> -1)";
            UpdateCmd.Prepare();
            UpdateCmd.ExecuteNonQuery();
            UpdateCmd.Parameters.Clear();

            // Must follow the delete, which finds its rows through take = 3; afterwards these
            // revisions are back at 0.
            UpdateCmd.CommandText = @"update revision set take = 0 where take = 3";
            UpdateCmd.Prepare();
            UpdateCmd.ExecuteNonQuery();
            UpdateCmd.Parameters.Clear();

            // Competitor price monitoring is sent only for Full sync on Android.
            if ((this.SyncType == SyncType.Full) && (_configuration.OS == OperationSystemType.Android))
            {
                // Моніторинг цін конкурентів

                OnExecuteInformation("Відвантаження моніторингу цін конкурентів", 10);

                SelectCmd.Parameters.Clear();
                // Fixed entries that have no central id yet (psychological_id_central = 0).
                SelectCmd.CommandText = @"select user_login, ts, ps_date, note, block, id from psychological where psychological_id_central = 0 and is_fixed = 1";

                UploadTable(SelectCmd);
                SelectCmd.Parameters.Clear();

                // Reply rows are psychological_id_central then id.
                UpdateCmd.CommandText = @"update psychological set psychological_id_central = @psychological_id_central where id = @id and is_fixed = 1";

                p = UpdateCmd.CreateParameter();
                p.ParameterName = "@psychological_id_central";
                p.DbType = DbType.Int32;
                UpdateCmd.Parameters.Add(p);

                p = UpdateCmd.CreateParameter();
                p.ParameterName = "@id";
                p.DbType = DbType.Int32;
                UpdateCmd.Parameters.Add(p);

                DownloadTable(UpdateCmd);
                UpdateCmd.Parameters.Clear();

                // Записи моніторингу цен конкурентов

                OnExecuteInformation("Відвантаження записів моніторингу цін конкурентів", 11);

                // The query reads each parent's central id, which the reply applied just above has
                // filled in, so this step must come after that update.
                SelectCmd.CommandText = @"select TYPE_PRICE1, PRICE1, TYPE_PRICE, psychological_records.USER_LOGIN, psychological_records.TS, PRICE, NOMEN_ID, psychological.psychological_id_central, psychological_records.id from psychological_records INNER JOIN psychological ON psychological.id = psychological_records.psychological_id 
                      where psychological_records.psychological_record_id_central = 0 and psychological.is_fixed = 1";

                UploadTable(SelectCmd);

                // Reply rows are psychological_record_id_central then id.
                UpdateCmd.CommandText = @"update psychological_records set psychological_record_id_central = @psychological_record_id_central where id = @id and is_fixed = 1";

                p = UpdateCmd.CreateParameter();
                p.ParameterName = "@psychological_record_id_central";
                p.DbType = DbType.Int32;
                UpdateCmd.Parameters.Add(p);

                p = UpdateCmd.CreateParameter();
                p.ParameterName = "@id";
                p.DbType = DbType.Int32;
                UpdateCmd.Parameters.Add(p);

                DownloadTable(UpdateCmd);
                UpdateCmd.Parameters.Clear();
            }
        }

        /// <summary>
        /// Runs the select and sends one packet per result row, then an EOF packet; an empty result
        /// sends only the EOF. The reader is disposed before returning, so the caller can run its
        /// next command on the same connection.
        /// </summary>
        void UploadTable(DbCommand SelectCmd)
        {
            int SelectedCount = 0;

            using (DbDataReader reader = SelectCmd.ExecuteReader())
            {
                // One packet is reused: its fields are created once from the column types, then
                // overwritten for each row before it is sent.
                NetPacket packet = new NetPacket(TypeChannel.Data);

                CreatePacketFields(packet, reader);

                while (reader.Read())
                {
                    FillPacketFields(packet, reader);
                    NP.SendPacket(packet);
                    SelectedCount++;
                }

                // Відправляємо пакет з ознакою закінчення
                packet = new NetPacket(TypeChannel.EOF);
                NP.SendPacket(packet);

                _configuration.DebugInfo(SelectCmd.CommandText);
                _configuration.DebugInfo(":selected " + SelectedCount + " records");
            }
        }

        /// <summary>
        /// Adds one placeholder per column, based on the column's .NET type. Decimal columns and
        /// any type not listed add no field, and Int32 and Int64 both map to TInt32. For example,
        /// columns of Int64, String and Decimal give a packet with two fields.
        /// </summary>
        void CreatePacketFields(NetPacket packet, DbDataReader reader)
        {
            for (int i = 0; i < reader.FieldCount; i++)
            {
                switch (Type.GetTypeCode(reader.GetFieldType(i)))
                {
                    case System.TypeCode.Decimal:
                        continue;
                    case System.TypeCode.Int32:
                        packet.mData.Add(new TInt32(0));
                        continue;
                    case System.TypeCode.Int64:
                        packet.mData.Add(new TInt32(0));
                        continue;
                    case System.TypeCode.Double:
                        packet.mData.Add(new TDouble(0.0));
                        continue;
                    case System.TypeCode.String:
                        packet.mData.Add(new TString(""));
                        continue;
                    case System.TypeCode.DateTime:
                        packet.mData.Add(new TTimestamp());
                        continue;
                }
            }
        }

        void FillPacketFields(NetPacket packet, DbDataReader reader)
        {
            // f counts only the fields that were created, so it stays aligned with
            // CreatePacketFields when columns are skipped. For columns Int32, Decimal, String: i =
            // 0 writes field 0, i = 1 is skipped, and i = 2 writes field 1. Typed getters such as
            // GetInt32 throw on a NULL value, and that ends the run through the catch in Execute.
            for (int i = 0, f = 0; i < reader.FieldCount; i++)
            {
                switch (Type.GetTypeCode(reader.GetFieldType(i)))
                {
                    case System.TypeCode.Decimal:
                        continue;
                    case System.TypeCode.Int32:
                        {
                            ((TInt32)packet.mData[f++]).mValue = reader.GetInt32(i);
                        }
                        continue;
                    case System.TypeCode.Int64:
                        {
                            ((TInt32)packet.mData[f++]).mValue = reader.GetInt32(i);
                        }
                        continue;
                    case System.TypeCode.Double:
                        {
                            ((TDouble)packet.mData[f++]).mValue = reader.GetDouble(i);
                        }
                        continue;
                    case System.TypeCode.String:
                        {
                            ((TString)packet.mData[f++]).mValue = reader.GetString(i);
                        }
                        continue;
                    case System.TypeCode.DateTime:
                        {
                            ((TTimestamp)packet.mData[f++]).mValue = reader.GetDateTime(i);
                        }
                        continue;
                }
            }
        }
    }   
}
