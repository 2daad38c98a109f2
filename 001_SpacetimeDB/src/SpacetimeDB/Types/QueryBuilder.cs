/*
 * Builds the SQL query text for client subscriptions. Each QueryBuilder exposes one From object,
 * and each table accessor on From returns a query whose ToSql gives its SQL string.
 * AllTablesSqlQueries walks the accessors in alphabetical table order and collects one string for
 * each table. SubscriptionBuilder.SubscribeToAllTables passes that array straight to a new
 * subscription handle.
 */
namespace SpacetimeDB.Types
{
    public sealed class QueryBuilder
    {
        /// <summary>
        /// Created once for each builder and exposed read-only, so every query built from the same
        /// builder starts from the same From instance.
        /// </summary>
        public From From { get; } = new();

        /// <summary>
        /// Returns 83 strings, one per table accessor listed. A table missing from this list is
        /// left out of any subscription made through SubscribeToAllTables, so a new table must be
        /// added here by hand.
        /// </summary>
        internal static string[] AllTablesSqlQueries()
        {
            // A fresh builder is made on every call, so each call also builds new query objects
            // and new SQL strings; the result is not cached.
            var qb = new QueryBuilder();
            // The array literal fixes the order of the strings to the order written here. Removing
            // or renaming an accessor on From breaks compilation at this point, which keeps the
            // list in step with the accessors.
            return new[]
            {
                qb.From.AbilityDef().ToSql(),
                qb.From.AccountChar().ToSql(),
                qb.From.AccountSession().ToSql(),
                qb.From.AccountWrap().ToSql(),
                qb.From.ArtDef().ToSql(),
                qb.From.AuctionLot().ToSql(),
                qb.From.BankAccount().ToSql(),
                qb.From.BankItem().ToSql(),
                qb.From.BloodMark().ToSql(),
                qb.From.Brazier().ToSql(),
                qb.From.CharLink().ToSql(),
                qb.From.ChatMessage().ToSql(),
                qb.From.ChronicleEntry().ToSql(),
                qb.From.CityRep().ToSql(),
                qb.From.CombatLog().ToSql(),
                qb.From.CraftSkill().ToSql(),
                qb.From.CreatureDef().ToSql(),
                qb.From.DailyQuest().ToSql(),
                qb.From.Duel().ToSql(),
                qb.From.EliaState().ToSql(),
                qb.From.Enemy().ToSql(),
                qb.From.Festa().ToSql(),
                qb.From.FusionRecord().ToSql(),
                qb.From.GameMaster().ToSql(),
                qb.From.GestaDone().ToSql(),
                qb.From.GmDisguise().ToSql(),
                qb.From.HeraldTrial().ToSql(),
                qb.From.HerbNode().ToSql(),
                qb.From.House().ToSql(),
                qb.From.HouseItem().ToSql(),
                qb.From.InventoryItem().ToSql(),
                qb.From.ItemDef().ToSql(),
                qb.From.ItemMagic().ToSql(),
                qb.From.ItemStory().ToSql(),
                qb.From.Jail().ToSql(),
                qb.From.KeyNpc().ToSql(),
                qb.From.Letter().ToSql(),
                qb.From.LoginSession().ToSql(),
                qb.From.MiningNode().ToSql(),
                qb.From.MonsterInfo().ToSql(),
                qb.From.NpcMemory().ToSql(),
                qb.From.NpcMessage().ToSql(),
                qb.From.NpcProfile().ToSql(),
                qb.From.PartyInvite().ToSql(),
                qb.From.PartyMember().ToSql(),
                qb.From.PersonalItem().ToSql(),
                qb.From.Player().ToSql(),
                qb.From.PlayerArt().ToSql(),
                qb.From.PlayerBuff().ToSql(),
                qb.From.PlayerCharacter().ToSql(),
                qb.From.PlayerCraft().ToSql(),
                qb.From.PlayerDeeds().ToSql(),
                qb.From.PlayerEffect().ToSql(),
                qb.From.PlayerEvent().ToSql(),
                qb.From.PlayerExtra().ToSql(),
                qb.From.PlayerFlair().ToSql(),
                qb.From.PlayerGrowth().ToSql(),
                qb.From.PlayerLook().ToSql(),
                qb.From.PlayerMana().ToSql(),
                qb.From.PlayerMount().ToSql(),
                qb.From.PlayerPath().ToSql(),
                qb.From.PlayerPet().ToSql(),
                qb.From.PlayerSkill().ToSql(),
                qb.From.PlayerStyle().ToSql(),
                qb.From.PlayerTalent().ToSql(),
                qb.From.PlayerTower().ToSql(),
                qb.From.Portal().ToSql(),
                qb.From.Profession().ToSql(),
                qb.From.QuestDef().ToSql(),
                qb.From.QuestState().ToSql(),
                qb.From.RecipeDef().ToSql(),
                qb.From.ServerClock().ToSql(),
                qb.From.SpellCast().ToSql(),
                qb.From.TalentDef().ToSql(),
                qb.From.Tomb().ToSql(),
                qb.From.TombItem().ToSql(),
                qb.From.TowerState().ToSql(),
                qb.From.TradeOffer().ToSql(),
                qb.From.Wallet().ToSql(),
                qb.From.WeaponMastery().ToSql(),
                qb.From.WelcomeNote().ToSql(),
                qb.From.WorldBoss().ToSql(),
                qb.From.WorldTime().ToSql(),
            };
        }
    }
}
