/*
 * Pairs of sealed classes, one pair per row type, hold typed column objects built from a
 * caller-supplied table name and a fixed snake_case column name. Each *Cols class has one get-only
 * property per column of its row type. The matching *IxCols class has exactly one IxCol property,
 * always for the first column listed in *Cols and with the same value type. Properties are set
 * once in the constructor, so an instance stays tied to its table name, and both classes of a pair
 * must get the same name for their columns to name the same table.
 */
namespace SpacetimeDB.Types
{
    /// <summary>
    /// ServerClock has two columns, a uint Id and a ulong Tick, and only Id reappears in
    /// ServerClockIxCols.
    /// </summary>
    public sealed class ServerClockCols
    {
        public Col<ServerClock, uint> Id { get; }
        public Col<ServerClock, ulong> Tick { get; }
        /// <summary>
        /// The table name is passed unchanged to every column and only the second argument differs,
        /// so renaming a property leaves its column untouched, while editing a string literal
        /// changes it.
        /// </summary>
        public ServerClockCols(string tableName)
        {
            Id = new Col<ServerClock, uint>(tableName, "id");
            Tick = new Col<ServerClock, ulong>(tableName, "tick");
        }
    }

    /// <summary>
    /// Wraps Id as an IxCol rather than a Col; the "id" literal and uint type repeat those in
    /// ServerClockCols and must be edited together with them.
    /// </summary>
    public sealed class ServerClockIxCols
    {
        public IxCol<ServerClock, uint> Id { get; }
        public ServerClockIxCols(string tableName)
        {
            Id = new IxCol<ServerClock, uint>(tableName, "id");
        }
    }

    /// <summary>
    /// Covers eight columns: the float coordinates are X and Z with no Y column, and Form and
    /// Element are single bytes, so they hold 0 through 255.
    /// </summary>
    public sealed class SpellCastCols
    {
        public Col<SpellCast, ulong> Id { get; }
        public Col<SpellCast, Identity> Caster { get; }
        public Col<SpellCast, byte> Form { get; }
        public Col<SpellCast, byte> Element { get; }
        public Col<SpellCast, float> X { get; }
        public Col<SpellCast, float> Z { get; }
        public Col<SpellCast, ulong> TargetEnemy { get; }
        public Col<SpellCast, ulong> Tick { get; }
        public SpellCastCols(string tableName)
        {
            Id = new Col<SpellCast, ulong>(tableName, "id");
            Caster = new Col<SpellCast, Identity>(tableName, "caster");
            Form = new Col<SpellCast, byte>(tableName, "form");
            Element = new Col<SpellCast, byte>(tableName, "element");
            X = new Col<SpellCast, float>(tableName, "x");
            Z = new Col<SpellCast, float>(tableName, "z");
            // The property name TargetEnemy maps to the literal "target_enemy": each capital after
            // the first becomes an underscore plus lower case, the same rule seen in owner_name,
            // item_key and next_slam below.
            TargetEnemy = new Col<SpellCast, ulong>(tableName, "target_enemy");
            Tick = new Col<SpellCast, ulong>(tableName, "tick");
        }
    }

    /// <summary>
    /// Only the ulong Id of SpellCast gets an IxCol here; every other SpellCast column exists only
    /// as a Col in SpellCastCols.
    /// </summary>
    public sealed class SpellCastIxCols
    {
        public IxCol<SpellCast, ulong> Id { get; }
        public SpellCastIxCols(string tableName)
        {
            Id = new IxCol<SpellCast, ulong>(tableName, "id");
        }
    }

