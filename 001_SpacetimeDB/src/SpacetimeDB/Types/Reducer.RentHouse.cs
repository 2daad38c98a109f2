/*
 * Defines the argument record for the rent_house reducer: a single unsigned plot number, with its
 * equality rules and binary codec. The nested BSATN reader needs the parameterless constructor to
 * create an instance, then fills Plot through ReadFields. Write goes back through WriteFields.
 * GetAlgebraicType registers a product type whose one element is the u32 codec's type.
 */
using System;
using System.Runtime.Serialization;
using System.IO;
using SpacetimeDB.BSATN;

namespace SpacetimeDB.Types
{
    public abstract partial class Reducer
    {
        [SpacetimeDB.TypeAttribute]
        [DataContract]
        public sealed partial class RentHouse : Reducer, IReducerArgs, IStructuralReadWrite, IEquatable<RentHouse>
        {
            /// <summary>
            /// The DataMember name is snake_case, while the product element registered in
            /// GetAlgebraicType uses the C# name Plot through nameof.
            /// </summary>
            [DataMember(Name = "plot")]
            public uint Plot;

            public RentHouse(uint Plot)
            {
                this.Plot = Plot;
            }

            public RentHouse()
            {
            }

            /// <summary>
            /// Explicit interface implementation, so this name is reachable only through an
            /// IReducerArgs reference, not as a public member of RentHouse.
            /// </summary>
            string IReducerArgs.ReducerName => "rent_house";

            object IStructuralReadWrite.GetSerializer() => new BSATN();

            public override string ToString() => "RentHouse { " + "Plot = " + SpacetimeDB.BSATN.StringUtil.GenericToString(Plot) + " }";
            /// <summary>
            /// uint.GetHashCode returns the value itself as an int, so Plot 7 hashes to 7 and equal
            /// plots always hash alike.
            /// </summary>
            public override int GetHashCode() => Plot.GetHashCode();

            public bool Equals(RentHouse that)
            {
                if (that is null)
                {
                    return false;
                }
                // A plain numeric comparison: there is no null case for a uint field.
                var Plot_equals = Plot.Equals(that.Plot);
                return Plot_equals;
            }

            public override bool Equals(object? that)
            {
                if (that is null)
                {
                    return false;
                }
                var that_ = that as RentHouse;
                if (that_ is null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(RentHouse this_, RentHouse that)
            {
                if (this_ is null || that is null)
                {
                    // When either operand is null, object.Equals decides: both null gives true,
                    // one null gives false.
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(RentHouse this_, RentHouse that)
            {
                if (this_ is null || that is null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public readonly partial struct BSATN : IReadWrite<RentHouse>
            {
                /// <summary>
                /// Static u32 codec shared by all BSATN values; its type feeds the single product
                /// element below.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U32 PlotRW = new();

                public RentHouse Read(BinaryReader reader)
                {
                    var value = new RentHouse();
                    value.ReadFields(reader);
                    return value;
                }

                public void Write(BinaryWriter writer, RentHouse value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// RegisterType takes a factory for the type definition and returns a reference.
                /// The product lists fields in declaration order, named after the C# members.
                /// </summary>
                public AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) => registrar.RegisterType<RentHouse>(_ => new AlgebraicType.Product(new AggregateElement[]
                {
                    new(nameof(Plot), PlotRW.GetAlgebraicType(registrar))
                }));

                /// <summary>
                /// The interface form forwards to the public method, so both paths register through
                /// the same call and return its result.
                /// </summary>
                AlgebraicType IReadWrite<RentHouse>.GetAlgebraicType(ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }
        }
    }
}
