// Stand-in for the central sync server: its SQLite database (Microsoft.Data.Sqlite), with the
// session's transaction set on every command.
using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

namespace SyncServer
{
    class Db : IDisposable
    {
        public SqliteConnection Connection;
        public SqliteTransaction Transaction;

        public Db(string path)
        {
            Connection = new SqliteConnection("Data Source=" + path);
            Connection.Open();
        }

        SqliteCommand Command(string sql, object[] args)
        {
            SqliteCommand cmd = Connection.CreateCommand();
            cmd.Transaction = Transaction;
            cmd.CommandText = sql;
            for (int i = 0; i < args.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            return cmd;
        }

        public int Exec(string sql, params object[] args)
        {
            using (SqliteCommand cmd = Command(sql, args))
                return cmd.ExecuteNonQuery();
        }

        /// <summary>Runs an insert and returns the new row's id.</summary>
        public int Insert(string sql, params object[] args)
        {
            Exec(sql, args);
            return Convert.ToInt32(Scalar("select last_insert_rowid()"));
        }

        public object Scalar(string sql, params object[] args)
        {
            using (SqliteCommand cmd = Command(sql, args))
                return cmd.ExecuteScalar();
        }

        public List<object[]> Query(string sql, params object[] args)
        {
            List<object[]> rows = new List<object[]>();
            using (SqliteCommand cmd = Command(sql, args))
            using (SqliteDataReader r = cmd.ExecuteReader())
            {
                while (r.Read())
                {
                    object[] row = new object[r.FieldCount];
                    r.GetValues(row);
                    rows.Add(row);
                }
            }
            return rows;
        }

        public void Dispose()
        {
            Connection.Dispose();
        }
    }
}