    /// <summary>
    /// The first column is a string Key rather than a numeric Id. Val is a signed int and can hold
    /// negative values, while the byte columns Cls, Tier, Pick and Fx stay within 0 to 255.
    /// </summary>
    public sealed class TalentDefCols
    {
        public Col<TalentDef, string> Key { get; }
        public Col<TalentDef, byte> Cls { get; }
        public Col<TalentDef, byte> Tier { get; }
        public Col<TalentDef, byte> Pick { get; }
        public Col<TalentDef, string> Name { get; }
        public Col<TalentDef, string> Text { get; }
        public Col<TalentDef, byte> Fx { get; }
        public Col<TalentDef, int> Val { get; }
        /// <summary>
        /// Given a table name t, Name is built from t and "name" and Text from t and "text"; the
        /// short literals "cls" and "fx" are used exactly as written.
        /// </summary>
        public TalentDefCols(string tableName)
        {
            Key = new Col<TalentDef, string>(tableName, "key");
            Cls = new Col<TalentDef, byte>(tableName, "cls");
            Tier = new Col<TalentDef, byte>(tableName, "tier");
            Pick = new Col<TalentDef, byte>(tableName, "pick");
            Name = new Col<TalentDef, string>(tableName, "name");
            Text = new Col<TalentDef, string>(tableName, "text");
            Fx = new Col<TalentDef, byte>(tableName, "fx");
            Val = new Col<TalentDef, int>(tableName, "val");
        }
    }

    /// <summary>
    /// The indexed column is the string Key, matching the first column of TalentDefCols rather than
    /// a numeric identifier.
    /// </summary>
    public sealed class TalentDefIxCols
    {
        public IxCol<TalentDef, string> Key { get; }
        public TalentDefIxCols(string tableName)
        {
            Key = new IxCol<TalentDef, string>(tableName, "key");
        }
    }

    /// <summary>
    /// Eleven columns, as many as WorldTime. Killer and HasKiller are separate columns, an Identity
    /// and a bool, and Copper and Expires are both unsigned 64-bit values.
    /// </summary>
    public sealed class TombCols
    {
        public Col<Tomb, ulong> Id { get; }
        public Col<Tomb, Identity> Owner { get; }
        public Col<Tomb, string> OwnerName { get; }
        public Col<Tomb, float> X { get; }
        public Col<Tomb, float> Z { get; }
        public Col<Tomb, ulong> Copper { get; }
        public Col<Tomb, ulong> Expires { get; }
        public Col<Tomb, string> Words { get; }
        public Col<Tomb, Identity> Killer { get; }
        public Col<Tomb, bool> HasKiller { get; }
        public Col<Tomb, bool> Contested { get; }
        /// <summary>
        /// Assigns all eleven properties in declaration order. A column added to the class needs
        /// both a property and an assignment here, or that property keeps its default value.
        /// </summary>
        public TombCols(string tableName)
        {
            Id = new Col<Tomb, ulong>(tableName, "id");
            Owner = new Col<Tomb, Identity>(tableName, "owner");
            OwnerName = new Col<Tomb, string>(tableName, "owner_name");
            X = new Col<Tomb, float>(tableName, "x");
            Z = new Col<Tomb, float>(tableName, "z");
            Copper = new Col<Tomb, ulong>(tableName, "copper");
            Expires = new Col<Tomb, ulong>(tableName, "expires");
            Words = new Col<Tomb, string>(tableName, "words");
            Killer = new Col<Tomb, Identity>(tableName, "killer");
            HasKiller = new Col<Tomb, bool>(tableName, "has_killer");
            Contested = new Col<Tomb, bool>(tableName, "contested");
        }
    }

    /// <summary>
    /// Indexes Tomb by its ulong Id, the same type as TombItem's TombId column.
    /// </summary>
    public sealed class TombIxCols
    {
        public IxCol<Tomb, ulong> Id { get; }
        public TombIxCols(string tableName)
        {
            Id = new IxCol<Tomb, ulong>(tableName, "id");
        }
    }

    /// <summary>
    /// TombId is a ulong like Tomb's Id. Qty is an unsigned uint, while Durability and Enchant are
    /// signed ints, so only those two can be negative.
    /// </summary>
    public sealed class TombItemCols
    {
        public Col<TombItem, ulong> Id { get; }
        public Col<TombItem, ulong> TombId { get; }
        public Col<TombItem, string> Key { get; }
        public Col<TombItem, uint> Qty { get; }
        public Col<TombItem, int> Durability { get; }
        public Col<TombItem, int> Enchant { get; }
        public TombItemCols(string tableName)
        {
            Id = new Col<TombItem, ulong>(tableName, "id");
            TombId = new Col<TombItem, ulong>(tableName, "tomb_id");
            Key = new Col<TombItem, string>(tableName, "key");
            Qty = new Col<TombItem, uint>(tableName, "qty");
            Durability = new Col<TombItem, int>(tableName, "durability");
            Enchant = new Col<TombItem, int>(tableName, "enchant");
        }
    }

