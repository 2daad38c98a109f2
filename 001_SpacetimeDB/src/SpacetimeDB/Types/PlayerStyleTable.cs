/*
 * Supplies typed column handles for PlayerStyle rows and an IxCol for the player Identity column,
 * each created from the table name passed to the constructor.
 */
using System.Runtime.CompilerServices;
using SpacetimeDB.ClientApi;
using SpacetimeDB;

namespace SpacetimeDB.Types
{
    public sealed class PlayerStyleCols
    {
        public Col<PlayerStyle, Identity> Player { get; }
        /// <summary>
        /// Female, Beard and HoodUp are bool columns; Outfit is the only byte column.
        /// </summary>
        public Col<PlayerStyle, bool> Female { get; }
        public Col<PlayerStyle, bool> Beard { get; }
        public Col<PlayerStyle, bool> HoodUp { get; }
        public Col<PlayerStyle, byte> Outfit { get; }

        public PlayerStyleCols(string tableName)
        {
            Player = new Col<PlayerStyle, Identity>(tableName, "player");
            Female = new Col<PlayerStyle, bool>(tableName, "female");
            Beard = new Col<PlayerStyle, bool>(tableName, "beard");
            // hood_up is the snake_case literal for HoodUp.
            HoodUp = new Col<PlayerStyle, bool>(tableName, "hood_up");
            Outfit = new Col<PlayerStyle, byte>(tableName, "outfit");
        }
    }

    public sealed class PlayerStyleIxCols
    {
        public IxCol<PlayerStyle, Identity> Player { get; }

        public PlayerStyleIxCols(string tableName)
        {
            Player = new IxCol<PlayerStyle, Identity>(tableName, "player");
        }
    }
}
