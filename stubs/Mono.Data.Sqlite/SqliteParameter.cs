// Stand-in for Mono.Data.Sqlite (SqliteParameter): a named value bound by Mono's rules (its DbType, when set, decides how the value is stored).
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Ms = Microsoft.Data.Sqlite;

namespace Mono.Data.Sqlite
{
    public sealed class SqliteParameter : DbParameter
    {
        private DbType? _dbType;
        private string _parameterName = string.Empty;
        private string _sourceColumn = string.Empty;

        public SqliteParameter() { }

        public SqliteParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public SqliteParameter(string parameterName, DbType dbType)
        {
            ParameterName = parameterName;
            DbType = dbType;
        }

        public SqliteParameter(string parameterName, DbType dbType, int size) : this(parameterName, dbType)
        {
            Size = size;
        }

        // Unset, it follows the value's type as Mono's does.
        public override DbType DbType
        {
            get => _dbType ?? TypeOf(Value);
            set => _dbType = value;
        }

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get => _parameterName; set => _parameterName = value ?? string.Empty; }
        public override int Size { get; set; }
        public override string SourceColumn { get => _sourceColumn; set => _sourceColumn = value ?? string.Empty; }
        public override bool SourceColumnNullMapping { get; set; }
        public override object Value { get; set; }

        public override void ResetDbType() => _dbType = null;

        private static DbType TypeOf(object value)
        {
            switch (value == null ? TypeCode.Empty : Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Boolean: return DbType.Boolean;
                case TypeCode.Byte: return DbType.Byte;
                case TypeCode.SByte: return DbType.SByte;
                case TypeCode.Int16: return DbType.Int16;
                case TypeCode.UInt16: return DbType.UInt16;
                case TypeCode.Int32: return DbType.Int32;
                case TypeCode.UInt32: return DbType.UInt32;
                case TypeCode.Int64: return DbType.Int64;
                case TypeCode.UInt64: return DbType.UInt64;
                case TypeCode.Single: return DbType.Single;
                case TypeCode.Double: return DbType.Double;
                case TypeCode.Decimal: return DbType.Decimal;
                case TypeCode.DateTime: return DbType.DateTime;
                case TypeCode.Object: return value is byte[] ? DbType.Binary : value is Guid ? DbType.Guid : value is DateTimeOffset ? DbType.DateTimeOffset : DbType.Object;
                default: return DbType.String;
            }
        }

        // The value as Mono.Data.Sqlite stores it: integers as INTEGER, floating and decimal as REAL, dates as ISO text, the rest as TEXT.
        internal Ms.SqliteParameter ToInner()
        {
            object value = Value;
            if (value == null || value is DBNull) return new Ms.SqliteParameter(ParameterName, DBNull.Value);
            if (value is Enum) value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
            switch (DbType)
            {
                case DbType.Boolean:
                case DbType.Byte:
                case DbType.SByte:
                case DbType.Int16:
                case DbType.UInt16:
                case DbType.Int32:
                case DbType.UInt32:
                case DbType.Int64:
                case DbType.UInt64:
                    value = Convert.ToInt64(value, CultureInfo.InvariantCulture);
                    break;
                case DbType.Single:
                case DbType.Double:
                case DbType.Decimal:
                case DbType.Currency:
                case DbType.VarNumeric:
                    value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    break;
                case DbType.Date:
                case DbType.DateTime:
                case DbType.DateTime2:
                case DbType.Time:
                    value = (value is DateTime ? (DateTime)value : Convert.ToDateTime(value, CultureInfo.InvariantCulture)).ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
                    break;
                case DbType.DateTimeOffset:
                case DbType.Binary:
                case DbType.Guid:
                case DbType.Object:
                    break;
                default:
                    value = Convert.ToString(value, CultureInfo.InvariantCulture);
                    break;
            }
            return new Ms.SqliteParameter(ParameterName, value);
        }
    }
}