    /// <summary>
    /// Only the item's own Id is indexed; TombId has a Col in TombItemCols but no IxCol.
    /// </summary>
    public sealed class TombItemIxCols
    {
        public IxCol<TombItem, ulong> Id { get; }
        public TombItemIxCols(string tableName)
        {
            Id = new IxCol<TombItem, ulong>(tableName, "id");
        }
    }

    /// <summary>
    /// Six columns mixing a uint Id, two bool flags (Unlocked and Cleared), a string ClearedBy and
    /// a ulong ClearedTick.
    /// </summary>
    public sealed class TowerStateCols
    {
        public Col<TowerState, uint> Id { get; }
        public Col<TowerState, string> Name { get; }
        public Col<TowerState, bool> Unlocked { get; }
        public Col<TowerState, bool> Cleared { get; }
        public Col<TowerState, string> ClearedBy { get; }
        public Col<TowerState, ulong> ClearedTick { get; }
        /// <summary>
        /// "cleared_by" and "cleared_tick" are distinct literals, so the two Cleared-prefixed
        /// properties each map to their own column despite the shared prefix.
        /// </summary>
        public TowerStateCols(string tableName)
        {
            Id = new Col<TowerState, uint>(tableName, "id");
            Name = new Col<TowerState, string>(tableName, "name");
            Unlocked = new Col<TowerState, bool>(tableName, "unlocked");
            Cleared = new Col<TowerState, bool>(tableName, "cleared");
            ClearedBy = new Col<TowerState, string>(tableName, "cleared_by");
            ClearedTick = new Col<TowerState, ulong>(tableName, "cleared_tick");
        }
    }

    /// <summary>
    /// Uses the same uint value type as TowerStateCols.Id, which is narrower than the ulong Id used
    /// by several other tables.
    /// </summary>
    public sealed class TowerStateIxCols
    {
        public IxCol<TowerState, uint> Id { get; }
        public TowerStateIxCols(string tableName)
        {
            Id = new IxCol<TowerState, uint>(tableName, "id");
        }
    }

    /// <summary>
    /// Nine columns: From and To are both Identity values and FromName is a string. ItemId is a
    /// ulong and ItemKey a string, both stored on each offer.
    /// </summary>
    public sealed class TradeOfferCols
    {
        public Col<TradeOffer, ulong> Id { get; }
        public Col<TradeOffer, Identity> From { get; }
        public Col<TradeOffer, Identity> To { get; }
        public Col<TradeOffer, string> FromName { get; }
        public Col<TradeOffer, ulong> ItemId { get; }
        public Col<TradeOffer, string> ItemKey { get; }
        public Col<TradeOffer, uint> Qty { get; }
        public Col<TradeOffer, ulong> Price { get; }
        public Col<TradeOffer, ulong> Tick { get; }
        public TradeOfferCols(string tableName)
        {
            Id = new Col<TradeOffer, ulong>(tableName, "id");
            From = new Col<TradeOffer, Identity>(tableName, "from");
            To = new Col<TradeOffer, Identity>(tableName, "to");
            FromName = new Col<TradeOffer, string>(tableName, "from_name");
            ItemId = new Col<TradeOffer, ulong>(tableName, "item_id");
            ItemKey = new Col<TradeOffer, string>(tableName, "item_key");
            Qty = new Col<TradeOffer, uint>(tableName, "qty");
            Price = new Col<TradeOffer, ulong>(tableName, "price");
            Tick = new Col<TradeOffer, ulong>(tableName, "tick");
        }
    }

    /// <summary>
    /// Indexes offers by their ulong Id; From and To have only Col entries in TradeOfferCols.
    /// </summary>
    public sealed class TradeOfferIxCols
    {
        public IxCol<TradeOffer, ulong> Id { get; }
        public TradeOfferIxCols(string tableName)
        {
            Id = new IxCol<TradeOffer, ulong>(tableName, "id");
        }
    }

    /// <summary>
    /// Like ServerClock, this table has two columns, but its first column is the Identity Player
    /// rather than a numeric Id.
    /// </summary>
    public sealed class WalletCols
    {
        public Col<Wallet, Identity> Player { get; }
        public Col<Wallet, ulong> Copper { get; }
        public WalletCols(string tableName)
        {
            Player = new Col<Wallet, Identity>(tableName, "player");
            Copper = new Col<Wallet, ulong>(tableName, "copper");
        }
    }

