/*
 * Provides typed column handles for PlayerPath rows: a player Identity plus three string columns.
 * PlayerPathIxCols offers the player column as an IxCol.
 */
using System.Runtime.CompilerServices;
using SpacetimeDB.ClientApi;
using SpacetimeDB;

namespace SpacetimeDB.Types
{
    public sealed class PlayerPathCols
    {
        public Col<PlayerPath, Identity> Player { get; }
        /// <summary>
        /// Path25, Path50 and Path75 map to path_25, path_50 and path_75; the underscore before the
        /// digits appears only in the literals.
        /// </summary>
        public Col<PlayerPath, string> Path25 { get; }
        public Col<PlayerPath, string> Path50 { get; }
        public Col<PlayerPath, string> Path75 { get; }

        public PlayerPathCols(string tableName)
        {
            Player = new Col<PlayerPath, Identity>(tableName, "player");
            Path25 = new Col<PlayerPath, string>(tableName, "path_25");
            Path50 = new Col<PlayerPath, string>(tableName, "path_50");
            Path75 = new Col<PlayerPath, string>(tableName, "path_75");
        }
    }

    public sealed class PlayerPathIxCols
    {
        public IxCol<PlayerPath, Identity> Player { get; }

        public PlayerPathIxCols(string tableName)
        {
            Player = new IxCol<PlayerPath, Identity>(tableName, "player");
        }
    }
}
