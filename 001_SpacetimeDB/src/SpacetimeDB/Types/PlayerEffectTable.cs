/*
 * Defines column handles for PlayerEffect rows, each built from the caller's table name plus a
 * fixed column name. The ulong id column is the one also offered through PlayerEffectIxCols.
 */
using System.Runtime.CompilerServices;
using SpacetimeDB.ClientApi;
using SpacetimeDB;

namespace SpacetimeDB.Types
{
    public sealed class PlayerEffectCols
    {
        public Col<PlayerEffect, ulong> Id { get; }
        public Col<PlayerEffect, Identity> Player { get; }
        public Col<PlayerEffect, byte> Kind { get; }
        /// <summary>
        /// Value is a signed int, unlike the unsigned counters elsewhere in these files, so it can
        /// hold negative numbers.
        /// </summary>
        public Col<PlayerEffect, int> Value { get; }
        public Col<PlayerEffect, ulong> Until { get; }
        /// <summary>
        /// Source has the same Identity value type as Player, so both columns hold identities of
        /// the same kind.
        /// </summary>
        public Col<PlayerEffect, Identity> Source { get; }

        public PlayerEffectCols(string tableName)
        {
            Id = new Col<PlayerEffect, ulong>(tableName, "id");
            Player = new Col<PlayerEffect, Identity>(tableName, "player");
            Kind = new Col<PlayerEffect, byte>(tableName, "kind");
            Value = new Col<PlayerEffect, int>(tableName, "value");
            Until = new Col<PlayerEffect, ulong>(tableName, "until");
            Source = new Col<PlayerEffect, Identity>(tableName, "source");
        }
    }

    public sealed class PlayerEffectIxCols
    {
        public IxCol<PlayerEffect, ulong> Id { get; }

        public PlayerEffectIxCols(string tableName)
        {
            Id = new IxCol<PlayerEffect, ulong>(tableName, "id");
        }
    }
}
