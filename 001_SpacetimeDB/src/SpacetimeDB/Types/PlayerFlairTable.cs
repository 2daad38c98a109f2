/*
 * Creates typed column handles for PlayerFlair rows from a table name. PlayerFlairIxCols holds
 * only the player Identity column as an IxCol.
 */
using System.Runtime.CompilerServices;
using SpacetimeDB.ClientApi;
using SpacetimeDB;

namespace SpacetimeDB.Types
{
    public sealed class PlayerFlairCols
    {
        public Col<PlayerFlair, Identity> Player { get; }
        public Col<PlayerFlair, string> Name { get; }
        public Col<PlayerFlair, string> Title { get; }
        public Col<PlayerFlair, uint> Titles { get; }
        /// <summary>
        /// Aura and Emblem are byte columns, and each sits beside a uint column with the plural
        /// name. The code sets up no link between the members of each pair.
        /// </summary>
        public Col<PlayerFlair, byte> Aura { get; }
        public Col<PlayerFlair, uint> Auras { get; }
        public Col<PlayerFlair, byte> Emblem { get; }
        public Col<PlayerFlair, uint> Emblems { get; }
        /// <summary>
        /// Legend and Marked are the two bool columns.
        /// </summary>
        public Col<PlayerFlair, bool> Legend { get; }
        public Col<PlayerFlair, bool> Marked { get; }

        public PlayerFlairCols(string tableName)
        {
            Player = new Col<PlayerFlair, Identity>(tableName, "player");
            // Name and Title are strings, so their Col handles carry string as the value type.
            Name = new Col<PlayerFlair, string>(tableName, "name");
            Title = new Col<PlayerFlair, string>(tableName, "title");
            Titles = new Col<PlayerFlair, uint>(tableName, "titles");
            Aura = new Col<PlayerFlair, byte>(tableName, "aura");
            Auras = new Col<PlayerFlair, uint>(tableName, "auras");
            Emblem = new Col<PlayerFlair, byte>(tableName, "emblem");
            Emblems = new Col<PlayerFlair, uint>(tableName, "emblems");
            Legend = new Col<PlayerFlair, bool>(tableName, "legend");
            Marked = new Col<PlayerFlair, bool>(tableName, "marked");
        }
    }

    public sealed class PlayerFlairIxCols
    {
        public IxCol<PlayerFlair, Identity> Player { get; }

        public PlayerFlairIxCols(string tableName)
        {
            Player = new IxCol<PlayerFlair, Identity>(tableName, "player");
        }
    }
}
