// Stand-in for Mono.Data.Sqlite (SqliteCommand): runs its text through Microsoft.Data.Sqlite, inside the connection's open transaction.
using System;
using System.Data;
using System.Data.Common;
using Ms = Microsoft.Data.Sqlite;

namespace Mono.Data.Sqlite
{
    public sealed class SqliteCommand : DbCommand
    {
        private string _commandText = string.Empty;
        private readonly SqliteParameterCollection _parameters = new SqliteParameterCollection();

        public SqliteCommand() { }

        public SqliteCommand(string commandText) { CommandText = commandText; }

        public SqliteCommand(string commandText, SqliteConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public SqliteCommand(string commandText, SqliteConnection connection, SqliteTransaction transaction) : this(commandText, connection)
        {
            Transaction = transaction;
        }

        public override string CommandText { get => _commandText; set => _commandText = value ?? string.Empty; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new SqliteConnection Connection { get; set; }
        protected override DbConnection DbConnection { get => Connection; set => Connection = (SqliteConnection)value; }

        public new SqliteTransaction Transaction { get; set; }
        protected override DbTransaction DbTransaction { get => Transaction; set => Transaction = (SqliteTransaction)value; }

        public new SqliteParameterCollection Parameters => _parameters;
        protected override DbParameterCollection DbParameterCollection => _parameters;

        public new SqliteParameter CreateParameter() => new SqliteParameter();
        protected override DbParameter CreateDbParameter() => CreateParameter();

        // Mono prepares a command when it first runs it.
        public override void Prepare() { }

        public override void Cancel() { }

        // A fresh Microsoft.Data.Sqlite command for one run, with the parameters bound as Mono binds them.
        private Ms.SqliteCommand Build()
        {
            if (Connection == null) throw new InvalidOperationException("No connection associated with this command");
            var inner = Connection.Inner.CreateCommand();
            inner.CommandText = _commandText;
            inner.CommandTimeout = CommandTimeout;
            SqliteTransaction transaction = Transaction != null && Transaction.Connection != null ? Transaction : Connection.Current;
            inner.Transaction = transaction?.Inner;
            // Mono maps each parameter onto the statement's names in order, so of several with one name (matched without
            // its prefix, ignoring case) the last one is bound; Microsoft.Data.Sqlite would count them all and refuse.
            var named = new System.Collections.Generic.Dictionary<string, SqliteParameter>(StringComparer.OrdinalIgnoreCase);
            foreach (SqliteParameter parameter in _parameters.Items) named[parameter.ParameterName.Length == 0 ? ";" + named.Count : parameter.ParameterName.TrimStart('@', '$', ':')] = parameter;
            foreach (SqliteParameter parameter in named.Values) inner.Parameters.Add(parameter.ToInner());
            return inner;
        }

        public override int ExecuteNonQuery()
        {
            using (var inner = Build()) return inner.ExecuteNonQuery();
        }

        // The first column of the first row, typed as the reader types it; null when there is no row.
        public override object ExecuteScalar()
        {
            using (var reader = ExecuteReader()) return reader.Read() ? reader.GetValue(0) : null;
        }

        public new SqliteDataReader ExecuteReader() => ExecuteReader(CommandBehavior.Default);

        public new SqliteDataReader ExecuteReader(CommandBehavior behavior)
        {
            var inner = Build();
            try
            {
                return new SqliteDataReader(inner, inner.ExecuteReader(behavior));
            }
            catch
            {
                inner.Dispose();
                throw;
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => ExecuteReader(behavior);
    }
}
