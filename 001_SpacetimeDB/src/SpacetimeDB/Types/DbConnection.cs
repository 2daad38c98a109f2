/*
 * Ties a client connection to the generated table, reducer and procedure accessors and routes
 * server events into typed contexts. The constructor builds the three accessors, each holding this
 * same connection, so every context and callback can reach back to it. The inherited base class is
 * given factory overrides that wrap each incoming event, error or subscription signal in a context
 * object bound to this connection. When a reducer result arrives, Dispatch looks at the decoded
 * reducer's concrete case and hands its arguments to the matching Invoke method on Reducers, whose
 * return value goes back to the caller.
 */
#nullable enable

using System;
using System.Runtime.CompilerServices;
using SpacetimeDB;
using SpacetimeDB.BSATN;
using SpacetimeDB.ClientApi;
using SpacetimeDB.Types;

namespace SpacetimeDB.Types
{
    /// <summary>
    /// The three generic arguments tell the base class which table container type this connection
    /// exposes as Db and which reducer type Dispatch receives. The class is sealed, so the context
    /// factories and Dispatch below are the final overrides.
    /// </summary>
    public sealed class DbConnection : DbConnectionBase<DbConnection, RemoteTables, Reducer>
    {
        /// <summary>
        /// Reducers is the entry point for reducer calls and callbacks. It also owns the handler
        /// list behind OnUnhandledReducerError, which is why that event forwards here instead of
        /// keeping its own storage.
        /// </summary>
        public readonly RemoteReducers Reducers;
        /// <summary>
        /// Procedures is assigned once in the constructor and, being readonly, cannot be replaced
        /// afterward.
        /// </summary>
        public readonly RemoteProcedures Procedures;

        /// <summary>
        /// Db overrides the base class's abstract table container. With no setter it can only be
        /// given a value in the constructor, so it stays the same instance for the connection's
        /// whole lifetime.
        /// </summary>
        public override RemoteTables Db { get; }

        /// <summary>
        /// Each accessor is built with a reference to this connection, so Db, Reducers and
        /// Procedures share one owner. All three are assigned before the constructor returns. Code
        /// added here that used Reducers or Procedures before their assignment would find them
        /// null.
        /// </summary>
        public DbConnection()
        {
            Db = new(this);
            Reducers = new(this);
            Procedures = new(this);
        }

        /// <summary>
        /// Each factory wraps one kind of base event in a context that carries this connection, so
        /// handlers get both the event and access to Db, Reducers and Procedures. The base class
        /// only sees the interface types.
        /// </summary>
        protected override IEventContext ToEventContext(Event<Reducer> Event) =>
            new EventContext(this, Event);
        /// <summary>
        /// Dispatch casts its context back to ReducerEventContext. It relies on this factory
        /// returning that concrete type, so changing the returned type would make that cast throw
        /// InvalidCastException.
        /// </summary>
        protected override IReducerEventContext ToReducerEventContext(ReducerEvent<Reducer> reducerEvent) =>
            new ReducerEventContext(this, reducerEvent);
        /// <summary>
        /// Unlike the other factories, this one takes no event. The new context carries only the
        /// connection, and a new instance is made on each call.
        /// </summary>
        protected override ISubscriptionEventContext MakeSubscriptionEventContext() =>
            new SubscriptionEventContext(this);
        /// <summary>
        /// The exception passes through unchanged inside the context, so error handlers can inspect
        /// the original exception object.
        /// </summary>
        protected override IErrorContext ToErrorContext(Exception exception) =>
            new ErrorContext(this, exception);
        /// <summary>
        /// Procedure events get their own context type, separate from the reducer contexts, and the
        /// same connection is attached to it.
        /// </summary>
        protected override IProcedureEventContext ToProcedureEventContext(ProcedureEvent procedureEvent) =>
            new ProcedureEventContext(this, procedureEvent);

