namespace SpacetimeDB.Types
{
    public sealed class From
    {
        public Table<AbilityDef, AbilityDefCols, AbilityDefIxCols> AbilityDef()
        {
            return new Table<AbilityDef, AbilityDefCols, AbilityDefIxCols>("ability_def", new AbilityDefCols("ability_def"), new AbilityDefIxCols("ability_def"));
        }

        public Table<AccountChar, AccountCharCols, AccountCharIxCols> AccountChar()
        {
            return new Table<AccountChar, AccountCharCols, AccountCharIxCols>("account_char", new AccountCharCols("account_char"), new AccountCharIxCols("account_char"));
        }

        public Table<AccountSession, AccountSessionCols, AccountSessionIxCols> AccountSession()
        {
            return new Table<AccountSession, AccountSessionCols, AccountSessionIxCols>("account_session", new AccountSessionCols("account_session"), new AccountSessionIxCols("account_session"));
        }

        public Table<AccountWrap, AccountWrapCols, AccountWrapIxCols> AccountWrap()
        {
            return new Table<AccountWrap, AccountWrapCols, AccountWrapIxCols>("account_wrap", new AccountWrapCols("account_wrap"), new AccountWrapIxCols("account_wrap"));
        }

        public Table<ArtDef, ArtDefCols, ArtDefIxCols> ArtDef()
        {
            return new Table<ArtDef, ArtDefCols, ArtDefIxCols>("art_def", new ArtDefCols("art_def"), new ArtDefIxCols("art_def"));
        }

        public Table<AuctionLot, AuctionLotCols, AuctionLotIxCols> AuctionLot()
        {
            return new Table<AuctionLot, AuctionLotCols, AuctionLotIxCols>("auction_lot", new AuctionLotCols("auction_lot"), new AuctionLotIxCols("auction_lot"));
        }

        public Table<BankAccount, BankAccountCols, BankAccountIxCols> BankAccount()
        {
            return new Table<BankAccount, BankAccountCols, BankAccountIxCols>("bank_account", new BankAccountCols("bank_account"), new BankAccountIxCols("bank_account"));
        }

        public Table<BankItem, BankItemCols, BankItemIxCols> BankItem()
        {
            return new Table<BankItem, BankItemCols, BankItemIxCols>("bank_item", new BankItemCols("bank_item"), new BankItemIxCols("bank_item"));
        }

        public Table<BloodMark, BloodMarkCols, BloodMarkIxCols> BloodMark()
        {
            return new Table<BloodMark, BloodMarkCols, BloodMarkIxCols>("blood_mark", new BloodMarkCols("blood_mark"), new BloodMarkIxCols("blood_mark"));
        }

        public Table<Brazier, BrazierCols, BrazierIxCols> Brazier()
        {
            return new Table<Brazier, BrazierCols, BrazierIxCols>("brazier", new BrazierCols("brazier"), new BrazierIxCols("brazier"));
        }

        public Table<CharLink, CharLinkCols, CharLinkIxCols> CharLink()
        {
            return new Table<CharLink, CharLinkCols, CharLinkIxCols>("char_link", new CharLinkCols("char_link"), new CharLinkIxCols("char_link"));
        }

        public Table<ChatMessage, ChatMessageCols, ChatMessageIxCols> ChatMessage()
        {
            return new Table<ChatMessage, ChatMessageCols, ChatMessageIxCols>("chat_message", new ChatMessageCols("chat_message"), new ChatMessageIxCols("chat_message"));
        }

        public Table<ChronicleEntry, ChronicleEntryCols, ChronicleEntryIxCols> ChronicleEntry()
        {
            return new Table<ChronicleEntry, ChronicleEntryCols, ChronicleEntryIxCols>("chronicle_entry", new ChronicleEntryCols("chronicle_entry"), new ChronicleEntryIxCols("chronicle_entry"));
        }

        public Table<CityRep, CityRepCols, CityRepIxCols> CityRep()
        {
            return new Table<CityRep, CityRepCols, CityRepIxCols>("city_rep", new CityRepCols("city_rep"), new CityRepIxCols("city_rep"));
        }

        public Table<CombatLog, CombatLogCols, CombatLogIxCols> CombatLog()
        {
            return new Table<CombatLog, CombatLogCols, CombatLogIxCols>("combat_log", new CombatLogCols("combat_log"), new CombatLogIxCols("combat_log"));
        }

