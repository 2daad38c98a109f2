/*
 * Builds typed column handles for PlayerCraft rows. PlayerCraftCols covers all four columns, and
 * PlayerCraftIxCols wraps only the ulong id column as an IxCol. Both constructors pair the table
 * name they receive with a fixed snake_case column name.
 */
using System.Runtime.CompilerServices;
using SpacetimeDB.ClientApi;
using SpacetimeDB;

namespace SpacetimeDB.Types
{
    public sealed class PlayerCraftCols
    {
        public Col<PlayerCraft, ulong> Id { get; }
        public Col<PlayerCraft, Identity> Player { get; }
        /// <summary>
        /// Craft is a byte, so its values run from 0 to 255, while Skill is a uint.
        /// </summary>
        public Col<PlayerCraft, byte> Craft { get; }
        public Col<PlayerCraft, uint> Skill { get; }

        public PlayerCraftCols(string tableName)
        {
            Id = new Col<PlayerCraft, ulong>(tableName, "id");
            Player = new Col<PlayerCraft, Identity>(tableName, "player");
            Craft = new Col<PlayerCraft, byte>(tableName, "craft");
            Skill = new Col<PlayerCraft, uint>(tableName, "skill");
        }
    }

    /// <summary>
    /// Only Id gets an IxCol here; Player, Craft and Skill exist only as plain Col handles.
    /// </summary>
    public sealed class PlayerCraftIxCols
    {
        public IxCol<PlayerCraft, ulong> Id { get; }

        public PlayerCraftIxCols(string tableName)
        {
            Id = new IxCol<PlayerCraft, ulong>(tableName, "id");
        }
    }
}
