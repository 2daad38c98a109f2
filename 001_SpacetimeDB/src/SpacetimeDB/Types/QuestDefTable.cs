/*
 * Provides typed column handles for QuestDef rows, 19 columns in all, and an IxCol for the string
 * key column. Unlike the player tables, this table's index column is a string rather than an
 * Identity or a numeric id, so QuestDefIxCols uses IxCol<QuestDef, string>. Every handle is
 * created in the constructor from the table name argument and a literal column name.
 */
using System.Runtime.CompilerServices;
using SpacetimeDB.ClientApi;
using SpacetimeDB;

namespace SpacetimeDB.Types
{
    public sealed class QuestDefCols
    {
        public Col<QuestDef, string> Key { get; }
        public Col<QuestDef, uint> Num { get; }
        /// <summary>
        /// Tier, Season and Kind are the byte columns.
        /// </summary>
        public Col<QuestDef, byte> Tier { get; }
        public Col<QuestDef, byte> Season { get; }
        public Col<QuestDef, string> Arc { get; }
        public Col<QuestDef, string> Giver { get; }
        public Col<QuestDef, string> Title { get; }
        public Col<QuestDef, string> Text { get; }
        public Col<QuestDef, byte> Kind { get; }
        /// <summary>
        /// Target is a string and Count is a uint.
        /// </summary>
        public Col<QuestDef, string> Target { get; }
        public Col<QuestDef, uint> Count { get; }
        /// <summary>
        /// X and Z are single-precision floats.
        /// </summary>
        public Col<QuestDef, float> X { get; }
        public Col<QuestDef, float> Z { get; }
        /// <summary>
        /// MinLevel and Level are both uint, mapped to min_level and level.
        /// </summary>
        public Col<QuestDef, uint> MinLevel { get; }
        public Col<QuestDef, uint> Level { get; }
        /// <summary>
        /// Prev is a string column, the same value type as Key.
        /// </summary>
        public Col<QuestDef, string> Prev { get; }
        public Col<QuestDef, bool> Repeatable { get; }
        /// <summary>
        /// RewardItem is a string and RewardQty a uint, stored as two separate columns.
        /// </summary>
        public Col<QuestDef, string> RewardItem { get; }
        public Col<QuestDef, uint> RewardQty { get; }

        public QuestDefCols(string tableName)
        {
            Key = new Col<QuestDef, string>(tableName, "key");
            Num = new Col<QuestDef, uint>(tableName, "num");
            Tier = new Col<QuestDef, byte>(tableName, "tier");
            Season = new Col<QuestDef, byte>(tableName, "season");
            Arc = new Col<QuestDef, string>(tableName, "arc");
            Giver = new Col<QuestDef, string>(tableName, "giver");
            Title = new Col<QuestDef, string>(tableName, "title");
            Text = new Col<QuestDef, string>(tableName, "text");
            Kind = new Col<QuestDef, byte>(tableName, "kind");
            Target = new Col<QuestDef, string>(tableName, "target");
            Count = new Col<QuestDef, uint>(tableName, "count");
            X = new Col<QuestDef, float>(tableName, "x");
            Z = new Col<QuestDef, float>(tableName, "z");
            MinLevel = new Col<QuestDef, uint>(tableName, "min_level");
            Level = new Col<QuestDef, uint>(tableName, "level");
            Prev = new Col<QuestDef, string>(tableName, "prev");
            Repeatable = new Col<QuestDef, bool>(tableName, "repeatable");
            RewardItem = new Col<QuestDef, string>(tableName, "reward_item");
            RewardQty = new Col<QuestDef, uint>(tableName, "reward_qty");
        }
    }

    public sealed class QuestDefIxCols
    {
        public IxCol<QuestDef, string> Key { get; }

        public QuestDefIxCols(string tableName)
        {
            Key = new IxCol<QuestDef, string>(tableName, "key");
        }
    }
}