        public Table<CraftSkill, CraftSkillCols, CraftSkillIxCols> CraftSkill()
        {
            return new Table<CraftSkill, CraftSkillCols, CraftSkillIxCols>("craft_skill", new CraftSkillCols("craft_skill"), new CraftSkillIxCols("craft_skill"));
        }

        public Table<CreatureDef, CreatureDefCols, CreatureDefIxCols> CreatureDef()
        {
            return new Table<CreatureDef, CreatureDefCols, CreatureDefIxCols>("creature_def", new CreatureDefCols("creature_def"), new CreatureDefIxCols("creature_def"));
        }

        public Table<DailyQuest, DailyQuestCols, DailyQuestIxCols> DailyQuest()
        {
            return new Table<DailyQuest, DailyQuestCols, DailyQuestIxCols>("daily_quest", new DailyQuestCols("daily_quest"), new DailyQuestIxCols("daily_quest"));
        }

        public Table<Duel, DuelCols, DuelIxCols> Duel()
        {
            return new Table<Duel, DuelCols, DuelIxCols>("duel", new DuelCols("duel"), new DuelIxCols("duel"));
        }

        public Table<EliaState, EliaStateCols, EliaStateIxCols> EliaState()
        {
            return new Table<EliaState, EliaStateCols, EliaStateIxCols>("elia_state", new EliaStateCols("elia_state"), new EliaStateIxCols("elia_state"));
        }

        public Table<Enemy, EnemyCols, EnemyIxCols> Enemy()
        {
            return new Table<Enemy, EnemyCols, EnemyIxCols>("enemy", new EnemyCols("enemy"), new EnemyIxCols("enemy"));
        }

        public Table<Festa, FestaCols, FestaIxCols> Festa()
        {
            return new Table<Festa, FestaCols, FestaIxCols>("festa", new FestaCols("festa"), new FestaIxCols("festa"));
        }

        public Table<FusionRecord, FusionRecordCols, FusionRecordIxCols> FusionRecord()
        {
            return new Table<FusionRecord, FusionRecordCols, FusionRecordIxCols>("fusion_record", new FusionRecordCols("fusion_record"), new FusionRecordIxCols("fusion_record"));
        }

        public Table<GameMaster, GameMasterCols, GameMasterIxCols> GameMaster()
        {
            return new Table<GameMaster, GameMasterCols, GameMasterIxCols>("game_master", new GameMasterCols("game_master"), new GameMasterIxCols("game_master"));
        }

        public Table<GestaDone, GestaDoneCols, GestaDoneIxCols> GestaDone()
        {
            return new Table<GestaDone, GestaDoneCols, GestaDoneIxCols>("gesta_done", new GestaDoneCols("gesta_done"), new GestaDoneIxCols("gesta_done"));
        }

        public Table<GmDisguise, GmDisguiseCols, GmDisguiseIxCols> GmDisguise()
        {
            return new Table<GmDisguise, GmDisguiseCols, GmDisguiseIxCols>("gm_disguise", new GmDisguiseCols("gm_disguise"), new GmDisguiseIxCols("gm_disguise"));
        }

        public Table<HeraldTrial, HeraldTrialCols, HeraldTrialIxCols> HeraldTrial()
        {
            return new Table<HeraldTrial, HeraldTrialCols, HeraldTrialIxCols>("herald_trial", new HeraldTrialCols("herald_trial"), new HeraldTrialIxCols("herald_trial"));
        }

        public Table<HerbNode, HerbNodeCols, HerbNodeIxCols> HerbNode()
        {
            return new Table<HerbNode, HerbNodeCols, HerbNodeIxCols>("herb_node", new HerbNodeCols("herb_node"), new HerbNodeIxCols("herb_node"));
        }

        public Table<House, HouseCols, HouseIxCols> House()
        {
            return new Table<House, HouseCols, HouseIxCols>("house", new HouseCols("house"), new HouseIxCols("house"));
        }

        public Table<HouseItem, HouseItemCols, HouseItemIxCols> HouseItem()
        {
            return new Table<HouseItem, HouseItemCols, HouseItemIxCols>("house_item", new HouseItemCols("house_item"), new HouseItemIxCols("house_item"));
        }

