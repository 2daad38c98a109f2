// Stand-in for the SpacetimeDB C# client SDK: the client cache. Each table handle keeps the subscribed rows keyed
// by the primary key that the bindings give (GetPrimaryKey); the connection applies inserts and deletes to it.
using System;
using System.Collections.Generic;
using System.IO;
using SpacetimeDB.ClientApi;

namespace SpacetimeDB
{
    /// <summary>A table handle seen without its row type, as the connection and the server stand-in use it.</summary>
    public interface IRemoteTableHandle
    {
        string RemoteTableName { get; }
        Type RowType { get; }
        object KeyOf(object row);
        void Apply(TableUpdate update);
    }

    public abstract class RemoteTablesBase
    {
        readonly List<IRemoteTableHandle> tables = new();

        protected void AddTable(IRemoteTableHandle table) => tables.Add(table);

        public IReadOnlyList<IRemoteTableHandle> Tables => tables;
    }

    public abstract class RemoteTableHandle<EventContext, Row> : IRemoteTableHandle
    {
        readonly Dictionary<object, Row> rows = new();

        protected RemoteTableHandle(IDbConnection conn) { }

        public abstract string RemoteTableName { get; }

        protected abstract object GetPrimaryKey(Row row);

        public Type RowType => typeof(Row);

        public object KeyOf(object row) => GetPrimaryKey((Row)row);

        public IEnumerable<Row> Iter() => rows.Values;

        /// <summary>Deletes first, then inserts: a delete and an insert with the same key is an update.</summary>
        public void Apply(TableUpdate update)
        {
            foreach (var bytes in update.Deletes) rows.Remove(GetPrimaryKey(Decode(bytes)));
            foreach (var bytes in update.Inserts)
            {
                var row = Decode(bytes);
                rows[GetPrimaryKey(row)] = row;
            }
        }

        static Row Decode(byte[] bytes) => (Row)BSATN.Codec.Decode(typeof(Row), bytes);

        public abstract class UniqueIndexBase<TKey>
        {
            readonly RemoteTableHandle<EventContext, Row> table;

            protected UniqueIndexBase(RemoteTableHandle<EventContext, Row> table) => this.table = table;

            protected abstract TKey GetKey(Row row);

            public Row? Find(TKey key)
            {
                foreach (var row in table.rows.Values)
                    if (EqualityComparer<TKey>.Default.Equals(GetKey(row), key)) return row;
                return default;
            }
        }
    }
}
