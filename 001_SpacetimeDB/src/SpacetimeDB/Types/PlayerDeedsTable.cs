/*
 * Provides typed column handles for PlayerDeeds rows, which have no numeric id column.
 * PlayerDeedsCols builds one Col per column from a shared table name. PlayerDeedsIxCols exposes
 * only the player Identity column as an IxCol, unlike PlayerCraftIxCols, which indexes a ulong id.
 */
using System.Runtime.CompilerServices;
using SpacetimeDB.ClientApi;
using SpacetimeDB;

namespace SpacetimeDB.Types
{
    public sealed class PlayerDeedsCols
    {
        public Col<PlayerDeeds, Identity> Player { get; }
        public Col<PlayerDeeds, uint> Kills { get; }
        public Col<PlayerDeeds, uint> Beasts { get; }
        public Col<PlayerDeeds, uint> Spells { get; }
        public Col<PlayerDeeds, uint> Talks { get; }
        public Col<PlayerDeeds, uint> Crafts { get; }
        public Col<PlayerDeeds, uint> Mined { get; }
        public Col<PlayerDeeds, uint> Rests { get; }
        public Col<PlayerDeeds, uint> Fusions { get; }
        /// <summary>
        /// Vocation and Epiphany are the two string columns; every other column besides Player is
        /// numeric.
        /// </summary>
        public Col<PlayerDeeds, string> Vocation { get; }
        public Col<PlayerDeeds, string> Epiphany { get; }
        /// <summary>
        /// EpiphanyUntil is a ulong, while the counters around it are uint, so it has the wider
        /// 64-bit range.
        /// </summary>
        public Col<PlayerDeeds, ulong> EpiphanyUntil { get; }
        public Col<PlayerDeeds, uint> EpiphanyCount { get; }

        /// <summary>
        /// Every handle receives the same tableName, so passing another name gives handles with
        /// these same column names under that table.
        /// </summary>
        public PlayerDeedsCols(string tableName)
        {
            Player = new Col<PlayerDeeds, Identity>(tableName, "player");
            Kills = new Col<PlayerDeeds, uint>(tableName, "kills");
            Beasts = new Col<PlayerDeeds, uint>(tableName, "beasts");
            Spells = new Col<PlayerDeeds, uint>(tableName, "spells");
            Talks = new Col<PlayerDeeds, uint>(tableName, "talks");
            Crafts = new Col<PlayerDeeds, uint>(tableName, "crafts");
            Mined = new Col<PlayerDeeds, uint>(tableName, "mined");
            Rests = new Col<PlayerDeeds, uint>(tableName, "rests");
            Fusions = new Col<PlayerDeeds, uint>(tableName, "fusions");
            Vocation = new Col<PlayerDeeds, string>(tableName, "vocation");
            Epiphany = new Col<PlayerDeeds, string>(tableName, "epiphany");
            // The properties use PascalCase, but each string passed to Col is snake_case, such as
            // epiphany_until. The string, not the property name, is what Col receives.
            EpiphanyUntil = new Col<PlayerDeeds, ulong>(tableName, "epiphany_until");
            EpiphanyCount = new Col<PlayerDeeds, uint>(tableName, "epiphany_count");
        }
    }

    public sealed class PlayerDeedsIxCols
    {
        public IxCol<PlayerDeeds, Identity> Player { get; }

        public PlayerDeedsIxCols(string tableName)
        {
            Player = new IxCol<PlayerDeeds, Identity>(tableName, "player");
        }
    }
}
