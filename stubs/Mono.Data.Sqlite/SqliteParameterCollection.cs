// Stand-in for Mono.Data.Sqlite (SqliteParameterCollection): the parameters of a SqliteCommand.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace Mono.Data.Sqlite
{
    public sealed class SqliteParameterCollection : DbParameterCollection
    {
        private readonly List<SqliteParameter> _items = new List<SqliteParameter>();

        internal IEnumerable<SqliteParameter> Items => _items;

        public override int Count => _items.Count;
        public override object SyncRoot => ((ICollection)_items).SyncRoot;

        public new SqliteParameter this[int index] { get => _items[index]; set => _items[index] = value; }
        public new SqliteParameter this[string parameterName] { get => (SqliteParameter)GetParameter(parameterName); set => SetParameter(parameterName, value); }

        /// <summary>
        /// A parameter whose name is already in the list is appended again in this stub, unlike
        /// Mono.Data.Sqlite, whose Add replaces the parameter of that name and returns its index
        /// rather than the parameter.
        /// </summary>
        public SqliteParameter Add(SqliteParameter parameter)
        {
            _items.Add(parameter);
            return parameter;
        }

        public SqliteParameter AddWithValue(string parameterName, object value) => Add(new SqliteParameter(parameterName, value));

        public override int Add(object value)
        {
            _items.Add((SqliteParameter)value);
            return _items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values) Add(value);
        }

        public override void Clear() => _items.Clear();
        public override bool Contains(object value) => _items.Contains(value as SqliteParameter);
        public override bool Contains(string value) => IndexOf(value) != -1;
        public override void CopyTo(Array array, int index) => ((ICollection)_items).CopyTo(array, index);
        public override IEnumerator GetEnumerator() => _items.GetEnumerator();
        public override int IndexOf(object value) => _items.IndexOf(value as SqliteParameter);
        /// <summary>
        /// Names are matched case-sensitively in this stub, unlike Mono.Data.Sqlite, which ignores
        /// case when it looks a parameter up by name.
        /// </summary>
        public override int IndexOf(string parameterName) => _items.FindIndex(p => p.ParameterName == parameterName);
        public override void Insert(int index, object value) => _items.Insert(index, (SqliteParameter)value);
        public override void Remove(object value) => _items.Remove(value as SqliteParameter);
        public override void RemoveAt(int index) => _items.RemoveAt(index);
        public override void RemoveAt(string parameterName) => _items.RemoveAt(IndexOfOrThrow(parameterName));

        protected override DbParameter GetParameter(int index) => _items[index];
        protected override DbParameter GetParameter(string parameterName) => _items[IndexOfOrThrow(parameterName)];
        protected override void SetParameter(int index, DbParameter value) => _items[index] = (SqliteParameter)value;

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            int index = IndexOf(parameterName);
            if (index == -1) _items.Add((SqliteParameter)value);
            else _items[index] = (SqliteParameter)value;
        }

        private int IndexOfOrThrow(string parameterName)
        {
            int index = IndexOf(parameterName);
            if (index == -1) throw new IndexOutOfRangeException("Parameter not found: " + parameterName);
            return index;
        }
    }
}
