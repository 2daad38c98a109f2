using System;
using System.Runtime.Serialization;
using System.IO;
using SpacetimeDB;
using SpacetimeDB.Types;
using SpacetimeDB.BSATN;
#nullable enable

namespace SpacetimeDB.Types
{
public abstract partial class Reducer
{
    public sealed partial class MovePlayer : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<MovePlayer>
    {
        public bool Equals(MovePlayer? that)
        {
            if (((object?)that) == null)
            {
                return false;
            }
            return X.Equals(that.X) && Y.Equals(that.Y) && Z.Equals(that.Z) && Yaw.Equals(that.Yaw) && Speed.Equals(that.Speed);
        }

        public override bool Equals(object? that)
        {
            if (that == null)
            {
                return false;
            }
            var that_ = that as MovePlayer;
            if (((object?)that_) == null)
            {
                return false;
            }
            return Equals(that_);
        }

        public static bool operator ==(MovePlayer? this_, MovePlayer? that)
        {
            if (((object?)this_) == null || ((object?)that) == null)
            {
                return object.Equals(this_, that);
            }
            return this_.Equals(that);
        }

        public static bool operator !=(MovePlayer? this_, MovePlayer? that)
        {
            if (((object?)this_) == null || ((object?)that) == null)
            {
                return !object.Equals(this_, that);
            }
            return !this_.Equals(that);
        }

