/*
 * Bundles the six arguments of a register_account reducer call, five strings and one 64-bit
 * integer, with value equality, hashing, text output and a BSATN serializer. Equality and hashing
 * cover every field, so two instances match only when all six agree. The nested BSATN struct keeps
 * one static serializer per field, reads by filling a default instance through ReadFields, writes
 * through WriteFields, and registers a product type whose element names match the DataMember
 * names.
 */
#nullable enable

using System;
using System.IO;
using SpacetimeDB.ClientApi;
using System.Runtime.Serialization;

namespace SpacetimeDB.Types
{
    public abstract partial class Reducer
    {
        [Type]
        [DataContract]
        public sealed partial class RegisterAccount : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<RegisterAccount>
        {
            [DataMember(Name = "email")]
            public string Email;
            [DataMember(Name = "auth")]
            public string Auth;
            [DataMember(Name = "key_hex")]
            public string KeyHex;
            [DataMember(Name = "wrap_key_hex")]
            public string WrapKeyHex;
            [DataMember(Name = "ticket")]
            public string Ticket;
            /// <summary>
            /// Held as a signed 64-bit value and described by the I64 serializer; the default
            /// constructor leaves it at 0.
            /// </summary>
            [DataMember(Name = "expiry")]
            public long Expiry;

            /// <summary>
            /// Copies each argument as given with no checks; null strings are allowed, and the null
            /// tests in Equals and GetHashCode handle them.
            /// </summary>
            public RegisterAccount(string Email, string Auth, string KeyHex, string WrapKeyHex, string Ticket, long Expiry)
            {
                this.Email = Email;
                this.Auth = Auth;
                this.KeyHex = KeyHex;
                this.WrapKeyHex = WrapKeyHex;
                this.Ticket = Ticket;
                this.Expiry = Expiry;
            }

            /// <summary>
            /// Sets every string to empty so that none is null; Expiry keeps its default of 0
            /// because a long cannot be null.
            /// </summary>
            public RegisterAccount()
            {
                this.Email = "";
                this.Auth = "";
                this.KeyHex = "";
                this.WrapKeyHex = "";
                this.Ticket = "";
            }

            string IReducerArgs.ReducerName => "register_account";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            /// <summary>
            /// Renders all six fields in declaration order, passing each one through
            /// GenericToString inside escaped braces.
            /// </summary>
            public override string ToString() => $"RegisterAccount {{ Email = {SpacetimeDB.BSATN.StringUtil.GenericToString(Email)}, Auth = {SpacetimeDB.BSATN.StringUtil.GenericToString(Auth)}, KeyHex = {SpacetimeDB.BSATN.StringUtil.GenericToString(KeyHex)}, WrapKeyHex = {SpacetimeDB.BSATN.StringUtil.GenericToString(WrapKeyHex)}, Ticket = {SpacetimeDB.BSATN.StringUtil.GenericToString(Ticket)}, Expiry = {SpacetimeDB.BSATN.StringUtil.GenericToString(Expiry)} }}";
            public override int GetHashCode()
            {
                // Combines the field hashes with XOR, starting from 0. Two fields that hold the
                // same string cancel each other out: if Email and Auth are both "a", their hashes
                // XOR to 0 and the result depends only on the other four fields.
                int hashCode = 0;
                hashCode ^= (Email == null ? 0 : Email.GetHashCode());
                hashCode ^= (Auth == null ? 0 : Auth.GetHashCode());
                hashCode ^= (KeyHex == null ? 0 : KeyHex.GetHashCode());
                hashCode ^= (WrapKeyHex == null ? 0 : WrapKeyHex.GetHashCode());
                hashCode ^= (Ticket == null ? 0 : Ticket.GetHashCode());
                hashCode ^= Expiry.GetHashCode();
                return hashCode;
            }

            public bool Equals(RegisterAccount that)
            {
                if (that == null)
                    return false;
                // Every comparison runs whatever the earlier results were, and the return line
                // joins them. A null field matches only a null field, and non-null strings compare
                // ordinally and case-sensitively.
                var EmailEquals = Email == null ? that.Email == null : Email.Equals(that.Email);
                var AuthEquals = Auth == null ? that.Auth == null : Auth.Equals(that.Auth);
                var KeyHexEquals = KeyHex == null ? that.KeyHex == null : KeyHex.Equals(that.KeyHex);
                var WrapKeyHexEquals = WrapKeyHex == null ? that.WrapKeyHex == null : WrapKeyHex.Equals(that.WrapKeyHex);
                var TicketEquals = Ticket == null ? that.Ticket == null : Ticket.Equals(that.Ticket);
                var ExpiryEquals = Expiry.Equals(that.Expiry);
                return EmailEquals && AuthEquals && KeyHexEquals && WrapKeyHexEquals && TicketEquals && ExpiryEquals;
            }

            public override bool Equals(object that)
            {
                if (that == null)
                    return false;
                var that_ = that as RegisterAccount;
                if (that_ == null)
                    return false;
                return this.Equals(that_);
            }

            public static bool operator ==(RegisterAccount this_, RegisterAccount that)
            {
                // The object casts keep the null test from calling this operator again; when
                // either side is null, the result is true only if both are null.
                if ((object)this_ == null || (object)that == null)
                    return object.Equals(this_, that);
                return this_.Equals(that);
            }

            public static bool operator !=(RegisterAccount this_, RegisterAccount that)
            {
                if ((object)this_ == null || (object)that == null)
                    return !object.Equals(this_, that);
                return !this_.Equals(that);
            }

            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<RegisterAccount>
            {
                /// <summary>
                /// One static serializer per field, created once for the type and shared by every
                /// BSATN value, so the struct itself holds no state.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.String EmailRW = new();
                internal static readonly SpacetimeDB.BSATN.String AuthRW = new();
                internal static readonly SpacetimeDB.BSATN.String KeyHexRW = new();
                internal static readonly SpacetimeDB.BSATN.String WrapKeyHexRW = new();
                internal static readonly SpacetimeDB.BSATN.String TicketRW = new();
                internal static readonly SpacetimeDB.BSATN.I64 ExpiryRW = new();

                public RegisterAccount Read(System.IO.BinaryReader reader)
                {
                    // Starts from the default instance, whose strings are empty and whose Expiry
                    // is 0, and lets ReadFields fill it from the reader.
                    var result = new RegisterAccount();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(System.IO.BinaryWriter writer, RegisterAccount value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Lists the six elements in declaration order, using the same snake_case names as
                /// the DataMember attributes, each typed by its field's serializer.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<RegisterAccount>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                    new SpacetimeDB.BSATN.AggregateElement("email", EmailRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement("auth", AuthRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement("key_hex", KeyHexRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement("wrap_key_hex", WrapKeyHexRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement("ticket", TicketRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement("expiry", ExpiryRW.GetAlgebraicType(registrar))
                }));
                /// <summary>
                /// Explicit interface form that returns the registered Ref as the AlgebraicType the
                /// interface expects.
                /// </summary>
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<RegisterAccount>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }
        }
    }
}