    /// <summary>
    /// The indexed column is the Identity-typed Player, so the IxCol's second type argument is
    /// Identity rather than an integer.
    /// </summary>
    public sealed class WalletIxCols
    {
        public IxCol<Wallet, Identity> Player { get; }
        public WalletIxCols(string tableName)
        {
            Player = new IxCol<Wallet, Identity>(tableName, "player");
        }
    }

    /// <summary>
    /// Five columns: Family and Rank are bytes limited to 0 through 255, and Points is a uint.
    /// </summary>
    public sealed class WeaponMasteryCols
    {
        public Col<WeaponMastery, ulong> Id { get; }
        public Col<WeaponMastery, Identity> Player { get; }
        public Col<WeaponMastery, byte> Family { get; }
        public Col<WeaponMastery, uint> Points { get; }
        public Col<WeaponMastery, byte> Rank { get; }
        public WeaponMasteryCols(string tableName)
        {
            Id = new Col<WeaponMastery, ulong>(tableName, "id");
            Player = new Col<WeaponMastery, Identity>(tableName, "player");
            Family = new Col<WeaponMastery, byte>(tableName, "family");
            Points = new Col<WeaponMastery, uint>(tableName, "points");
            Rank = new Col<WeaponMastery, byte>(tableName, "rank");
        }
    }

    /// <summary>
    /// Indexes WeaponMastery by its ulong Id, so Player, though an Identity like Wallet's indexed
    /// column, has only a Col.
    /// </summary>
    public sealed class WeaponMasteryIxCols
    {
        public IxCol<WeaponMastery, ulong> Id { get; }
        public WeaponMasteryIxCols(string tableName)
        {
            Id = new IxCol<WeaponMastery, ulong>(tableName, "id");
        }
    }

    /// <summary>
    /// Like Wallet, the first column is an Identity Player; Episode is a uint and Pending a bool.
    /// </summary>
    public sealed class WelcomeNoteCols
    {
        public Col<WelcomeNote, Identity> Player { get; }
        public Col<WelcomeNote, uint> Episode { get; }
        public Col<WelcomeNote, string> Title { get; }
        public Col<WelcomeNote, string> Text { get; }
        public Col<WelcomeNote, bool> Pending { get; }
        public Col<WelcomeNote, ulong> Tick { get; }
        /// <summary>
        /// Given a table name t, each of the six properties is built from t and its lowercase
        /// literal, from "player" through "tick".
        /// </summary>
        public WelcomeNoteCols(string tableName)
        {
            Player = new Col<WelcomeNote, Identity>(tableName, "player");
            Episode = new Col<WelcomeNote, uint>(tableName, "episode");
            Title = new Col<WelcomeNote, string>(tableName, "title");
            Text = new Col<WelcomeNote, string>(tableName, "text");
            Pending = new Col<WelcomeNote, bool>(tableName, "pending");
            Tick = new Col<WelcomeNote, ulong>(tableName, "tick");
        }
    }

    /// <summary>
    /// Same shape as WalletIxCols: a single IxCol over the Identity Player column.
    /// </summary>
    public sealed class WelcomeNoteIxCols
    {
        public IxCol<WelcomeNote, Identity> Player { get; }
        public WelcomeNoteIxCols(string tableName)
        {
            Player = new IxCol<WelcomeNote, Identity>(tableName, "player");
        }
    }

