/*
 * Creates typed column handles for PlayerMana rows from a table name. The player Identity column
 * is also exposed through PlayerManaIxCols.
 */
using System.Runtime.CompilerServices;
using SpacetimeDB.ClientApi;
using SpacetimeDB;

namespace SpacetimeDB.Types
{
    public sealed class PlayerManaCols
    {
        public Col<PlayerMana, Identity> Player { get; }
        /// <summary>
        /// Mana and MaxMana are signed ints, so a negative value fits the type.
        /// </summary>
        public Col<PlayerMana, int> Mana { get; }
        public Col<PlayerMana, int> MaxMana { get; }
        /// <summary>
        /// BoltReadyTick and WaveReadyTick are ulong, the same width as PlayerEvent's Tick column.
        /// </summary>
        public Col<PlayerMana, ulong> BoltReadyTick { get; }
        public Col<PlayerMana, ulong> WaveReadyTick { get; }

        public PlayerManaCols(string tableName)
        {
            Player = new Col<PlayerMana, Identity>(tableName, "player");
            Mana = new Col<PlayerMana, int>(tableName, "mana");
            MaxMana = new Col<PlayerMana, int>(tableName, "max_mana");
            BoltReadyTick = new Col<PlayerMana, ulong>(tableName, "bolt_ready_tick");
            WaveReadyTick = new Col<PlayerMana, ulong>(tableName, "wave_ready_tick");
        }
    }

    public sealed class PlayerManaIxCols
    {
        public IxCol<PlayerMana, Identity> Player { get; }

        public PlayerManaIxCols(string tableName)
        {
            Player = new IxCol<PlayerMana, Identity>(tableName, "player");
        }
    }
}
