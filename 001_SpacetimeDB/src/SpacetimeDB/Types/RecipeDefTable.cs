/*
 * Defines typed column handles for RecipeDef rows and an IxCol for the string key column, each
 * built from the constructor's table name.
 */
using System.Runtime.CompilerServices;
using SpacetimeDB.ClientApi;
using SpacetimeDB;

namespace SpacetimeDB.Types
{
    public sealed class RecipeDefCols
    {
        public Col<RecipeDef, string> Key { get; }
        /// <summary>
        /// Craft is a byte, the same value type as PlayerCraftCols.Craft.
        /// </summary>
        public Col<RecipeDef, byte> Craft { get; }
        public Col<RecipeDef, string> Item { get; }
        public Col<RecipeDef, uint> Qty { get; }
        /// <summary>
        /// A and B are string columns, each followed by a uint column, Qa and Qb. Nothing in this
        /// code ties the pairs together beyond declaration order.
        /// </summary>
        public Col<RecipeDef, string> A { get; }
        public Col<RecipeDef, uint> Qa { get; }
        public Col<RecipeDef, string> B { get; }
        public Col<RecipeDef, uint> Qb { get; }
        /// <summary>
        /// MinSkill is a uint, mapped to min_skill.
        /// </summary>
        public Col<RecipeDef, uint> MinSkill { get; }

        public RecipeDefCols(string tableName)
        {
            Key = new Col<RecipeDef, string>(tableName, "key");
            Craft = new Col<RecipeDef, byte>(tableName, "craft");
            Item = new Col<RecipeDef, string>(tableName, "item");
            Qty = new Col<RecipeDef, uint>(tableName, "qty");
            A = new Col<RecipeDef, string>(tableName, "a");
            Qa = new Col<RecipeDef, uint>(tableName, "qa");
            B = new Col<RecipeDef, string>(tableName, "b");
            Qb = new Col<RecipeDef, uint>(tableName, "qb");
            MinSkill = new Col<RecipeDef, uint>(tableName, "min_skill");
        }
    }

    public sealed class RecipeDefIxCols
    {
        public IxCol<RecipeDef, string> Key { get; }

        public RecipeDefIxCols(string tableName)
        {
            Key = new IxCol<RecipeDef, string>(tableName, "key");
        }
    }
}
