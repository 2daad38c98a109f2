/*
 * Defines typed column handles for PlayerSkill rows: a ulong id, a player Identity, a string key
 * and a byte rank. An IxCol covers the id column alone.
 */
using System.Runtime.CompilerServices;
using SpacetimeDB.ClientApi;
using SpacetimeDB;

namespace SpacetimeDB.Types
{
    public sealed class PlayerSkillCols
    {
        public Col<PlayerSkill, ulong> Id { get; }
        public Col<PlayerSkill, Identity> Player { get; }
        public Col<PlayerSkill, string> Key { get; }
        /// <summary>
        /// Rank is a byte, so its values run from 0 to 255.
        /// </summary>
        public Col<PlayerSkill, byte> Rank { get; }

        public PlayerSkillCols(string tableName)
        {
            Id = new Col<PlayerSkill, ulong>(tableName, "id");
            Player = new Col<PlayerSkill, Identity>(tableName, "player");
            Key = new Col<PlayerSkill, string>(tableName, "key");
            Rank = new Col<PlayerSkill, byte>(tableName, "rank");
        }
    }

    public sealed class PlayerSkillIxCols
    {
        public IxCol<PlayerSkill, ulong> Id { get; }

        public PlayerSkillIxCols(string tableName)
        {
            Id = new IxCol<PlayerSkill, ulong>(tableName, "id");
        }
    }
}
