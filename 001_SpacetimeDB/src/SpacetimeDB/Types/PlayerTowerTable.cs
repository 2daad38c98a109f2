/*
 * Defines typed handles for PlayerTower's two columns and an IxCol for the player Identity column.
 */
using System.Runtime.CompilerServices;
using SpacetimeDB.ClientApi;
using SpacetimeDB;

namespace SpacetimeDB.Types
{
    public sealed class PlayerTowerCols
    {
        public Col<PlayerTower, Identity> Player { get; }
        /// <summary>
        /// HighestFloor is a byte, so the largest floor number it can store is 255.
        /// </summary>
        public Col<PlayerTower, byte> HighestFloor { get; }

        public PlayerTowerCols(string tableName)
        {
            Player = new Col<PlayerTower, Identity>(tableName, "player");
            HighestFloor = new Col<PlayerTower, byte>(tableName, "highest_floor");
        }
    }

    public sealed class PlayerTowerIxCols
    {
        public IxCol<PlayerTower, Identity> Player { get; }

        public PlayerTowerIxCols(string tableName)
        {
            Player = new IxCol<PlayerTower, Identity>(tableName, "player");
        }
    }
}
