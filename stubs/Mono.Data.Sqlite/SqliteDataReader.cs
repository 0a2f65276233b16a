// Stand-in for Mono.Data.Sqlite (SqliteDataReader): reads rows through Microsoft.Data.Sqlite, typing each column by its declared type as Mono does (datetime -> DateTime, integer -> Int64, real -> Double, text -> String, NULL -> DBNull).
using System;
using System.Collections;
using System.Data.Common;
using Ms = Microsoft.Data.Sqlite;

namespace Mono.Data.Sqlite
{
    public sealed class SqliteDataReader : DbDataReader
    {
        private readonly Ms.SqliteCommand _command;
        private readonly Ms.SqliteDataReader _inner;

        internal SqliteDataReader(Ms.SqliteCommand command, Ms.SqliteDataReader inner)
        {
            _command = command;
            _inner = inner;
        }

        public override int Depth => 0;
        public override int FieldCount => _inner.FieldCount;
        public override bool HasRows => _inner.HasRows;
        public override bool IsClosed => _inner.IsClosed;
        public override int RecordsAffected => _inner.RecordsAffected;

        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));

        public override bool Read() => _inner.Read();
        public override bool NextResult() => _inner.NextResult();

        public override void Close()
        {
            _inner.Close();
            _command.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }

        public override string GetName(int ordinal) => _inner.GetName(ordinal);
        public override int GetOrdinal(string name) => _inner.GetOrdinal(name);

        // The declared type of the column; for an expression, the type of the value in the current row.
        public override string GetDataTypeName(int ordinal) => _inner.GetDataTypeName(ordinal);

        public override Type GetFieldType(int ordinal)
        {
            string type = GetDataTypeName(ordinal).ToUpperInvariant();
            if (type.Contains("DATE") || type.Contains("TIME")) return typeof(DateTime);
            if (type.Contains("INT") || type == "COUNTER" || type == "LONG") return typeof(long);
            if (type.Contains("CHAR") || type.Contains("TEXT") || type.Contains("CLOB") || type == "STRING") return typeof(string);
            if (type.Contains("REAL") || type.Contains("FLOA") || type.Contains("DOUB")) return typeof(double);
            if (type.StartsWith("BOOL") || type == "BIT") return typeof(bool);
            if (type.Contains("NUMERIC") || type.Contains("DECIMAL") || type.Contains("MONEY")) return typeof(decimal);
            return _inner.GetFieldType(ordinal);
        }

        public override object GetValue(int ordinal)
        {
            if (_inner.IsDBNull(ordinal)) return DBNull.Value;
            Type type = GetFieldType(ordinal);
            if (type == typeof(DateTime)) return _inner.GetDateTime(ordinal);
            if (type == typeof(long)) return _inner.GetInt64(ordinal);
            if (type == typeof(double)) return _inner.GetDouble(ordinal);
            if (type == typeof(string)) return _inner.GetString(ordinal);
            if (type == typeof(bool)) return _inner.GetBoolean(ordinal);
            if (type == typeof(decimal)) return _inner.GetDecimal(ordinal);
            return _inner.GetValue(ordinal);
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++) values[i] = GetValue(i);
            return count;
        }

        public override bool IsDBNull(int ordinal) => _inner.IsDBNull(ordinal);
        public override bool GetBoolean(int ordinal) => _inner.GetBoolean(ordinal);
        public override byte GetByte(int ordinal) => _inner.GetByte(ordinal);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => _inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override char GetChar(int ordinal) => _inner.GetChar(ordinal);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => _inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        public override DateTime GetDateTime(int ordinal) => _inner.GetDateTime(ordinal);
        public override decimal GetDecimal(int ordinal) => _inner.GetDecimal(ordinal);
        public override double GetDouble(int ordinal) => _inner.GetDouble(ordinal);
        public override float GetFloat(int ordinal) => _inner.GetFloat(ordinal);
        public override Guid GetGuid(int ordinal) => _inner.GetGuid(ordinal);
        public override short GetInt16(int ordinal) => _inner.GetInt16(ordinal);
        public override int GetInt32(int ordinal) => _inner.GetInt32(ordinal);
        public override long GetInt64(int ordinal) => _inner.GetInt64(ordinal);
        public override string GetString(int ordinal) => _inner.GetString(ordinal);
        public override IEnumerator GetEnumerator() => new DbEnumerator(this);
    }
}
