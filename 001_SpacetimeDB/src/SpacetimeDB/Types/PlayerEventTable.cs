/*
 * Supplies typed handles for PlayerEvent's four columns, plus an IxCol for its ulong id. Each
 * handle records the table name passed to the constructor and a literal column name.
 */
using System.Runtime.CompilerServices;
using SpacetimeDB.ClientApi;
using SpacetimeDB;

namespace SpacetimeDB.Types
{
    public sealed class PlayerEventCols
    {
        public Col<PlayerEvent, ulong> Id { get; }
        public Col<PlayerEvent, Identity> Player { get; }
        public Col<PlayerEvent, string> Text { get; }
        /// <summary>
        /// Tick is a ulong, the same width as Id.
        /// </summary>
        public Col<PlayerEvent, ulong> Tick { get; }

        public PlayerEventCols(string tableName)
        {
            Id = new Col<PlayerEvent, ulong>(tableName, "id");
            Player = new Col<PlayerEvent, Identity>(tableName, "player");
            Text = new Col<PlayerEvent, string>(tableName, "text");
            Tick = new Col<PlayerEvent, ulong>(tableName, "tick");
        }
    }

    public sealed class PlayerEventIxCols
    {
        public IxCol<PlayerEvent, ulong> Id { get; }

        public PlayerEventIxCols(string tableName)
        {
            Id = new IxCol<PlayerEvent, ulong>(tableName, "id");
        }
    }
}
