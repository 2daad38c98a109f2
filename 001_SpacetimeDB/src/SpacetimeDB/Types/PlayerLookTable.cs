/*
 * Builds typed column handles for PlayerLook rows and an IxCol for the player Identity column.
 * Each handle pairs the supplied table name with a fixed snake_case column name.
 */
using System.Runtime.CompilerServices;
using SpacetimeDB.ClientApi;
using SpacetimeDB;

namespace SpacetimeDB.Types
{
    public sealed class PlayerLookCols
    {
        public Col<PlayerLook, Identity> Player { get; }
        /// <summary>
        /// EyeColor, Build, Voice, Marking and ClothColor are all byte-valued, so each holds 0 to
        /// 255.
        /// </summary>
        public Col<PlayerLook, byte> EyeColor { get; }
        public Col<PlayerLook, byte> Build { get; }
        public Col<PlayerLook, byte> Voice { get; }
        public Col<PlayerLook, byte> Marking { get; }
        public Col<PlayerLook, byte> ClothColor { get; }
        /// <summary>
        /// Patron, DestinySign and DestinyText are the string columns.
        /// </summary>
        public Col<PlayerLook, string> Patron { get; }
        public Col<PlayerLook, string> DestinySign { get; }
        public Col<PlayerLook, string> DestinyText { get; }

        public PlayerLookCols(string tableName)
        {
            Player = new Col<PlayerLook, Identity>(tableName, "player");
            // eye_color and cloth_color show the naming rule used throughout: each capital letter
            // after the first becomes an underscore followed by the lower-case letter.
            EyeColor = new Col<PlayerLook, byte>(tableName, "eye_color");
            Build = new Col<PlayerLook, byte>(tableName, "build");
            Voice = new Col<PlayerLook, byte>(tableName, "voice");
            Marking = new Col<PlayerLook, byte>(tableName, "marking");
            ClothColor = new Col<PlayerLook, byte>(tableName, "cloth_color");
            Patron = new Col<PlayerLook, string>(tableName, "patron");
            DestinySign = new Col<PlayerLook, string>(tableName, "destiny_sign");
            DestinyText = new Col<PlayerLook, string>(tableName, "destiny_text");
        }
    }

    public sealed class PlayerLookIxCols
    {
        public IxCol<PlayerLook, Identity> Player { get; }

        public PlayerLookIxCols(string tableName)
        {
            Player = new IxCol<PlayerLook, Identity>(tableName, "player");
        }
    }
}