        /// <summary>
        /// Routes one decoded reducer to its typed Invoke method and returns whatever that method
        /// returns. For example, a Reducer.MovePlayer value matches the MovePlayer arm, is bound to
        /// args, and InvokeMovePlayer(eventContext, args) supplies the bool result. A reducer case
        /// with no arm here, or a null reducer, which no type pattern matches, falls through to the
        /// discard arm. That arm throws ArgumentOutOfRangeException with parameter name "Reducer".
        /// So every new reducer case needs a matching arm here and an Invoke method on Reducers.
        /// </summary>
        protected override bool Dispatch(IReducerEventContext context, Reducer reducer)
        {
            // This is an explicit cast, not an "as" cast, so a context of any other type throws
            // InvalidCastException here instead of yielding null. The contexts made by
            // ToReducerEventContext in this class are always ReducerEventContext.
            var eventContext = (ReducerEventContext)context;
            // The switch expression tests the arms from top to bottom and the first type pattern
            // that matches wins. The arms are in alphabetical order by case name. The versioned
            // SetupWorld cases each have their own arm and Invoke method, so they are not merged.
            return reducer switch
            {
                Reducer.AdoptPet args => Reducers.InvokeAdoptPet(eventContext, args),
                Reducer.AdoptWolfCub args => Reducers.InvokeAdoptWolfCub(eventContext, args),
                Reducer.ArtCraft args => Reducers.InvokeArtCraft(eventContext, args),
                Reducer.ArtEquip args => Reducers.InvokeArtEquip(eventContext, args),
                Reducer.AttackEnemy args => Reducers.InvokeAttackEnemy(eventContext, args),
                Reducer.AttackPlayer args => Reducers.InvokeAttackPlayer(eventContext, args),
                Reducer.AuctionBuy args => Reducers.InvokeAuctionBuy(eventContext, args),
                Reducer.AuctionCancel args => Reducers.InvokeAuctionCancel(eventContext, args),
                Reducer.AuctionList args => Reducers.InvokeAuctionList(eventContext, args),
                Reducer.BankBuySlots args => Reducers.InvokeBankBuySlots(eventContext, args),
                Reducer.BankCoins args => Reducers.InvokeBankCoins(eventContext, args),
                Reducer.BankDeposit args => Reducers.InvokeBankDeposit(eventContext, args),
                Reducer.BankWithdraw args => Reducers.InvokeBankWithdraw(eventContext, args),
                Reducer.BindCharacter args => Reducers.InvokeBindCharacter(eventContext, args),
                Reducer.BuyInsurance args => Reducers.InvokeBuyInsurance(eventContext, args),
                Reducer.BuyItem args => Reducers.InvokeBuyItem(eventContext, args),
                Reducer.BuyRepItem args => Reducers.InvokeBuyRepItem(eventContext, args),
                Reducer.CastFusion args => Reducers.InvokeCastFusion(eventContext, args),
                Reducer.CastSpell args => Reducers.InvokeCastSpell(eventContext, args),
                Reducer.ChangeLook args => Reducers.InvokeChangeLook(eventContext, args),
                Reducer.ChooseLegendGift args => Reducers.InvokeChooseLegendGift(eventContext, args),
                Reducer.ChoosePath args => Reducers.InvokeChoosePath(eventContext, args),
                Reducer.ChooseProfession args => Reducers.InvokeChooseProfession(eventContext, args),
                Reducer.ChooseSpec args => Reducers.InvokeChooseSpec(eventContext, args),
                Reducer.ChooseTalent args => Reducers.InvokeChooseTalent(eventContext, args),
                Reducer.CitySeed args => Reducers.InvokeCitySeed(eventContext, args),
                Reducer.ClaimStarterKit args => Reducers.InvokeClaimStarterKit(eventContext, args),
                Reducer.ClassSeed args => Reducers.InvokeClassSeed(eventContext, args),
                Reducer.ClearLetters args => Reducers.InvokeClearLetters(eventContext, args),
                Reducer.CraftAid args => Reducers.InvokeCraftAid(eventContext, args),
                Reducer.CraftRecipe args => Reducers.InvokeCraftRecipe(eventContext, args),
                Reducer.CreateCharacter args => Reducers.InvokeCreateCharacter(eventContext, args),
                Reducer.CreatureSeed args => Reducers.InvokeCreatureSeed(eventContext, args),
                Reducer.DailyFlavor args => Reducers.InvokeDailyFlavor(eventContext, args),
                Reducer.DeleteLetter args => Reducers.InvokeDeleteLetter(eventContext, args),
                Reducer.DonateCity args => Reducers.InvokeDonateCity(eventContext, args),
                Reducer.DonoReply args => Reducers.InvokeDonoReply(eventContext, args),
                Reducer.DragonSeed args => Reducers.InvokeDragonSeed(eventContext, args),
                Reducer.DuelAnswer args => Reducers.InvokeDuelAnswer(eventContext, args),
                Reducer.DuelChallenge args => Reducers.InvokeDuelChallenge(eventContext, args),
                Reducer.EnterFloor args => Reducers.InvokeEnterFloor(eventContext, args),
                Reducer.EnterPortal args => Reducers.InvokeEnterPortal(eventContext, args),
                Reducer.EquipItem args => Reducers.InvokeEquipItem(eventContext, args),
                Reducer.FishCast args => Reducers.InvokeFishCast(eventContext, args),
                Reducer.ForgeAwaken args => Reducers.InvokeForgeAwaken(eventContext, args),
                Reducer.ForgeItem args => Reducers.InvokeForgeItem(eventContext, args),
                Reducer.ForgetProfession args => Reducers.InvokeForgetProfession(eventContext, args),
                Reducer.ForgeUnlock args => Reducers.InvokeForgeUnlock(eventContext, args),
                Reducer.ForgeWeaponFx args => Reducers.InvokeForgeWeaponFx(eventContext, args),
                Reducer.GatherHerb args => Reducers.InvokeGatherHerb(eventContext, args),
                Reducer.GmClaimOwner args => Reducers.InvokeGmClaimOwner(eventContext, args),
                Reducer.GmClearSummons args => Reducers.InvokeGmClearSummons(eventContext, args),
                Reducer.GmForge args => Reducers.InvokeGmForge(eventContext, args),
                Reducer.GmForgeSummon args => Reducers.InvokeGmForgeSummon(eventContext, args),
                Reducer.GmGiveAll args => Reducers.InvokeGmGiveAll(eventContext, args),
                Reducer.GmGiveItem args => Reducers.InvokeGmGiveItem(eventContext, args),
                Reducer.GmGold args => Reducers.InvokeGmGold(eventContext, args),
                Reducer.GmHeal args => Reducers.InvokeGmHeal(eventContext, args),
                Reducer.GmImpersonate args => Reducers.InvokeGmImpersonate(eventContext, args),
                Reducer.GmRedeem args => Reducers.InvokeGmRedeem(eventContext, args),
                Reducer.GmSetCode args => Reducers.InvokeGmSetCode(eventContext, args),
                Reducer.GmSetHour args => Reducers.InvokeGmSetHour(eventContext, args),
                Reducer.GmSetLevel args => Reducers.InvokeGmSetLevel(eventContext, args),
                Reducer.GmSetWeather args => Reducers.InvokeGmSetWeather(eventContext, args),
                Reducer.GmSummonAll args => Reducers.InvokeGmSummonAll(eventContext, args),
                Reducer.GmSummonCreature args => Reducers.InvokeGmSummonCreature(eventContext, args),
                Reducer.Heartbeat32 args => Reducers.InvokeHeartbeat32(eventContext, args),
                Reducer.HeraldChallenge args => Reducers.InvokeHeraldChallenge(eventContext, args),
                Reducer.HouseRest args => Reducers.InvokeHouseRest(eventContext, args),
                Reducer.HouseStore args => Reducers.InvokeHouseStore(eventContext, args),
                Reducer.HouseTake args => Reducers.InvokeHouseTake(eventContext, args),
                Reducer.IgniteBrazier args => Reducers.InvokeIgniteBrazier(eventContext, args),
                Reducer.KalendurSeed args => Reducers.InvokeKalendurSeed(eventContext, args),
                Reducer.LeaveHouse args => Reducers.InvokeLeaveHouse(eventContext, args),
                Reducer.LeavePortal args => Reducers.InvokeLeavePortal(eventContext, args),
                Reducer.LoginAccount args => Reducers.InvokeLoginAccount(eventContext, args),
                Reducer.LootTomb args => Reducers.InvokeLootTomb(eventContext, args),
                Reducer.MineNode args => Reducers.InvokeMineNode(eventContext, args),
                Reducer.MovePlayer args => Reducers.InvokeMovePlayer(eventContext, args),
                Reducer.NpcReply args => Reducers.InvokeNpcReply(eventContext, args),
                Reducer.OpenChestAtSmith args => Reducers.InvokeOpenChestAtSmith(eventContext, args),
                Reducer.PartyAccept args => Reducers.InvokePartyAccept(eventContext, args),
                Reducer.PartyInviteName args => Reducers.InvokePartyInviteName(eventContext, args),
                Reducer.PartyKick args => Reducers.InvokePartyKick(eventContext, args),
                Reducer.PartyLeave args => Reducers.InvokePartyLeave(eventContext, args),
                Reducer.PayRent args => Reducers.InvokePayRent(eventContext, args),
                Reducer.PetOut args => Reducers.InvokePetOut(eventContext, args),
                Reducer.QuestAbandon args => Reducers.InvokeQuestAbandon(eventContext, args),
                Reducer.QuestAccept args => Reducers.InvokeQuestAccept(eventContext, args),
                Reducer.QuestSeed args => Reducers.InvokeQuestSeed(eventContext, args),
                Reducer.QuestTurnIn args => Reducers.InvokeQuestTurnIn(eventContext, args),
                Reducer.RaiseSkill args => Reducers.InvokeRaiseSkill(eventContext, args),
                Reducer.ReadLetters args => Reducers.InvokeReadLetters(eventContext, args),
                Reducer.RegisterAccount args => Reducers.InvokeRegisterAccount(eventContext, args),
                Reducer.RegisterBrain args => Reducers.InvokeRegisterBrain(eventContext, args),
                Reducer.RenameHouse args => Reducers.InvokeRenameHouse(eventContext, args),
                Reducer.RenamePet args => Reducers.InvokeRenamePet(eventContext, args),
                Reducer.RentHouse args => Reducers.InvokeRentHouse(eventContext, args),
                Reducer.RepairItem args => Reducers.InvokeRepairItem(eventContext, args),
                Reducer.RequestRespawn args => Reducers.InvokeRequestRespawn(eventContext, args),
                Reducer.RequestWelcome args => Reducers.InvokeRequestWelcome(eventContext, args),
                Reducer.ResetPassword args => Reducers.InvokeResetPassword(eventContext, args),
                Reducer.ResetSkills args => Reducers.InvokeResetSkills(eventContext, args),
                Reducer.ResetTalents args => Reducers.InvokeResetTalents(eventContext, args),
                Reducer.RestAtInn args => Reducers.InvokeRestAtInn(eventContext, args),
                Reducer.SellItem args => Reducers.InvokeSellItem(eventContext, args),
                Reducer.SendChat args => Reducers.InvokeSendChat(eventContext, args),
                Reducer.SetAuthSecret args => Reducers.InvokeSetAuthSecret(eventContext, args),
                Reducer.SetFlair args => Reducers.InvokeSetFlair(eventContext, args),
                Reducer.SetHouseAutoPay args => Reducers.InvokeSetHouseAutoPay(eventContext, args),
                Reducer.SetLookExtras args => Reducers.InvokeSetLookExtras(eventContext, args),
                Reducer.SetMount args => Reducers.InvokeSetMount(eventContext, args),
                Reducer.SetName args => Reducers.InvokeSetName(eventContext, args),
                Reducer.SetStyle args => Reducers.InvokeSetStyle(eventContext, args),
                Reducer.SetupWorldV2 args => Reducers.InvokeSetupWorldV2(eventContext, args),
                Reducer.SetupWorldV3 args => Reducers.InvokeSetupWorldV3(eventContext, args),
                Reducer.SetupWorldV4 args => Reducers.InvokeSetupWorldV4(eventContext, args),
                Reducer.SetupWorldV5 args => Reducers.InvokeSetupWorldV5(eventContext, args),
                Reducer.SetupWorldV6 args => Reducers.InvokeSetupWorldV6(eventContext, args),
                Reducer.SpendStatPoint args => Reducers.InvokeSpendStatPoint(eventContext, args),
                Reducer.TalkToNpc args => Reducers.InvokeTalkToNpc(eventContext, args),
                Reducer.TradeAnswer args => Reducers.InvokeTradeAnswer(eventContext, args),
                Reducer.TradeOfferItem args => Reducers.InvokeTradeOfferItem(eventContext, args),
                Reducer.UnbindCharacter args => Reducers.InvokeUnbindCharacter(eventContext, args),
                Reducer.UnequipItem args => Reducers.InvokeUnequipItem(eventContext, args),
                Reducer.UseAbility args => Reducers.InvokeUseAbility(eventContext, args),
                Reducer.UseClassArt args => Reducers.InvokeUseClassArt(eventContext, args),
                Reducer.UseDefense args => Reducers.InvokeUseDefense(eventContext, args),
                Reducer.UseItem args => Reducers.InvokeUseItem(eventContext, args),
                Reducer.WelcomeReply args => Reducers.InvokeWelcomeReply(eventContext, args),
                _ => throw new ArgumentOutOfRangeException("Reducer", $"Unknown reducer {reducer}")
            };
        }

        /// <summary>
        /// Each call returns a new builder bound to this connection, so separate builders do not
        /// share configuration. The target-typed new creates the SubscriptionBuilder type, which
        /// this method shares its name with.
        /// </summary>
        public SubscriptionBuilder SubscriptionBuilder() => new(this);

        /// <summary>
        /// The event has no field of its own. Adding and removing handlers act directly on
        /// Reducers.InternalOnUnhandledReducerError, so handlers registered through either name end
        /// up in the same list. Handlers receive the reducer event context together with the
        /// exception.
        /// </summary>
        public event Action<ReducerEventContext, System.Exception>? OnUnhandledReducerError
        {
            // Adding a handler here combines it into the Reducers-owned handler list.
            add => Reducers.InternalOnUnhandledReducerError += value;
            // Removing a handler takes it out of that same Reducers-owned list, so handlers must
            // be removed through this event or through Reducers, as they are one list.
            remove => Reducers.InternalOnUnhandledReducerError -= value;
        }
    }
}
