/*
 * Carries the forge_item reducer arguments: a string NpcId and two single-byte values, Recipe and
 * Quality. Equality needs all three fields to match, with NpcId compared null-safely, and the hash
 * XORs the three field hashes together. Equals(object) and the == and != operators sort out null
 * and foreign-type cases before deferring to the typed Equals. Serialization runs through the
 * nested BSATN struct. Its Read and Write delegate to the instance's ReadFields and WriteFields,
 * and its GetAlgebraicType registers a three-element product.
 */
using System;
using System.Runtime.Serialization;
using System.IO;
using SpacetimeDB;
using SpacetimeDB.BSATN;
using SpacetimeDB.ClientApi;

namespace SpacetimeDB.Types
{
    public abstract partial class Reducer
    {
        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class ForgeItem : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<Reducer.ForgeItem>
        {
            [DataMember(Name = "npc_id")]
            public string NpcId;
            [DataMember(Name = "recipe")]
            public byte Recipe;
            [DataMember(Name = "quality")]
            public byte Quality;

            public ForgeItem(string NpcId, byte Recipe, byte Quality)
            {
                this.NpcId = NpcId;
                this.Recipe = Recipe;
                this.Quality = Quality;
            }
            /// <summary>
            /// BSATN.Read uses this parameterless form; NpcId starts as an empty string, and Recipe
            /// and Quality start at 0.
            /// </summary>
            public ForgeItem()
            {
                this.NpcId = "";
            }
            string IReducerArgs.ReducerName => "forge_item";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => default(Reducer.ForgeItem.BSATN);

            public override string ToString() =>
                $"ForgeItem {{ NpcId = {SpacetimeDB.BSATN.StringUtil.GenericToString(NpcId)}, Recipe = {SpacetimeDB.BSATN.StringUtil.GenericToString(Recipe)}, Quality = {SpacetimeDB.BSATN.StringUtil.GenericToString(Quality)} }}";

            public override int GetHashCode()
            {
                int npcIdHash = NpcId == null ? 0 : NpcId.GetHashCode();
                int recipeHash = Recipe.GetHashCode();
                int qualityHash = Quality.GetHashCode();
                // A byte hashes to its own value, so Recipe 3 and Quality 5 give 3 ^ 5 = 6 before
                // NpcId's hash is mixed in; equal Recipe and Quality values cancel to 0.
                return npcIdHash ^ recipeHash ^ qualityHash;
            }

            public bool Equals(Reducer.ForgeItem that)
            {
                if ((object)that == null)
                {
                    return false;
                }
                // A null NpcId matches only another null NpcId.
                bool npcIdEqual = NpcId == null ? that.NpcId == null : NpcId.Equals(that.NpcId);
                bool recipeEqual = Recipe.Equals(that.Recipe);
                bool qualityEqual = Quality.Equals(that.Quality);
                return npcIdEqual & recipeEqual & qualityEqual;
            }

            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }
                var other = that as Reducer.ForgeItem;
                if ((object)other == null)
                {
                    return false;
                }
                return Equals(other);
            }

            /// <summary>
            /// If both operands are null, object.Equals returns true; if only one is null, it
            /// returns false.
            /// </summary>
            public static bool operator ==(Reducer.ForgeItem this_, Reducer.ForgeItem that)
            {
                if ((object)this_ == null || (object)that == null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(Reducer.ForgeItem this_, Reducer.ForgeItem that)
            {
                if ((object)this_ == null || (object)that == null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public readonly struct BSATN : IReadWrite<Reducer.ForgeItem>
            {
                /// <summary>
                /// One codec per field, in the same order as the product elements below.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.String NpcIdRW = new();
                internal static readonly SpacetimeDB.BSATN.U8 RecipeRW = new();
                internal static readonly SpacetimeDB.BSATN.U8 QualityRW = new();

                /// <summary>
                /// The instance comes from the parameterless constructor, then ReadFields
                /// overwrites its fields from the reader.
                /// </summary>
                public Reducer.ForgeItem Read(BinaryReader reader)
                {
                    var ret = new Reducer.ForgeItem();
                    ret.ReadFields(reader);
                    return ret;
                }

                public void Write(BinaryWriter writer, Reducer.ForgeItem value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Element names come from nameof, so they are NpcId, Recipe and Quality, not the
                /// DataMember names npc_id, recipe and quality.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) =>
                    registrar.RegisterType<Reducer.ForgeItem>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new SpacetimeDB.BSATN.AggregateElement(nameof(NpcId), NpcIdRW.GetAlgebraicType(registrar)),
                        new SpacetimeDB.BSATN.AggregateElement(nameof(Recipe), RecipeRW.GetAlgebraicType(registrar)),
                        new SpacetimeDB.BSATN.AggregateElement(nameof(Quality), QualityRW.GetAlgebraicType(registrar))
                    }));

                /// <summary>
                /// Delegates to the public overload, so both entry points return the same
                /// registration.
                /// </summary>
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<Reducer.ForgeItem>.GetAlgebraicType(ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
        }
    }
}
