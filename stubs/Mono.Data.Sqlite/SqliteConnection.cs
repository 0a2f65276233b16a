// Stand-in for Mono.Data.Sqlite (SqliteConnection): an ADO.NET connection handing on to Microsoft.Data.Sqlite.
using System;
using System.Data;
using System.Data.Common;
using Ms = Microsoft.Data.Sqlite;

namespace Mono.Data.Sqlite
{
    public sealed class SqliteConnection : DbConnection
    {
        private string _connectionString = string.Empty;
        internal Ms.SqliteConnection Inner;
        // The open transaction: Mono.Data.Sqlite runs every command inside it, set on the command or not.
        internal SqliteTransaction Current;

        public SqliteConnection() { Inner = new Ms.SqliteConnection(); }

        public SqliteConnection(string connectionString) : this() { ConnectionString = connectionString; }

        public override string ConnectionString
        {
            get => _connectionString;
            set { _connectionString = value ?? string.Empty; Inner.ConnectionString = Translate(_connectionString); }
        }

        // Mono's keys ("Data Source=x;Version=3;", "URI=file:x", "Read Only", "FailIfMissing"...) are turned into
        // Microsoft.Data.Sqlite's; keys it does not know are dropped.
        private static string Translate(string connectionString)
        {
            var source = new DbConnectionStringBuilder { ConnectionString = connectionString };
            var target = new Ms.SqliteConnectionStringBuilder();
            foreach (string key in source.Keys)
            {
                string value = Convert.ToString(source[key]);
                switch (key.Replace(" ", "").ToLowerInvariant())
                {
                    case "datasource":
                    case "filename":
                        target.DataSource = value;
                        break;
                    case "uri":
                        target.DataSource = value.StartsWith("file://") ? value.Substring(7) : value.StartsWith("file:") ? value.Substring(5) : value;
                        break;
                    case "password":
                        target.Password = value;
                        break;
                    case "foreignkeys":
                        target.ForeignKeys = bool.Parse(value);
                        break;
                    case "defaulttimeout":
                        target.DefaultTimeout = int.Parse(value);
                        break;
                    case "readonly":
                        if (bool.Parse(value)) target.Mode = Ms.SqliteOpenMode.ReadOnly;
                        break;
                    case "failifmissing":
                        if (bool.Parse(value) && target.Mode != Ms.SqliteOpenMode.ReadOnly) target.Mode = Ms.SqliteOpenMode.ReadWrite;
                        break;
                }
            }
            return target.ConnectionString;
        }

        public override string Database => "main";
        public override string DataSource => Inner.DataSource;
        public override string ServerVersion => Inner.ServerVersion;
        public override ConnectionState State => Inner.State;

        public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);

        /// <summary>
        /// Opening an open connection returns quietly here, as in Microsoft.Data.Sqlite.
        /// Mono.Data.Sqlite throws InvalidOperationException.
        /// </summary>
        public override void Open() => Inner.Open();

        public override void Close()
        {
            Current = null;
            Inner.Close();
        }

        public new SqliteTransaction BeginTransaction() => (SqliteTransaction)BeginDbTransaction(IsolationLevel.Unspecified);

        public new SqliteTransaction BeginTransaction(IsolationLevel isolationLevel) => (SqliteTransaction)BeginDbTransaction(isolationLevel);

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            Current = new SqliteTransaction(this, isolationLevel == IsolationLevel.Unspecified ? Inner.BeginTransaction() : Inner.BeginTransaction(isolationLevel));
            return Current;
        }

        public new SqliteCommand CreateCommand() => new SqliteCommand(null, this);

        protected override DbCommand CreateDbCommand() => CreateCommand();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Current = null;
                Inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
