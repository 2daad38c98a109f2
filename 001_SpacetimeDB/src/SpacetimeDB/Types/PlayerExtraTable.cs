/*
 * Builds typed column handles for PlayerExtra rows, one Col per column, all sharing the table name
 * given to the constructor. PlayerExtraIxCols offers only the player Identity column as an IxCol,
 * so that is the only column in this file with an index-column handle.
 */
using System.Runtime.CompilerServices;
using SpacetimeDB.ClientApi;
using SpacetimeDB;

namespace SpacetimeDB.Types
{
    public sealed class PlayerExtraCols
    {
        public Col<PlayerExtra, Identity> Player { get; }
        /// <summary>
        /// CdDefense through InsuredUntil are the ulong columns; counters such as Fish and Dailies
        /// use uint instead.
        /// </summary>
        public Col<PlayerExtra, ulong> CdDefense { get; }
        public Col<PlayerExtra, ulong> CdArt { get; }
        public Col<PlayerExtra, ulong> LastStand { get; }
        public Col<PlayerExtra, ulong> ActReady { get; }
        public Col<PlayerExtra, ulong> InsuredUntil { get; }
        public Col<PlayerExtra, uint> Fish { get; }
        public Col<PlayerExtra, uint> Dailies { get; }
        public Col<PlayerExtra, uint> Portals { get; }
        /// <summary>
        /// BestPortal is a byte, which caps its value at 255, while the Portals counter next to it
        /// is a uint.
        /// </summary>
        public Col<PlayerExtra, byte> BestPortal { get; }
        public Col<PlayerExtra, uint> Colossi { get; }
        public Col<PlayerExtra, uint> Cities { get; }
        public Col<PlayerExtra, uint> GestaPoints { get; }
        public Col<PlayerExtra, uint> TalentResets { get; }
        /// <summary>
        /// Migrated is the only bool column in this table.
        /// </summary>
        public Col<PlayerExtra, bool> Migrated { get; }

        /// <summary>
        /// Each literal must stay paired with the property it feeds. Swapping the "colossi" and
        /// "cities" strings, for example, would still compile, because both columns are uint.
        /// </summary>
        public PlayerExtraCols(string tableName)
        {
            Player = new Col<PlayerExtra, Identity>(tableName, "player");
            CdDefense = new Col<PlayerExtra, ulong>(tableName, "cd_defense");
            CdArt = new Col<PlayerExtra, ulong>(tableName, "cd_art");
            LastStand = new Col<PlayerExtra, ulong>(tableName, "last_stand");
            ActReady = new Col<PlayerExtra, ulong>(tableName, "act_ready");
            InsuredUntil = new Col<PlayerExtra, ulong>(tableName, "insured_until");
            Fish = new Col<PlayerExtra, uint>(tableName, "fish");
            Dailies = new Col<PlayerExtra, uint>(tableName, "dailies");
            Portals = new Col<PlayerExtra, uint>(tableName, "portals");
            BestPortal = new Col<PlayerExtra, byte>(tableName, "best_portal");
            Colossi = new Col<PlayerExtra, uint>(tableName, "colossi");
            Cities = new Col<PlayerExtra, uint>(tableName, "cities");
            GestaPoints = new Col<PlayerExtra, uint>(tableName, "gesta_points");
            TalentResets = new Col<PlayerExtra, uint>(tableName, "talent_resets");
            Migrated = new Col<PlayerExtra, bool>(tableName, "migrated");
        }
    }

    public sealed class PlayerExtraIxCols
    {
        public IxCol<PlayerExtra, Identity> Player { get; }

        public PlayerExtraIxCols(string tableName)
        {
            Player = new IxCol<PlayerExtra, Identity>(tableName, "player");
        }
    }
}