        public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<MovePlayer>
        {
            internal static readonly SpacetimeDB.BSATN.F32 XRW = new();
            internal static readonly SpacetimeDB.BSATN.F32 YRW = new();
            internal static readonly SpacetimeDB.BSATN.F32 ZRW = new();
            internal static readonly SpacetimeDB.BSATN.F32 YawRW = new();
            internal static readonly SpacetimeDB.BSATN.F32 SpeedRW = new();

            public MovePlayer Read(System.IO.BinaryReader reader)
            {
                MovePlayer result = new MovePlayer();
                result.ReadFields(reader);
                return result;
            }

            public void Write(BinaryWriter writer, MovePlayer value)
            {
                value.WriteFields(writer);
            }

            public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar)
            {
                return registrar.RegisterType<MovePlayer>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                    new SpacetimeDB.BSATN.AggregateElement(nameof(X), XRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Y), YRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Z), ZRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Yaw), YawRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Speed), SpeedRW.GetAlgebraicType(registrar))
                }));
            }

            SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<MovePlayer>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
        }
    }
    
    [SpacetimeDB.TypeAttribute]
    [DataContract]
    public sealed partial class NpcReply : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<NpcReply>
    {
        [DataMember(Name = "message_id")]
        public ulong MessageId;
        [DataMember(Name = "reply")]
        public string Reply;
        [DataMember(Name = "memory")]
        public string Memory;

        public NpcReply(
            ulong MessageId,
            string Reply,
            string Memory
        )
        {
            this.MessageId = MessageId;
            this.Reply = Reply;
            this.Memory = Memory;
        }

        public NpcReply()
        {
            this.Reply = "";
            this.Memory = "";
        }

        string IReducerArgs.ReducerName => "npc_reply";

        object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

        public override string ToString() => $"NpcReply {{ MessageId = {SpacetimeDB.BSATN.StringUtil.GenericToString(MessageId)}, Reply = {SpacetimeDB.BSATN.StringUtil.GenericToString(Reply)}, Memory = {SpacetimeDB.BSATN.StringUtil.GenericToString(Memory)} }}";

        public override int GetHashCode()
        {
            int hashCode = 0;
            hashCode ^= MessageId.GetHashCode();
            hashCode ^= (Reply == null ? 0 : Reply.GetHashCode());
            hashCode ^= (Memory == null ? 0 : Memory.GetHashCode());
            return hashCode;
        }

        public bool Equals(NpcReply? that)
        {
            if (((object?)that) == null)
            {
                return false;
            }
            return MessageId.Equals(that.MessageId) && ((Reply == null && that.Reply == null) || (Reply != null && that.Reply != null && Reply.Equals(that.Reply))) && ((Memory == null && that.Memory == null) || (Memory != null && that.Memory != null && Memory.Equals(that.Memory)));
        }

        public override bool Equals(object? that)
        {
            if (that == null)
            {
                return false;
            }
            var that_ = that as NpcReply;
            if (((object?)that_) == null)
            {
                return false;
            }
            return Equals(that_);
        }

        public static bool operator ==(NpcReply? this_, NpcReply? that)
        {
            if (((object?)this_) == null || ((object?)that) == null)
            {
                return object.Equals(this_, that);
            }
            return this_.Equals(that);
        }

        public static bool operator !=(NpcReply? this_, NpcReply? that)
        {
            if (((object?)this_) == null || ((object?)that) == null)
            {
                return !object.Equals(this_, that);
            }
            return !this_.Equals(that);
        }

        public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<NpcReply>
        {
            internal static readonly SpacetimeDB.BSATN.U64 MessageIdRW = new();
            internal static readonly SpacetimeDB.BSATN.String ReplyRW = new();
            internal static readonly SpacetimeDB.BSATN.String MemoryRW = new();

            public NpcReply Read(System.IO.BinaryReader reader)
            {
                NpcReply result = new NpcReply();
                result.ReadFields(reader);
                return result;
            }

            public void Write(BinaryWriter writer, NpcReply value)
            {
                value.WriteFields(writer);
            }

            public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar)
            {
                return registrar.RegisterType<NpcReply>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                    new SpacetimeDB.BSATN.AggregateElement(nameof(MessageId), MessageIdRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Reply), ReplyRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Memory), MemoryRW.GetAlgebraicType(registrar))
                }));
            }

            SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<NpcReply>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
        }
    }
    
    [SpacetimeDB.TypeAttribute]
    [DataContract]
    public sealed partial class OpenChestAtSmith : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<OpenChestAtSmith>
    {

        string IReducerArgs.ReducerName => "open_chest_at_smith";

        public void ReadFields(System.IO.BinaryReader reader)
        {}

        public void WriteFields(System.IO.BinaryWriter writer)
        {}

        object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

        public override string ToString() => $"OpenChestAtSmith {{  }}";

        public override int GetHashCode()
        {
            return 0;
        }

        public bool Equals(OpenChestAtSmith? that)
        {
            if (((object?)that) == null)
            {
                return false;
            }
            return true;
        }

        public override bool Equals(object? that)
        {
            if (that == null)
            {
                return false;
            }
            var that_ = that as OpenChestAtSmith;
            if (((object?)that_) == null)
            {
                return false;
            }
            return Equals(that_);
        }

        public static bool operator ==(OpenChestAtSmith? this_, OpenChestAtSmith? that)
        {
            if (((object?)this_) == null || ((object?)that) == null)
            {
                return object.Equals(this_, that);
            }
            return this_.Equals(that);
        }

        public static bool operator !=(OpenChestAtSmith? this_, OpenChestAtSmith? that)
        {
            if (((object?)this_) == null || ((object?)that) == null)
            {
                return !object.Equals(this_, that);
            }
            return !this_.Equals(that);
        }

        public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<OpenChestAtSmith>
        {

            public OpenChestAtSmith Read(System.IO.BinaryReader reader)
            {
                OpenChestAtSmith result = new OpenChestAtSmith();
                result.ReadFields(reader);
                return result;
            }

            public void Write(BinaryWriter writer, OpenChestAtSmith value)
            {
                value.WriteFields(writer);
            }

            public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar)
            {
                return registrar.RegisterType<OpenChestAtSmith>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                }));
            }

            SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<OpenChestAtSmith>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
        }
    }
    
    [SpacetimeDB.TypeAttribute]
    [DataContract]
    public sealed partial class PartyAccept : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<PartyAccept>
    {

        string IReducerArgs.ReducerName => "party_accept";

        public void ReadFields(System.IO.BinaryReader reader)
        {}

        public void WriteFields(System.IO.BinaryWriter writer)
        {}

        object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

        public override string ToString() => $"PartyAccept {{  }}";

        public override int GetHashCode()
        {
            return 0;
        }

        public bool Equals(PartyAccept? that)
        {
            if (((object?)that) == null)
            {
                return false;
            }
            return true;
        }

        public override bool Equals(object? that)
        {
            if (that == null)
            {
                return false;
            }
            var that_ = that as PartyAccept;
            if (((object?)that_) == null)
            {
                return false;
            }
            return Equals(that_);
        }

        public static bool operator ==(PartyAccept? this_, PartyAccept? that)
        {
            if (((object?)this_) == null || ((object?)that) == null)
            {
                return object.Equals(this_, that);
            }
            return this_.Equals(that);
        }

        public static bool operator !=(PartyAccept? this_, PartyAccept? that)
        {
            if (((object?)this_) == null || ((object?)that) == null)
            {
                return !object.Equals(this_, that);
            }
            return !this_.Equals(that);
        }

        public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<PartyAccept>
        {

            public PartyAccept Read(System.IO.BinaryReader reader)
            {
                PartyAccept result = new PartyAccept();
                result.ReadFields(reader);
                return result;
            }

            public void Write(BinaryWriter writer, PartyAccept value)
            {
                value.WriteFields(writer);
            }

            public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar)
            {
                return registrar.RegisterType<PartyAccept>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                }));
            }

            SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<PartyAccept>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
        }
    }
    
    [SpacetimeDB.TypeAttribute]
    [DataContract]
    public sealed partial class PartyInviteName : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<PartyInviteName>
    {
        [DataMember(Name = "name")]
        public string Name;

        public PartyInviteName(
            string Name
        )
        {
            this.Name = Name;
        }

        public PartyInviteName()
        {
            this.Name = "";
        }

        string IReducerArgs.ReducerName => "party_invite_name";

        object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

        public override string ToString() => $"PartyInviteName {{ Name = {SpacetimeDB.BSATN.StringUtil.GenericToString(Name)} }}";

        public override int GetHashCode()
        {
            int hashCode = 0;
            hashCode ^= (Name == null ? 0 : Name.GetHashCode());
            return hashCode;
        }

        public bool Equals(PartyInviteName? that)
        {
            if (((object?)that) == null)
            {
                return false;
            }
            return ((Name == null && that.Name == null) || (Name != null && that.Name != null && Name.Equals(that.Name)));
        }

        public override bool Equals(object? that)
        {
            if (that == null)
            {
                return false;
            }
            var that_ = that as PartyInviteName;
            if (((object?)that_) == null)
            {
                return false;
            }
            return Equals(that_);
        }

        public static bool operator ==(PartyInviteName? this_, PartyInviteName? that)
        {
            if (((object?)this_) == null || ((object?)that) == null)
            {
                return object.Equals(this_, that);
            }
            return this_.Equals(that);
        }

        public static bool operator !=(PartyInviteName? this_, PartyInviteName? that)
        {
            if (((object?)this_) == null || ((object?)that) == null)
            {
                return !object.Equals(this_, that);
            }
            return !this_.Equals(that);
        }

        public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<PartyInviteName>
        {
            internal static readonly SpacetimeDB.BSATN.String NameRW = new();

            public PartyInviteName Read(System.IO.BinaryReader reader)
            {
                PartyInviteName result = new PartyInviteName();
                result.ReadFields(reader);
                return result;
            }

            public void Write(BinaryWriter writer, PartyInviteName value)
            {
                value.WriteFields(writer);
            }

            public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar)
            {
                return registrar.RegisterType<PartyInviteName>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Name), NameRW.GetAlgebraicType(registrar))
                }));
            }

            SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<PartyInviteName>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
        }
    }
    
    [SpacetimeDB.TypeAttribute]
    [DataContract]
    public sealed partial class PartyKick : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<PartyKick>
    {
        [DataMember(Name = "name")]
        public string Name;

        public PartyKick(
            string Name
        )
        {
            this.Name = Name;
        }

        public PartyKick()
        {
            this.Name = "";
        }

        string IReducerArgs.ReducerName => "party_kick";

        object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

        public override string ToString() => $"PartyKick {{ Name = {SpacetimeDB.BSATN.StringUtil.GenericToString(Name)} }}";

        public override int GetHashCode()
        {
            int hashCode = 0;
            hashCode ^= (Name == null ? 0 : Name.GetHashCode());
            return hashCode;
        }

        public bool Equals(PartyKick? that)
        {
            if (((object?)that) == null)
            {
                return false;
            }
            return ((Name == null && that.Name == null) || (Name != null && that.Name != null && Name.Equals(that.Name)));
        }

        public override bool Equals(object? that)
        {
            if (that == null)
            {
                return false;
            }
            var that_ = that as PartyKick;
            if (((object?)that_) == null)
            {
                return false;
            }
            return Equals(that_);
        }

        public static bool operator ==(PartyKick? this_, PartyKick? that)
        {
            if (((object?)this_) == null || ((object?)that) == null)
            {
                return object.Equals(this_, that);
            }
            return this_.Equals(that);
        }

        public static bool operator !=(PartyKick? this_, PartyKick? that)
        {
            if (((object?)this_) == null || ((object?)that) == null)
            {
                return !object.Equals(this_, that);
            }
            return !this_.Equals(that);
        }

        public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<PartyKick>
        {
            internal static readonly SpacetimeDB.BSATN.String NameRW = new();

            public PartyKick Read(System.IO.BinaryReader reader)
            {
                PartyKick result = new PartyKick();
                result.ReadFields(reader);
                return result;
            }

            public void Write(BinaryWriter writer, PartyKick value)
            {
                value.WriteFields(writer);
            }

            public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar)
            {
                return registrar.RegisterType<PartyKick>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Name), NameRW.GetAlgebraicType(registrar))
                }));
            }

            SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<PartyKick>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
        }
    }
    
    [SpacetimeDB.TypeAttribute]
    [DataContract]
    public sealed partial class PartyLeave : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<PartyLeave>
    {

        string IReducerArgs.ReducerName => "party_leave";

        public void ReadFields(System.IO.BinaryReader reader)
        {}

        public void WriteFields(System.IO.BinaryWriter writer)
        {}

        object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

        public override string ToString() => $"PartyLeave {{  }}";

        public override int GetHashCode()
        {
            return 0;
        }

        public bool Equals(PartyLeave? that)
        {
            if (((object?)that) == null)
            {
                return false;
            }
            return true;
        }

        public override bool Equals(object? that)
        {
            if (that == null)
            {
                return false;
            }
            var that_ = that as PartyLeave;
            if (((object?)that_) == null)
            {
                return false;
            }
            return Equals(that_);
        }

        public static bool operator ==(PartyLeave? this_, PartyLeave? that)
        {
            if (((object?)this_) == null || ((object?)that) == null)
            {
                return object.Equals(this_, that);
            }
            return this_.Equals(that);
        }

        public static bool operator !=(PartyLeave? this_, PartyLeave? that)
        {
            if (((object?)this_) == null || ((object?)that) == null)
            {
                return !object.Equals(this_, that);
            }
            return !this_.Equals(that);
        }

        public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<PartyLeave>
        {

            public PartyLeave Read(System.IO.BinaryReader reader)
            {
                PartyLeave result = new PartyLeave();
                result.ReadFields(reader);
                return result;
            }

            public void Write(BinaryWriter writer, PartyLeave value)
            {
                value.WriteFields(writer);
            }

            public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar)
            {
                return registrar.RegisterType<PartyLeave>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                }));
            }

            SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<PartyLeave>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
        }
    }
    
    [SpacetimeDB.TypeAttribute]
    [DataContract]
    public sealed partial class PayRent : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<PayRent>
    {
        [DataMember(Name = "weeks")]
        public byte Weeks;

        public PayRent(
            byte Weeks
        )
        {
            this.Weeks = Weeks;
        }

        public PayRent()
        {
        }

        string IReducerArgs.ReducerName => "pay_rent";

        object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

        public override string ToString() => $"PayRent {{ Weeks = {SpacetimeDB.BSATN.StringUtil.GenericToString(Weeks)} }}";

        public override int GetHashCode()
        {
            int hashCode = 0;
            hashCode ^= Weeks.GetHashCode();
            return hashCode;
        }

        public bool Equals(PayRent? that)
        {
            if (((object?)that) == null)
            {
                return false;
            }
            return Weeks.Equals(that.Weeks);
        }

        public override bool Equals(object? that)
        {
            if (that == null)
            {
                return false;
            }
            var that_ = that as PayRent;
            if (((object?)that_) == null)
            {
                return false;
            }
            return Equals(that_);
        }

        public static bool operator ==(PayRent? this_, PayRent? that)
        {
            if (((object?)this_) == null || ((object?)that) == null)
            {
                return object.Equals(this_, that);
            }
            return this_.Equals(that);
        }

        public static bool operator !=(PayRent? this_, PayRent? that)
        {
            if (((object?)this_) == null || ((object?)that) == null)
            {
                return !object.Equals(this_, that);
            }
            return !this_.Equals(that);
        }

        public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<PayRent>
        {
            internal static readonly SpacetimeDB.BSATN.U8 WeeksRW = new();

            public PayRent Read(System.IO.BinaryReader reader)
            {
                PayRent result = new PayRent();
                result.ReadFields(reader);
                return result;
            }

            public void Write(BinaryWriter writer, PayRent value)
            {
                value.WriteFields(writer);
            }

            public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar)
            {
                return registrar.RegisterType<PayRent>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Weeks), WeeksRW.GetAlgebraicType(registrar))
                }));
            }

            SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<PayRent>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
        }
    }
    
    [SpacetimeDB.TypeAttribute]
    [DataContract]
    public sealed partial class PetOut : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<PetOut>
    {
        [DataMember(Name = "on")]
        public bool On;

        public PetOut(
            bool On
        )
        {
            this.On = On;
        }

        public PetOut()
        {
        }

        string IReducerArgs.ReducerName => "pet_out";

        object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

        public override string ToString() => $"PetOut {{ On = {SpacetimeDB.BSATN.StringUtil.GenericToString(On)} }}";

        public override int GetHashCode()
        {
            int hashCode = 0;
            hashCode ^= On.GetHashCode();
            return hashCode;
        }

        public bool Equals(PetOut? that)
        {
            if (((object?)that) == null)
            {
                return false;
            }
            return On.Equals(that.On);
        }

        public override bool Equals(object? that)
        {
            if (that == null)
            {
                return false;
            }
            var that_ = that as PetOut;
            if (((object?)that_) == null)
            {
                return false;
            }
            return Equals(that_);
        }

        public static bool operator ==(PetOut? this_, PetOut? that)
        {
            if (((object?)this_) == null || ((object?)that) == null)
            {
                return object.Equals(this_, that);
            }
            return this_.Equals(that);
        }

        public static bool operator !=(PetOut? this_, PetOut? that)
        {
            if (((object?)this_) == null || ((object?)that) == null)
            {
                return !object.Equals(this_, that);
            }
            return !this_.Equals(that);
        }

        public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<PetOut>
        {
            internal static readonly SpacetimeDB.BSATN.Bool OnRW = new();

            public PetOut Read(System.IO.BinaryReader reader)
            {
                PetOut result = new PetOut();
                result.ReadFields(reader);
                return result;
            }

            public void Write(BinaryWriter writer, PetOut value)
            {
                value.WriteFields(writer);
            }

            public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar)
            {
                return registrar.RegisterType<PetOut>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                    new SpacetimeDB.BSATN.AggregateElement(nameof(On), OnRW.GetAlgebraicType(registrar))
                }));
            }

            SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<PetOut>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
        }
    }
    
    [SpacetimeDB.TypeAttribute]
    [DataContract]
    public sealed partial class QuestAbandon : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<QuestAbandon>
    {
        [DataMember(Name = "key")]
        public string Key;

        public QuestAbandon(
            string Key
        )
        {
            this.Key = Key;
        }

        public QuestAbandon()
        {
            this.Key = "";
        }

        string IReducerArgs.ReducerName => "quest_abandon";

        object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

        public override string ToString() => $"QuestAbandon {{ Key = {SpacetimeDB.BSATN.StringUtil.GenericToString(Key)} }}";

        public override int GetHashCode()
        {
            int hashCode = 0;
            hashCode ^= (Key == null ? 0 : Key.GetHashCode());
            return hashCode;
        }

        public bool Equals(QuestAbandon? that)
        {
            if (((object?)that) == null)
            {
                return false;
            }
            return ((Key == null && that.Key == null) || (Key != null && that.Key != null && Key.Equals(that.Key)));
        }

        public override bool Equals(object? that)
        {
            if (that == null)
            {
                return false;
            }
            var that_ = that as QuestAbandon;
            if (((object?)that_) == null)
            {
                return false;
            }
            return Equals(that_);
        }

        public static bool operator ==(QuestAbandon? this_, QuestAbandon? that)
        {
            if (((object?)this_) == null || ((object?)that) == null)
            {
                return object.Equals(this_, that);
            }
            return this_.Equals(that);
        }
    }
}

}
