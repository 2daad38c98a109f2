/*
 * Defines typed column handles for PlayerGrowth, the widest table in this set at 24 columns.
 * PlayerGrowthCols builds every handle in its constructor from the shared table name.
 * PlayerGrowthIxCols exposes only the player Identity column as an IxCol. The value types mix int,
 * ulong, uint, string, bool, byte and float, so each property's generic argument must match its
 * column.
 */
using System.Runtime.CompilerServices;
using SpacetimeDB.ClientApi;
using SpacetimeDB;

namespace SpacetimeDB.Types
{
    public sealed class PlayerGrowthCols
    {
        public Col<PlayerGrowth, Identity> Player { get; }
        /// <summary>
        /// Vigor, VigorMax and Fury are signed ints, so negative values can be stored.
        /// </summary>
        public Col<PlayerGrowth, int> Vigor { get; }
        public Col<PlayerGrowth, int> VigorMax { get; }
        public Col<PlayerGrowth, int> Fury { get; }
        /// <summary>
        /// Cd0 to Cd5 are six ulong columns whose names differ only in the final digit. Their
        /// literals run from cd_0 to cd_5, with an underscore before the digit that the property
        /// names leave out.
        /// </summary>
        public Col<PlayerGrowth, ulong> Cd0 { get; }
        public Col<PlayerGrowth, ulong> Cd1 { get; }
        public Col<PlayerGrowth, ulong> Cd2 { get; }
        public Col<PlayerGrowth, ulong> Cd3 { get; }
        public Col<PlayerGrowth, ulong> Cd4 { get; }
        public Col<PlayerGrowth, ulong> Cd5 { get; }
        public Col<PlayerGrowth, uint> Resets { get; }
        /// <summary>
        /// DonoName and DonoText are strings; DonoPending and DonoFinal are bools.
        /// </summary>
        public Col<PlayerGrowth, string> DonoName { get; }
        public Col<PlayerGrowth, string> DonoText { get; }
        public Col<PlayerGrowth, bool> DonoPending { get; }
        public Col<PlayerGrowth, bool> DonoFinal { get; }
        /// <summary>
        /// PlayerFlairCols also has a bool Legend, but the two are separate Col objects tied to
        /// different row types.
        /// </summary>
        public Col<PlayerGrowth, bool> Legend { get; }
        public Col<PlayerGrowth, byte> LegendGift { get; }
        public Col<PlayerGrowth, uint> Honor { get; }
        public Col<PlayerGrowth, ulong> GearSig { get; }
        /// <summary>
        /// HomeX and HomeZ are single-precision floats, and HomeName is the string column beside
        /// them.
        /// </summary>
        public Col<PlayerGrowth, float> HomeX { get; }
        public Col<PlayerGrowth, float> HomeZ { get; }
        public Col<PlayerGrowth, string> HomeName { get; }
        /// <summary>
        /// Bounty is a ulong while Deaths is a uint, which gives Bounty the full 64-bit range.
        /// </summary>
        public Col<PlayerGrowth, ulong> Bounty { get; }
        public Col<PlayerGrowth, uint> Deaths { get; }

        public PlayerGrowthCols(string tableName)
        {
            Player = new Col<PlayerGrowth, Identity>(tableName, "player");
            Vigor = new Col<PlayerGrowth, int>(tableName, "vigor");
            VigorMax = new Col<PlayerGrowth, int>(tableName, "vigor_max");
            Fury = new Col<PlayerGrowth, int>(tableName, "fury");
            Cd0 = new Col<PlayerGrowth, ulong>(tableName, "cd_0");
            Cd1 = new Col<PlayerGrowth, ulong>(tableName, "cd_1");
            Cd2 = new Col<PlayerGrowth, ulong>(tableName, "cd_2");
            Cd3 = new Col<PlayerGrowth, ulong>(tableName, "cd_3");
            Cd4 = new Col<PlayerGrowth, ulong>(tableName, "cd_4");
            // Cd5 maps to cd_5. A misspelling such as cd5 in any of these literals would still
            // compile.
            Cd5 = new Col<PlayerGrowth, ulong>(tableName, "cd_5");
            Resets = new Col<PlayerGrowth, uint>(tableName, "resets");
            DonoName = new Col<PlayerGrowth, string>(tableName, "dono_name");
            DonoText = new Col<PlayerGrowth, string>(tableName, "dono_text");
            DonoPending = new Col<PlayerGrowth, bool>(tableName, "dono_pending");
            DonoFinal = new Col<PlayerGrowth, bool>(tableName, "dono_final");
            Legend = new Col<PlayerGrowth, bool>(tableName, "legend");
            LegendGift = new Col<PlayerGrowth, byte>(tableName, "legend_gift");
            Honor = new Col<PlayerGrowth, uint>(tableName, "honor");
            GearSig = new Col<PlayerGrowth, ulong>(tableName, "gear_sig");
            HomeX = new Col<PlayerGrowth, float>(tableName, "home_x");
            HomeZ = new Col<PlayerGrowth, float>(tableName, "home_z");
            HomeName = new Col<PlayerGrowth, string>(tableName, "home_name");
            Bounty = new Col<PlayerGrowth, ulong>(tableName, "bounty");
            Deaths = new Col<PlayerGrowth, uint>(tableName, "deaths");
        }
    }

    public sealed class PlayerGrowthIxCols
    {
        public IxCol<PlayerGrowth, Identity> Player { get; }

        public PlayerGrowthIxCols(string tableName)
        {
            Player = new IxCol<PlayerGrowth, Identity>(tableName, "player");
        }
    }
}