        public Table<InventoryItem, InventoryItemCols, InventoryItemIxCols> InventoryItem()
        {
            return new Table<InventoryItem, InventoryItemCols, InventoryItemIxCols>("inventory_item", new InventoryItemCols("inventory_item"), new InventoryItemIxCols("inventory_item"));
        }

        public Table<ItemDef, ItemDefCols, ItemDefIxCols> ItemDef()
        {
            return new Table<ItemDef, ItemDefCols, ItemDefIxCols>("item_def", new ItemDefCols("item_def"), new ItemDefIxCols("item_def"));
        }

        public Table<ItemMagic, ItemMagicCols, ItemMagicIxCols> ItemMagic()
        {
            return new Table<ItemMagic, ItemMagicCols, ItemMagicIxCols>("item_magic", new ItemMagicCols("item_magic"), new ItemMagicIxCols("item_magic"));
        }

        public Table<ItemStory, ItemStoryCols, ItemStoryIxCols> ItemStory()
        {
            return new Table<ItemStory, ItemStoryCols, ItemStoryIxCols>("item_story", new ItemStoryCols("item_story"), new ItemStoryIxCols("item_story"));
        }

        public Table<Jail, JailCols, JailIxCols> Jail()
        {
            return new Table<Jail, JailCols, JailIxCols>("jail", new JailCols("jail"), new JailIxCols("jail"));
        }

        public Table<KeyNpc, KeyNpcCols, KeyNpcIxCols> KeyNpc()
        {
            return new Table<KeyNpc, KeyNpcCols, KeyNpcIxCols>("key_npc", new KeyNpcCols("key_npc"), new KeyNpcIxCols("key_npc"));
        }

        public Table<Letter, LetterCols, LetterIxCols> Letter()
        {
            return new Table<Letter, LetterCols, LetterIxCols>("letter", new LetterCols("letter"), new LetterIxCols("letter"));
        }

        public Table<LoginSession, LoginSessionCols, LoginSessionIxCols> LoginSession()
        {
            return new Table<LoginSession, LoginSessionCols, LoginSessionIxCols>("login_session", new LoginSessionCols("login_session"), new LoginSessionIxCols("login_session"));
        }

        public Table<MiningNode, MiningNodeCols, MiningNodeIxCols> MiningNode()
        {
            return new Table<MiningNode, MiningNodeCols, MiningNodeIxCols>("mining_node", new MiningNodeCols("mining_node"), new MiningNodeIxCols("mining_node"));
        }

        public Table<MonsterInfo, MonsterInfoCols, MonsterInfoIxCols> MonsterInfo()
        {
            return new Table<MonsterInfo, MonsterInfoCols, MonsterInfoIxCols>("monster_info", new MonsterInfoCols("monster_info"), new MonsterInfoIxCols("monster_info"));
        }

        public Table<NpcMemory, NpcMemoryCols, NpcMemoryIxCols> NpcMemory()
        {
            return new Table<NpcMemory, NpcMemoryCols, NpcMemoryIxCols>("npc_memory", new NpcMemoryCols("npc_memory"), new NpcMemoryIxCols("npc_memory"));
        }

        public Table<NpcMessage, NpcMessageCols, NpcMessageIxCols> NpcMessage()
        {
            return new Table<NpcMessage, NpcMessageCols, NpcMessageIxCols>("npc_message", new NpcMessageCols("npc_message"), new NpcMessageIxCols("npc_message"));
        }

        public Table<NpcProfile, NpcProfileCols, NpcProfileIxCols> NpcProfile()
        {
            return new Table<NpcProfile, NpcProfileCols, NpcProfileIxCols>("npc_profile", new NpcProfileCols("npc_profile"), new NpcProfileIxCols("npc_profile"));
        }

        public Table<PartyInvite, PartyInviteCols, PartyInviteIxCols> PartyInvite()
        {
            return new Table<PartyInvite, PartyInviteCols, PartyInviteIxCols>("party_invite", new PartyInviteCols("party_invite"), new PartyInviteIxCols("party_invite"));
        }

        public Table<PartyMember, PartyMemberCols, PartyMemberIxCols> PartyMember()
        {
            return new Table<PartyMember, PartyMemberCols, PartyMemberIxCols>("party_member", new PartyMemberCols("party_member"), new PartyMemberIxCols("party_member"));
        }

