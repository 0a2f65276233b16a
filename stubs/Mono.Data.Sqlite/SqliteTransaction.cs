// Stand-in for Mono.Data.Sqlite (SqliteTransaction): wraps a Microsoft.Data.Sqlite transaction of the connection.
using System.Data;
using System.Data.Common;
using Ms = Microsoft.Data.Sqlite;

namespace Mono.Data.Sqlite
{
    public sealed class SqliteTransaction : DbTransaction
    {
        private SqliteConnection _connection;
        internal Ms.SqliteTransaction Inner;

        internal SqliteTransaction(SqliteConnection connection, Ms.SqliteTransaction inner)
        {
            _connection = connection;
            Inner = inner;
        }

        public new SqliteConnection Connection => _connection;
        protected override DbConnection DbConnection => _connection;
        public override IsolationLevel IsolationLevel => Inner.IsolationLevel;

        public override void Commit()
        {
            Inner.Commit();
            End();
        }

        public override void Rollback()
        {
            Inner.Rollback();
            End();
        }

        private void End()
        {
            if (_connection != null && _connection.Current == this) _connection.Current = null;
            _connection = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Inner.Dispose();
                End();
            }
            base.Dispose(disposing);
        }
    }
}
