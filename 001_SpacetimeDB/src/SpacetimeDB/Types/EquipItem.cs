/*
 * Supplies the binary read and write and the type description for the EquipItem reducer arguments,
 * whose InvId field is an unsigned 64-bit value. Read builds an empty instance and lets ReadFields
 * fill it. Write hands the value's own WriteFields the stream. GetAlgebraicType registers a
 * one-element product type with the registrar.
 */
using System;
using System.IO;
using SpacetimeDB;
using SpacetimeDB.BSATN;
using SpacetimeDB.ClientApi;

namespace SpacetimeDB.Types
{
    public abstract partial class Reducer
    {
        public sealed partial class EquipItem : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<Reducer.EquipItem>
        {
            public readonly struct BSATN : IReadWrite<Reducer.EquipItem>
            {
                /// <summary>
                /// Codec for the 64-bit field, held in a static field so a default BSATN value
                /// works without any setup.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U64 InvIdRW = new();

                public Reducer.EquipItem Read(BinaryReader reader)
                {
                    var ret = new Reducer.EquipItem();
                    ret.ReadFields(reader);
                    return ret;
                }

                public void Write(BinaryWriter writer, Reducer.EquipItem value)
                {
                    value.WriteFields(writer);
                }

                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) =>
                    registrar.RegisterType<Reducer.EquipItem>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new SpacetimeDB.BSATN.AggregateElement(nameof(InvId), InvIdRW.GetAlgebraicType(registrar))
                    }));

                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<Reducer.EquipItem>.GetAlgebraicType(ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
        }
    }
}
