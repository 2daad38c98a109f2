/*
 * Builds typed handles for PlayerTalent's four columns and an IxCol for its ulong id, all from the
 * constructor's table name.
 */
using System.Runtime.CompilerServices;
using SpacetimeDB.ClientApi;
using SpacetimeDB;

namespace SpacetimeDB.Types
{
    public sealed class PlayerTalentCols
    {
        public Col<PlayerTalent, ulong> Id { get; }
        public Col<PlayerTalent, Identity> Player { get; }
        /// <summary>
        /// Tier is a byte, limited to 0 to 255, while Key is a string.
        /// </summary>
        public Col<PlayerTalent, byte> Tier { get; }
        public Col<PlayerTalent, string> Key { get; }

        public PlayerTalentCols(string tableName)
        {
            Id = new Col<PlayerTalent, ulong>(tableName, "id");
            Player = new Col<PlayerTalent, Identity>(tableName, "player");
            Tier = new Col<PlayerTalent, byte>(tableName, "tier");
            Key = new Col<PlayerTalent, string>(tableName, "key");
        }
    }

    public sealed class PlayerTalentIxCols
    {
        public IxCol<PlayerTalent, ulong> Id { get; }

        public PlayerTalentIxCols(string tableName)
        {
            Id = new IxCol<PlayerTalent, ulong>(tableName, "id");
        }
    }
}