    /// <summary>
    /// Thirteen columns, the most of any class here. NextAt, DespawnAt, SlamAt and NextSlam are all
    /// ulong like the Tick columns elsewhere, and X and Z are floats as in SpellCast and Tomb.
    /// </summary>
    public sealed class WorldBossCols
    {
        public Col<WorldBoss, uint> Id { get; }
        public Col<WorldBoss, ulong> EnemyId { get; }
        public Col<WorldBoss, byte> Kind { get; }
        public Col<WorldBoss, bool> Alive { get; }
        public Col<WorldBoss, bool> Warned { get; }
        public Col<WorldBoss, ulong> NextAt { get; }
        public Col<WorldBoss, ulong> DespawnAt { get; }
        public Col<WorldBoss, ulong> SlamAt { get; }
        public Col<WorldBoss, ulong> NextSlam { get; }
        public Col<WorldBoss, float> X { get; }
        public Col<WorldBoss, float> Z { get; }
        public Col<WorldBoss, string> Name { get; }
        public Col<WorldBoss, string> Place { get; }
        /// <summary>
        /// "next_at", "despawn_at", "slam_at" and "next_slam" are four separate literals. Swapping
        /// two of them still compiles but swaps which column each property names.
        /// </summary>
        public WorldBossCols(string tableName)
        {
            Id = new Col<WorldBoss, uint>(tableName, "id");
            EnemyId = new Col<WorldBoss, ulong>(tableName, "enemy_id");
            Kind = new Col<WorldBoss, byte>(tableName, "kind");
            Alive = new Col<WorldBoss, bool>(tableName, "alive");
            Warned = new Col<WorldBoss, bool>(tableName, "warned");
            NextAt = new Col<WorldBoss, ulong>(tableName, "next_at");
            DespawnAt = new Col<WorldBoss, ulong>(tableName, "despawn_at");
            SlamAt = new Col<WorldBoss, ulong>(tableName, "slam_at");
            NextSlam = new Col<WorldBoss, ulong>(tableName, "next_slam");
            X = new Col<WorldBoss, float>(tableName, "x");
            Z = new Col<WorldBoss, float>(tableName, "z");
            Name = new Col<WorldBoss, string>(tableName, "name");
            Place = new Col<WorldBoss, string>(tableName, "place");
        }
    }

    /// <summary>
    /// Indexes bosses by a uint Id, while EnemyId is a ulong with only a Col.
    /// </summary>
    public sealed class WorldBossIxCols
    {
        public IxCol<WorldBoss, uint> Id { get; }
        public WorldBossIxCols(string tableName)
        {
            Id = new IxCol<WorldBoss, uint>(tableName, "id");
        }
    }

    /// <summary>
    /// TotalMinutes is a ulong and Year a uint. The eight byte columns, Month, Day, Hour, Minute,
    /// Season, Weather, SerisPhase and KaurPhase, each hold 0 through 255.
    /// </summary>
    public sealed class WorldTimeCols
    {
        public Col<WorldTime, uint> Id { get; }
        public Col<WorldTime, ulong> TotalMinutes { get; }
        public Col<WorldTime, uint> Year { get; }
        public Col<WorldTime, byte> Month { get; }
        public Col<WorldTime, byte> Day { get; }
        public Col<WorldTime, byte> Hour { get; }
        public Col<WorldTime, byte> Minute { get; }
        public Col<WorldTime, byte> Season { get; }
        public Col<WorldTime, byte> Weather { get; }
        public Col<WorldTime, byte> SerisPhase { get; }
        public Col<WorldTime, byte> KaurPhase { get; }
        /// <summary>
        /// SerisPhase and KaurPhase map to "seris_phase" and "kaur_phase" by the same
        /// capital-to-underscore rule as the other multi-word properties.
        /// </summary>
        public WorldTimeCols(string tableName)
        {
            Id = new Col<WorldTime, uint>(tableName, "id");
            TotalMinutes = new Col<WorldTime, ulong>(tableName, "total_minutes");
            Year = new Col<WorldTime, uint>(tableName, "year");
            Month = new Col<WorldTime, byte>(tableName, "month");
            Day = new Col<WorldTime, byte>(tableName, "day");
            Hour = new Col<WorldTime, byte>(tableName, "hour");
            Minute = new Col<WorldTime, byte>(tableName, "minute");
            Season = new Col<WorldTime, byte>(tableName, "season");
            Weather = new Col<WorldTime, byte>(tableName, "weather");
            SerisPhase = new Col<WorldTime, byte>(tableName, "seris_phase");
            KaurPhase = new Col<WorldTime, byte>(tableName, "kaur_phase");
        }
    }

    public sealed class WorldTimeIxCols
    {
        public IxCol<WorldTime, uint> Id { get; }
        public WorldTimeIxCols(string tableName)
        {
            Id = new IxCol<WorldTime, uint>(tableName, "id");
        }
    }

}
