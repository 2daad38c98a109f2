// Stand-in for the SpacetimeDB C# client SDK: typed query sources. A table's query is all of its rows.
namespace SpacetimeDB
{
    public interface IQuery<TRow>
    {
        string ToSql();
    }

    public sealed class Col<TRow, TValue>
    {
        public Col(string tableName, string columnName) { }
    }

    public sealed class IxCol<TRow, TValue>
    {
        public IxCol(string tableName, string columnName) { }
    }

    public sealed class Table<TRow, TCols, TIxCols> : IQuery<TRow>
    {
        readonly string tableName;

        public Table(string tableName, TCols cols, TIxCols ixCols) => this.tableName = tableName;

        public string ToSql() => $"SELECT * FROM {tableName}";
    }
}
