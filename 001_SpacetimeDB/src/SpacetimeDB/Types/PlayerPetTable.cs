/*
 * Builds typed column handles for PlayerPet rows from the given table name, plus a separate IxCol
 * for the player Identity column.
 */
using System.Runtime.CompilerServices;
using SpacetimeDB.ClientApi;
using SpacetimeDB;

namespace SpacetimeDB.Types
{
    public sealed class PlayerPetCols
    {
        public Col<PlayerPet, Identity> Player { get; }
        public Col<PlayerPet, byte> Kind { get; }
        public Col<PlayerPet, string> Name { get; }
        /// <summary>
        /// Level is a byte, so it cannot go past 255, whereas Xp is a uint.
        /// </summary>
        public Col<PlayerPet, byte> Level { get; }
        public Col<PlayerPet, uint> Xp { get; }
        /// <summary>
        /// Out is the only bool column. The property name is a normal identifier, not the out
        /// keyword, because C# identifiers are case-sensitive.
        /// </summary>
        public Col<PlayerPet, bool> Out { get; }

        public PlayerPetCols(string tableName)
        {
            Player = new Col<PlayerPet, Identity>(tableName, "player");
            Kind = new Col<PlayerPet, byte>(tableName, "kind");
            Name = new Col<PlayerPet, string>(tableName, "name");
            Level = new Col<PlayerPet, byte>(tableName, "level");
            Xp = new Col<PlayerPet, uint>(tableName, "xp");
            Out = new Col<PlayerPet, bool>(tableName, "out");
        }
    }

    public sealed class PlayerPetIxCols
    {
        public IxCol<PlayerPet, Identity> Player { get; }

        public PlayerPetIxCols(string tableName)
        {
            Player = new IxCol<PlayerPet, Identity>(tableName, "player");
        }
    }
}