        public Table<PersonalItem, PersonalItemCols, PersonalItemIxCols> PersonalItem()
        {
            return new Table<PersonalItem, PersonalItemCols, PersonalItemIxCols>("personal_item", new PersonalItemCols("personal_item"), new PersonalItemIxCols("personal_item"));
        }

        public Table<Player, PlayerCols, PlayerIxCols> Player()
        {
            return new Table<Player, PlayerCols, PlayerIxCols>("player", new PlayerCols("player"), new PlayerIxCols("player"));
        }

        public Table<PlayerArt, PlayerArtCols, PlayerArtIxCols> PlayerArt()
        {
            return new Table<PlayerArt, PlayerArtCols, PlayerArtIxCols>("player_art", new PlayerArtCols("player_art"), new PlayerArtIxCols("player_art"));
        }

        public Table<PlayerBuff, PlayerBuffCols, PlayerBuffIxCols> PlayerBuff()
        {
            return new Table<PlayerBuff, PlayerBuffCols, PlayerBuffIxCols>("player_buff", new PlayerBuffCols("player_buff"), new PlayerBuffIxCols("player_buff"));
        }

        public Table<PlayerCharacter, PlayerCharacterCols, PlayerCharacterIxCols> PlayerCharacter()
        {
            return new Table<PlayerCharacter, PlayerCharacterCols, PlayerCharacterIxCols>("player_character", new PlayerCharacterCols("player_character"), new PlayerCharacterIxCols("player_character"));
        }

        public Table<PlayerCraft, PlayerCraftCols, PlayerCraftIxCols> PlayerCraft()
        {
            return new Table<PlayerCraft, PlayerCraftCols, PlayerCraftIxCols>("player_craft", new PlayerCraftCols("player_craft"), new PlayerCraftIxCols("player_craft"));
        }

        public Table<PlayerDeeds, PlayerDeedsCols, PlayerDeedsIxCols> PlayerDeeds()
        {
            return new Table<PlayerDeeds, PlayerDeedsCols, PlayerDeedsIxCols>("player_deeds", new PlayerDeedsCols("player_deeds"), new PlayerDeedsIxCols("player_deeds"));
        }

        public Table<PlayerEffect, PlayerEffectCols, PlayerEffectIxCols> PlayerEffect()
        {
            return new Table<PlayerEffect, PlayerEffectCols, PlayerEffectIxCols>("player_effect", new PlayerEffectCols("player_effect"), new PlayerEffectIxCols("player_effect"));
        }

        public Table<PlayerEvent, PlayerEventCols, PlayerEventIxCols> PlayerEvent()
        {
            return new Table<PlayerEvent, PlayerEventCols, PlayerEventIxCols>("player_event", new PlayerEventCols("player_event"), new PlayerEventIxCols("player_event"));
        }

        public Table<PlayerExtra, PlayerExtraCols, PlayerExtraIxCols> PlayerExtra()
        {
            return new Table<PlayerExtra, PlayerExtraCols, PlayerExtraIxCols>("player_extra", new PlayerExtraCols("player_extra"), new PlayerExtraIxCols("player_extra"));
        }

        public Table<PlayerFlair, PlayerFlairCols, PlayerFlairIxCols> PlayerFlair()
        {
            return new Table<PlayerFlair, PlayerFlairCols, PlayerFlairIxCols>("player_flair", new PlayerFlairCols("player_flair"), new PlayerFlairIxCols("player_flair"));
        }

        public Table<PlayerGrowth, PlayerGrowthCols, PlayerGrowthIxCols> PlayerGrowth()
        {
            return new Table<PlayerGrowth, PlayerGrowthCols, PlayerGrowthIxCols>("player_growth", new PlayerGrowthCols("player_growth"), new PlayerGrowthIxCols("player_growth"));
        }

        public Table<PlayerLook, PlayerLookCols, PlayerLookIxCols> PlayerLook()
        {
            return new Table<PlayerLook, PlayerLookCols, PlayerLookIxCols>("player_look", new PlayerLookCols("player_look"), new PlayerLookIxCols("player_look"));
        }

