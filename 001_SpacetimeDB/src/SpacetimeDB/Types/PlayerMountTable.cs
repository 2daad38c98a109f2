/*
 * Gives typed handles for PlayerMount's two columns, the player Identity and a byte Kind, and an
 * IxCol for the player column. Both constructors pair the table name argument with literal column
 * names.
 */
using System.Runtime.CompilerServices;
using SpacetimeDB.ClientApi;
using SpacetimeDB;

namespace SpacetimeDB.Types
{
    public sealed class PlayerMountCols
    {
        public Col<PlayerMount, Identity> Player { get; }
        /// <summary>
        /// Kind is a byte, so it holds 0 to 255.
        /// </summary>
        public Col<PlayerMount, byte> Kind { get; }

        public PlayerMountCols(string tableName)
        {
            Player = new Col<PlayerMount, Identity>(tableName, "player");
            Kind = new Col<PlayerMount, byte>(tableName, "kind");
        }
    }

    public sealed class PlayerMountIxCols
    {
        public IxCol<PlayerMount, Identity> Player { get; }

        public PlayerMountIxCols(string tableName)
        {
            Player = new IxCol<PlayerMount, Identity>(tableName, "player");
        }
    }
}
