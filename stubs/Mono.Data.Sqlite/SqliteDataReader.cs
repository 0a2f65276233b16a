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
        private bool _started, _pending;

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

        // Mono steps to the first row when the command runs, so its values can be read before Read(), which then
        // returns that same row.
        private Ms.SqliteDataReader Row
        {
            get
            {
                if (!_started)
                {
                    _started = true;
                    _pending = _inner.Read();
                }
                return _inner;
            }
        }

        public override bool Read()
        {
            if (!_started)
            {
                _started = true;
                return _inner.Read();
            }
            if (_pending)
            {
                _pending = false;
                return true;
            }
            return _inner.Read();
        }

        public override bool NextResult()
        {
            _started = _pending = false;
            return _inner.NextResult();
        }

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
            if (Row.IsDBNull(ordinal)) return DBNull.Value;
            Type type = GetFieldType(ordinal);
            if (type == typeof(DateTime)) return Row.GetDateTime(ordinal);
            if (type == typeof(long)) return Row.GetInt64(ordinal);
            if (type == typeof(double)) return Row.GetDouble(ordinal);
            if (type == typeof(string)) return Row.GetString(ordinal);
            if (type == typeof(bool)) return Row.GetBoolean(ordinal);
            if (type == typeof(decimal)) return Row.GetDecimal(ordinal);
            return Row.GetValue(ordinal);
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++) values[i] = GetValue(i);
            return count;
        }

        public override bool IsDBNull(int ordinal) => Row.IsDBNull(ordinal);
        /// <summary>
        /// The typed getters convert the way Microsoft.Data.Sqlite does. Mono.Data.Sqlite throws
        /// InvalidCastException when a getter doesn't suit the column's declared type.
        /// </summary>
        public override bool GetBoolean(int ordinal) => Row.GetBoolean(ordinal);
        public override byte GetByte(int ordinal) => Row.GetByte(ordinal);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => Row.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override char GetChar(int ordinal) => Row.GetChar(ordinal);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => Row.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        public override DateTime GetDateTime(int ordinal) => Row.GetDateTime(ordinal);
        public override decimal GetDecimal(int ordinal) => Row.GetDecimal(ordinal);
        public override double GetDouble(int ordinal) => Row.GetDouble(ordinal);
        public override float GetFloat(int ordinal) => Row.GetFloat(ordinal);
        public override Guid GetGuid(int ordinal) => Row.GetGuid(ordinal);
        public override short GetInt16(int ordinal) => Row.GetInt16(ordinal);
        public override int GetInt32(int ordinal) => Row.GetInt32(ordinal);
        public override long GetInt64(int ordinal) => Row.GetInt64(ordinal);
        public override string GetString(int ordinal) => Row.GetString(ordinal);
        public override IEnumerator GetEnumerator() => new DbEnumerator(this);
    }
}
