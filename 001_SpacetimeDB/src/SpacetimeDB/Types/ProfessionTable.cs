/*
 * Creates typed column handles for Profession rows and an IxCol for the ulong id column, all from
 * one table name.
 */
using System.Runtime.CompilerServices;
using SpacetimeDB.ClientApi;
using SpacetimeDB;

namespace SpacetimeDB.Types
{
    public sealed class ProfessionCols
    {
        public Col<Profession, ulong> Id { get; }
        public Col<Profession, Identity> Player { get; }
        /// <summary>
        /// Prof is a byte while Skill is a uint, so Skill has a far larger range.
        /// </summary>
        public Col<Profession, byte> Prof { get; }
        public Col<Profession, uint> Skill { get; }
        /// <summary>
        /// Primary is the only bool column.
        /// </summary>
        public Col<Profession, bool> Primary { get; }
        /// <summary>
        /// Spec1 to Spec3 are three byte columns whose literals put an underscore before the digit:
        /// spec_1, spec_2 and spec_3.
        /// </summary>
        public Col<Profession, byte> Spec1 { get; }
        public Col<Profession, byte> Spec2 { get; }
        public Col<Profession, byte> Spec3 { get; }

        public ProfessionCols(string tableName)
        {
            Id = new Col<Profession, ulong>(tableName, "id");
            Player = new Col<Profession, Identity>(tableName, "player");
            Prof = new Col<Profession, byte>(tableName, "prof");
            Skill = new Col<Profession, uint>(tableName, "skill");
            Primary = new Col<Profession, bool>(tableName, "primary");
            Spec1 = new Col<Profession, byte>(tableName, "spec_1");
            Spec2 = new Col<Profession, byte>(tableName, "spec_2");
            Spec3 = new Col<Profession, byte>(tableName, "spec_3");
        }
    }

    public sealed class ProfessionIxCols
    {
        public IxCol<Profession, ulong> Id { get; }

        public ProfessionIxCols(string tableName)
        {
            Id = new IxCol<Profession, ulong>(tableName, "id");
        }
    }
}