        public Table<PlayerMana, PlayerManaCols, PlayerManaIxCols> PlayerMana()
        {
            return new Table<PlayerMana, PlayerManaCols, PlayerManaIxCols>("player_mana", new PlayerManaCols("player_mana"), new PlayerManaIxCols("player_mana"));
        }

        public Table<PlayerMount, PlayerMountCols, PlayerMountIxCols> PlayerMount()
        {
            return new Table<PlayerMount, PlayerMountCols, PlayerMountIxCols>("player_mount", new PlayerMountCols("player_mount"), new PlayerMountIxCols("player_mount"));
        }

        public Table<PlayerPath, PlayerPathCols, PlayerPathIxCols> PlayerPath()
        {
            return new Table<PlayerPath, PlayerPathCols, PlayerPathIxCols>("player_path", new PlayerPathCols("player_path"), new PlayerPathIxCols("player_path"));
        }

        public Table<PlayerPet, PlayerPetCols, PlayerPetIxCols> PlayerPet()
        {
            return new Table<PlayerPet, PlayerPetCols, PlayerPetIxCols>("player_pet", new PlayerPetCols("player_pet"), new PlayerPetIxCols("player_pet"));
        }

        public Table<PlayerSkill, PlayerSkillCols, PlayerSkillIxCols> PlayerSkill()
        {
            return new Table<PlayerSkill, PlayerSkillCols, PlayerSkillIxCols>("player_skill", new PlayerSkillCols("player_skill"), new PlayerSkillIxCols("player_skill"));
        }

        public Table<PlayerStyle, PlayerStyleCols, PlayerStyleIxCols> PlayerStyle()
        {
            return new Table<PlayerStyle, PlayerStyleCols, PlayerStyleIxCols>("player_style", new PlayerStyleCols("player_style"), new PlayerStyleIxCols("player_style"));
        }

        public Table<PlayerTalent, PlayerTalentCols, PlayerTalentIxCols> PlayerTalent()
        {
            return new Table<PlayerTalent, PlayerTalentCols, PlayerTalentIxCols>("player_talent", new PlayerTalentCols("player_talent"), new PlayerTalentIxCols("player_talent"));
        }

        public Table<PlayerTower, PlayerTowerCols, PlayerTowerIxCols> PlayerTower()
        {
            return new Table<PlayerTower, PlayerTowerCols, PlayerTowerIxCols>("player_tower", new PlayerTowerCols("player_tower"), new PlayerTowerIxCols("player_tower"));
        }

        public Table<Portal, PortalCols, PortalIxCols> Portal()
        {
            return new Table<Portal, PortalCols, PortalIxCols>("portal", new PortalCols("portal"), new PortalIxCols("portal"));
        }

        public Table<Profession, ProfessionCols, ProfessionIxCols> Profession()
        {
            return new Table<Profession, ProfessionCols, ProfessionIxCols>("profession", new ProfessionCols("profession"), new ProfessionIxCols("profession"));
        }

        public Table<QuestDef, QuestDefCols, QuestDefIxCols> QuestDef()
        {
            return new Table<QuestDef, QuestDefCols, QuestDefIxCols>("quest_def", new QuestDefCols("quest_def"), new QuestDefIxCols("quest_def"));
        }

        public Table<QuestState, QuestStateCols, QuestStateIxCols> QuestState()
        {
            return new Table<QuestState, QuestStateCols, QuestStateIxCols>("quest_state", new QuestStateCols("quest_state"), new QuestStateIxCols("quest_state"));
        }

        public Table<RecipeDef, RecipeDefCols, RecipeDefIxCols> RecipeDef()
        {
            return new Table<RecipeDef, RecipeDefCols, RecipeDefIxCols>("recipe_def", new RecipeDefCols("recipe_def"), new RecipeDefIxCols("recipe_def"));
        }

        public Table<ServerClock, ServerClockCols, ServerClockIxCols> ServerClock()
        {
            return new Table<ServerClock, ServerClockCols, ServerClockIxCols>("server_clock", new ServerClockCols("server_clock"), new ServerClockIxCols("server_clock"));
        }

        public Table<SpellCast, SpellCastCols, SpellCastIxCols> SpellCast()
        {
            return new Table<SpellCast, SpellCastCols, SpellCastIxCols>("spell_cast", new SpellCastCols("spell_cast"), new SpellCastIxCols("spell_cast"));
        }

