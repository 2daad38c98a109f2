/*
 * Builds typed column handles for Portal rows from a table name. Portal's id is a uint, whereas
 * every other Id column in this set is a ulong. PortalIxCols exposes that id column as an IxCol
 * with the same uint value type.
 */
using System.Runtime.CompilerServices;
using SpacetimeDB.ClientApi;
using SpacetimeDB;

namespace SpacetimeDB.Types
{
    public sealed class PortalCols
    {
        /// <summary>
        /// Id is a uint here, and PortalIxCols.Id uses the same uint value type.
        /// </summary>
        public Col<Portal, uint> Id { get; }
        public Col<Portal, byte> Site { get; }
        public Col<Portal, byte> Rank { get; }
        public Col<Portal, uint> Level { get; }
        /// <summary>
        /// X, Z, ArenaX and ArenaZ are single-precision floats; no Y column is declared.
        /// </summary>
        public Col<Portal, float> X { get; }
        public Col<Portal, float> Z { get; }
        public Col<Portal, float> ArenaX { get; }
        public Col<Portal, float> ArenaZ { get; }
        /// <summary>
        /// Opens, Closes, EmptySince and DoneAt are the ulong columns.
        /// </summary>
        public Col<Portal, ulong> Opens { get; }
        public Col<Portal, ulong> Closes { get; }
        /// <summary>
        /// State, Wave and Waves are bytes, each limited to 0 to 255.
        /// </summary>
        public Col<Portal, byte> State { get; }
        public Col<Portal, byte> Wave { get; }
        public Col<Portal, byte> Waves { get; }
        public Col<Portal, ulong> EmptySince { get; }
        public Col<Portal, ulong> DoneAt { get; }
        /// <summary>
        /// Name and ClearedBy are strings; ClearedBy maps to the literal cleared_by.
        /// </summary>
        public Col<Portal, string> Name { get; }
        public Col<Portal, string> ClearedBy { get; }

        /// <summary>
        /// All 17 handles share the tableName argument; only the column literal differs between
        /// them.
        /// </summary>
        public PortalCols(string tableName)
        {
            Id = new Col<Portal, uint>(tableName, "id");
            Site = new Col<Portal, byte>(tableName, "site");
            Rank = new Col<Portal, byte>(tableName, "rank");
            Level = new Col<Portal, uint>(tableName, "level");
            X = new Col<Portal, float>(tableName, "x");
            Z = new Col<Portal, float>(tableName, "z");
            ArenaX = new Col<Portal, float>(tableName, "arena_x");
            ArenaZ = new Col<Portal, float>(tableName, "arena_z");
            Opens = new Col<Portal, ulong>(tableName, "opens");
            Closes = new Col<Portal, ulong>(tableName, "closes");
            State = new Col<Portal, byte>(tableName, "state");
            Wave = new Col<Portal, byte>(tableName, "wave");
            Waves = new Col<Portal, byte>(tableName, "waves");
            EmptySince = new Col<Portal, ulong>(tableName, "empty_since");
            DoneAt = new Col<Portal, ulong>(tableName, "done_at");
            Name = new Col<Portal, string>(tableName, "name");
            ClearedBy = new Col<Portal, string>(tableName, "cleared_by");
        }
    }

    public sealed class PortalIxCols
    {
        public IxCol<Portal, uint> Id { get; }

        public PortalIxCols(string tableName)
        {
            Id = new IxCol<Portal, uint>(tableName, "id");
        }
    }
}