        public Table<TalentDef, TalentDefCols, TalentDefIxCols> TalentDef()
        {
            return new Table<TalentDef, TalentDefCols, TalentDefIxCols>("talent_def", new TalentDefCols("talent_def"), new TalentDefIxCols("talent_def"));
        }

        public Table<Tomb, TombCols, TombIxCols> Tomb()
        {
            return new Table<Tomb, TombCols, TombIxCols>("tomb", new TombCols("tomb"), new TombIxCols("tomb"));
        }

        public Table<TombItem, TombItemCols, TombItemIxCols> TombItem()
        {
            return new Table<TombItem, TombItemCols, TombItemIxCols>("tomb_item", new TombItemCols("tomb_item"), new TombItemIxCols("tomb_item"));
        }

        public Table<TowerState, TowerStateCols, TowerStateIxCols> TowerState()
        {
            return new Table<TowerState, TowerStateCols, TowerStateIxCols>("tower_state", new TowerStateCols("tower_state"), new TowerStateIxCols("tower_state"));
        }

        public Table<TradeOffer, TradeOfferCols, TradeOfferIxCols> TradeOffer()
        {
            return new Table<TradeOffer, TradeOfferCols, TradeOfferIxCols>("trade_offer", new TradeOfferCols("trade_offer"), new TradeOfferIxCols("trade_offer"));
        }

        public Table<Wallet, WalletCols, WalletIxCols> Wallet()
        {
            return new Table<Wallet, WalletCols, WalletIxCols>("wallet", new WalletCols("wallet"), new WalletIxCols("wallet"));
        }

        public Table<WeaponMastery, WeaponMasteryCols, WeaponMasteryIxCols> WeaponMastery()
        {
            return new Table<WeaponMastery, WeaponMasteryCols, WeaponMasteryIxCols>("weapon_mastery", new WeaponMasteryCols("weapon_mastery"), new WeaponMasteryIxCols("weapon_mastery"));
        }

        public Table<WelcomeNote, WelcomeNoteCols, WelcomeNoteIxCols> WelcomeNote()
        {
            return new Table<WelcomeNote, WelcomeNoteCols, WelcomeNoteIxCols>("welcome_note", new WelcomeNoteCols("welcome_note"), new WelcomeNoteIxCols("welcome_note"));
        }

        public Table<WorldBoss, WorldBossCols, WorldBossIxCols> WorldBoss()
        {
            return new Table<WorldBoss, WorldBossCols, WorldBossIxCols>("world_boss", new WorldBossCols("world_boss"), new WorldBossIxCols("world_boss"));
        }

        public Table<WorldTime, WorldTimeCols, WorldTimeIxCols> WorldTime()
        {
            return new Table<WorldTime, WorldTimeCols, WorldTimeIxCols>("world_time", new WorldTimeCols("world_time"), new WorldTimeIxCols("world_time"));
        }
    }

    public sealed class TypedSubscriptionBuilder
    {
        private readonly IDbConnection conn;
        private event System.Action<SubscriptionEventContext>? Applied;
        private event System.Action<ErrorContext, System.Exception>? Error;
        private readonly System.Collections.Generic.List<string> querySqls = new();

        internal TypedSubscriptionBuilder(IDbConnection conn, System.Action<SubscriptionEventContext>? applied, System.Action<ErrorContext, System.Exception>? error)
        {
            this.conn = conn;
            this.Applied = applied;
            this.Error = error;
        }

        public TypedSubscriptionBuilder OnApplied(System.Action<SubscriptionEventContext> callback)
        {
            Applied += callback;
            return this;
        }

        public TypedSubscriptionBuilder OnError(System.Action<ErrorContext, System.Exception> callback)
        {
            Error += callback;
            return this;
        }

        public TypedSubscriptionBuilder AddQuery<TRow>(System.Func<QueryBuilder, IQuery<TRow>> build)
        {
            var qb = new QueryBuilder();
            querySqls.Add(build(qb).ToSql());
            return this;
        }

        public SubscriptionHandle Subscribe()
        {
            return new SubscriptionHandle(conn, Applied, Error, querySqls.ToArray());
        }
    }

    public abstract class Procedure
    {
        private Procedure() { }
    }
}
