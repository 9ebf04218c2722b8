/*
 * Builds and fires battle skills for cards. Each creator turns a DB Skill row into a CardSkill
 * through one of its Create* setup calls, then runs every SkillEffectList entry in order through
 * ExecuteSkillEffect, passing the effect index and a level. Start-of-battle creators skip skills
 * whose conditions are event timings; those are left to the CreateTimingPassiveSkill overloads.
 * Conditions are checked by instantiating the class named by each eSKCONDITION value through
 * reflection. Count-execute active skills park a record in the card's ListActCountExeSkill, which
 * CreateActiveEffectCountExecuteSkillEffect later consumes and removes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
/*--------------------------------------------------------------------
 *    class declaration
--------------------------------------------------------------------*/
public class BattleSkillManager : MonoBehaviour 
{
    public const int        c_nStrikerJobSkill      = 901;
    public const int        c_nAttackerJobSkill1    = 911;
    public const int        c_nAttackerJobSkill2    = 912;
    public const int        c_nAssistorJobSkill     = 921;
    public const int        c_nDefenderJobSkill1    = 931;
    public const int        c_nDefenderJobSkill2    = 932;
    public const int        c_nLeaderJobSkill1      = 941;
    public const int        c_nLeaderJobSkill2      = 942;

    /// <summary>
    /// Single skill ID that both affection creators use for every card; the card's affection value,
    /// not this row, supplies the level.
    /// </summary>
    public const int        c_nTeamAffectionSkill   = 961;

    /// <summary>
    /// Skill ID that CreatePVPAceSkill looks up and fires through the ace card it is given, instead
    /// of that card's own ace skill.
    /// </summary>
    private const int       c_nPVPSkill             = 799001;           // PVP 에이스 스킬

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; several methods here call through Instance rather
    /// than this, which reaches the same object while it is alive. A second component's Awake would
    /// overwrite it.
    /// </summary>
    static public BattleSkillManager Instance = null;
    /// <summary>
    /// Created empty in Awake and only read by this class: IsExecuteSkillShow filters it by owner,
    /// and IsSkillExecuting looks in it for a given Card object.
    /// </summary>
    public List<CardSkill>  CardActiveSkillList;

    public GameObject       SkillEffectHPPrefab;
    public GameObject       SkillEffectNotHPPrefab;

/*--------------------------------------------------------------------
 *    initialization & finalization methods
--------------------------------------------------------------------*/
    // Use this for initialization

    void Awake()
    {
        // Assigning here, before other components' Start methods run, lets code that reaches this
        // manager through Instance find it and its list already set up.
        Instance                = this;
        CardActiveSkillList     = new List<CardSkill>();
    }

    void OnDestroy()
    {
        // Cleared so code that reads Instance does not reach this component after it is destroyed.
        Instance = null;
    }
/*--------------------------------------------------------------------
 *    Actions
--------------------------------------------------------------------*/    
    public bool  IsValidCreatePassiveProbability( int nSkillIndex, int nSkillLevel )
    {
        // The next line dereferences the row without a null check, so nSkillIndex must name an
        // existing skill.
        Skill skillData         = SingletonBehaviour<DBManager>.Instance.GetSkill( nSkillIndex );
        // Chance grows linearly with level: base plus (level - 1) times growth, both stored as
        // fractions, then scaled by 100 and truncated. Example: base 0.25, growth 0.125, level 3
        // gives (0.25 + 2 * 0.125) * 100 = 50; level 1 uses the base alone.
        int   nProbability      = (int)( ( skillData.Sk_Success_Per + ( ( nSkillLevel - 1 ) * skillData.Sk_Success_Per_Growth  ) ) * 100.0f );

        // The truncated whole number and a range of 100 are handed to Util.IsSuccessProbability
        // for the roll.
        return Util.IsSuccessProbability( 100, nProbability );
    }

    public void CreateBattleAceSkill( User player )
    {        
        // Nothing happens unless the player has an ace card whose own ace skill is present and of
        // type ace.
        Card ace = player.GetAceCard();
        if( ace == null ||
            ace.data.AceSkill == null ||
            ace.data.AceSkill.Sk_Type != eSkType.ace ) return;

        // Passes the card's own ace skill; the match and PVP variants reuse CreateAceSkill with a
        // skill taken from elsewhere.
        CreateAceSkill( ace, ace.data.AceSkill, player );
    }
    
    // PVP 전극에서 상대방 에이스 스킬을 발동시키기 위해 만든 명령어
    public void CreateBattleAceSkillByMatch( User player, int MatchAceSkillId )
    {
        // The skill comes from the given ID rather than from the player's ace card, so the effects
        // use that skill's data but are attributed to this player's ace card.
        Skill   matchAceSkillData   = SingletonBehaviour<DBManager>.Instance.GetSkill( MatchAceSkillId );
        if( matchAceSkillData == null ||
            matchAceSkillData.Sk_Type != eSkType.ace )
            return;

        Card ace = player.GetAceCard();
        // Without an ace card there is no card to create the skill on, so nothing happens.
        if( ace == null ) return;

        
        CreateAceSkill( ace, matchAceSkillData, player );
    }
    
    /// <summary>
    /// Shared by the ace, match ace, friend ace and PVP paths: it builds the CardSkill and fires
    /// its effects at once, with no condition check and no chance roll.
    /// </summary>
    public void CreateAceSkill( Card CardInfo, Skill SkillData, User OwnUser )
    {
        // CreateAceSkill on CardSkill fills SkillEffectList from the skill row; the list must be
        // built before the loop below runs it.
        CardSkill cs    = new CardSkill( );
        cs.CreateAceSkill( CardInfo, SkillData, OwnUser );
			
        // Ace skills execute at level 1 whatever level the card holds.
        const int nAceSkillLevel = 1;

        for( int i = 0; i < cs.SkillEffectList.Count; i ++ )
        {
            // Effects run in list order; ExecuteSkillEffect receives each entry's index alongside
            // the level.
            cs.SkillEffectList[ i ].ExecuteSkillEffect( cs, i, nAceSkillLevel );
        }
    }
    
    /// <summary>
    /// Fires the ace skill of the friend card held by the player, gated by the battle's friend
    /// record.
    /// </summary>
    public void CreateBattleFriendAceSkill( User player )
    {
        // No friend, or a friend in the ADVENTURER state, means no friend ace skill.
        if( Singleton<BattleInfo>.Instance.Friend == null ||
            Singleton<BattleInfo>.Instance.Friend.State == FriendInfo.FriendState.ADVENTURER )
            return;
        
        // The friend card is read from the player, so the effects are owned by that same player.
        Card FriendCard = player.GetFriendCard();
        if( FriendCard == null ||
            FriendCard.data.AceSkill == null ||
            FriendCard.data.AceSkill.Sk_Type != eSkType.ace )
            return;

        CreateAceSkill( FriendCard, FriendCard.data.AceSkill, player );
    }

    /// <summary>
    /// Builds an active skill cast by a battle card. Either its effects fire now, or, for a
    /// count-execute skill, a pending record is stored on the card for later firing.
    /// </summary>
    public void CreateBattleActiveSkill( BattleCard BattleCardInfo, Skill SkillData, User OwnUser )
    {
        // Only active-type rows are built here; other types return before touching the card.
        if( SkillData.Sk_Type != eSkType.active ) return;

        CardSkill cs = new CardSkill();
        cs.CreateActiveSkill( BattleCardInfo.m_CardInfo, SkillData, OwnUser );

        // Slot 0 of the card's specialised skill levels is the active skill's level, the same slot
        // CreateActiveEffectCountExecuteSkillEffect reads when the stored record fires.
        int nSkillLevel = BattleCardInfo.m_CardInfo.GetSpecializeSkillLv( 0 );
        // Ordinary active skills fire immediately. A card whose active skill has condition1
        // SK_Con_ActiveCountExecute instead stores a record that fires later, on matching actions.
        if( !IsHaveActiveEffectCountExecuteSkill( BattleCardInfo.m_CardInfo ) )
        {
            for( int i = 0; i < cs.SkillEffectList.Count; i++ )
            {
                cs.SkillEffectList[i].ExecuteSkillEffect( cs, i, nSkillLevel );
            }
        }
        else
        {
			// Clearing first keeps at most one pending record per card, so recasting replaces the
			// earlier count instead of stacking it.
			BattleCardInfo.m_CardInfo.ListActCountExeSkill.Clear();
			
            ActiveCountExeSkill skillData = new ActiveCountExeSkill();
            skillData.SkillId       = cs.SkillId;
            // Sk_Count is how many firings the record allows;
            // CreateActiveEffectCountExecuteSkillEffect subtracts one per firing and removes the
            // record at zero. Example: count 3 fires on three matching actions.
            skillData.SkillCount    = SkillData.Sk_Count;
            skillData.SkillLevel    = nSkillLevel;
            // Round tick and ATB are captured from the battle and from the built CardSkill at the
            // moment of casting.
            skillData.CreateTime    = BattlePlayManager.Instance.m_nRoundTick;
            skillData.LiveATB       = cs.LivedATB;

			BattleCardInfo.m_CardInfo.ListActCountExeSkill.Add( skillData );
        }
    }

    /// <summary>
    /// Same flow as CreateBattleActiveSkill, but immediate effects run against the caller's
    /// TargetList through the targeted ExecuteSkillEffect overload.
    /// </summary>
    public void CreateBattleActiveSkillTarget( BattleCard BattleCardInfo, Skill SkillData, User OwnUser, List<Card> TargetList )
    {
        CardSkill cs = new CardSkill();
        cs.CreateActiveSkill( BattleCardInfo.m_CardInfo, SkillData, OwnUser );

        int nSkillLevel = BattleCardInfo.m_CardInfo.GetSpecializeSkillLv( 0 );
        if(!IsHaveActiveEffectCountExecuteSkill( BattleCardInfo.m_CardInfo ) )
        {
            for( int i = 0; i < cs.SkillEffectList.Count; i++ )
            {
                // The targeted overload takes TargetList, so the caller decides which cards are
                // hit.
                cs.SkillEffectList[i].ExecuteSkillEffect( cs, TargetList, i, nSkillLevel );
            }
        }
        else
        {
			// As in CreateBattleActiveSkill, the card keeps at most one pending record.
			BattleCardInfo.m_CardInfo.ListActCountExeSkill.Clear();
			
            ActiveCountExeSkill skillData = new ActiveCountExeSkill();
            skillData.SkillId       = cs.SkillId;
            skillData.SkillCount    = SkillData.Sk_Count;
            skillData.CreateTime    = BattlePlayManager.Instance.m_nRoundTick;
            skillData.LiveATB       = cs.LivedATB;

            BattleCardInfo.m_CardInfo.ListActCountExeSkill.Add( skillData );
        }
    }

    public bool IsTargetActiveSkill( Skill SkillData )
    {
        // Sk_Target_Section is cast straight to eSKTARGET; only the enemy-target and owner-target
        // sections return true, and every other section returns false.
        eSKTARGET eSkTarget = (eSKTARGET)SkillData.Sk_Target_Section;

        if( eSkTarget == eSKTARGET.SK_Tar_EnemyTarget ||
            eSkTarget == eSKTARGET.SK_Tar_OwnerTarget )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Creates the start-of-battle passives of every card the user holds, each passing its own
    /// filters and chance roll independently.
    /// </summary>
    public void CreateBattlePassiveSkill( User OwnUser, int nMatchDBSkillLevel = 0 )
    {
        // Each card's character skill slots are read from index 1 upward; slot 0 is the one the
        // active-skill paths read.
        for( int nCardIndex = 0; nCardIndex < OwnUser.m_CardList.Count; nCardIndex ++ )
        {
            Card card = OwnUser.GetCard( nCardIndex );
            for( int nSkillIndex = 1; nSkillIndex < card.data.CharInfo.Skill_IDs.Length; nSkillIndex ++ )
            {
                // A zero ID marks an empty slot.
                if( card.data.CharInfo.Skill_IDs[ nSkillIndex ] == 0 )
                    continue;
                
                Skill passiveSkillData  = SingletonBehaviour<DBManager>.Instance.GetSkill( card.data.CharInfo.Skill_IDs[ nSkillIndex ] );
                if( passiveSkillData == null )
                    continue;

                if( passiveSkillData.Sk_Type != eSkType.passive )
                    continue;

                // A level of 0 skips the slot; any other level feeds both the chance roll and the
                // effects below.
                int     nSkillLevel = card.GetSpecializeSkillLv( nSkillIndex );
                if( nSkillLevel == 0 )
                    continue;

                eSKCONDITION    eSkCondition1   = (eSKCONDITION)passiveSkillData.Sk_condition1;
                eSKCONDITION    eSkCondition2   = (eSKCONDITION)passiveSkillData.Sk_condition2;

                // Skills keyed to an in-battle event under either condition are left to the
                // CreateTimingPassiveSkill overloads, so they are not applied here as well.
                if( IsTimingCheckAceAndPassive( eSkCondition1 ) ||
                    IsTimingCheckAceAndPassive( eSkCondition2 ) )
                    continue;
                
                // Tick-based passives repeat on a round interval and are excluded here; only
                // condition1 is checked for this.
                if( Instance.IsIncreaseByTickPassiveSkill( eSkCondition1 ) )
                    continue;

                // Each surviving skill gets one chance roll; a failure drops it for this call.
                if( !Instance.IsValidCreatePassiveProbability( passiveSkillData.Sk_ID, nSkillLevel  ) )
                    continue;

                CardSkill cs = new CardSkill();
                cs.CreatePassiveSkill( card, passiveSkillData, OwnUser  );

                for( int nEffectIndex = 0; nEffectIndex < cs.SkillEffectList.Count; nEffectIndex ++ )
                {
                    // Effects run at the level this card has for the slot.
                    cs.SkillEffectList[ nEffectIndex ].ExecuteSkillEffect( cs, nEffectIndex, nSkillLevel  );
                }
            }
        }
    }
    
    /// <summary>
    /// Creates the start-of-battle item skills carried by every spirit stone on every card of the
    /// user.
    /// </summary>
    public void CreateBattleSpiritStonesSkill( User OwnUser )
    {
        for( int nCardIndex = 0; nCardIndex < OwnUser.m_CardList.Count; nCardIndex ++ )
        {
            Card card = OwnUser.GetCard( nCardIndex );
            // Slots run up to MaxSpiritStoneSlotCnt; empty slots and stones without item data are
            // skipped.
            for( int nStoneSlot = 0; nStoneSlot < card.data.MaxSpiritStoneSlotCnt; nStoneSlot ++ )
            {
                SpiritStone spiritStone = card.data.GetSpiritStone( nStoneSlot );
                if( spiritStone == null )               continue;
                if( spiritStone.ItemInfo == null )      continue;

                // A stone can carry several skills, each with its own level taken from its
                // SkillLevel entry rather than from the stone.
                foreach( SkillLevel sl in spiritStone.SkillLevels )
                {
                    int     nSkillLevel = sl.Level;
                    Skill   skillData   = sl.SkillData;
                    if( skillData == null )
                        continue;

                    // Stone skills must be of type item; other types on a stone are ignored here.
                    if( skillData.Sk_Type != eSkType.item )
                        continue;
                    
                    if( nSkillLevel == 0 )
                        continue;
                    
                    eSKCONDITION    eSkCondition1   = (eSKCONDITION)skillData.Sk_condition1;
                    eSKCONDITION    eSkCondition2   = (eSKCONDITION)skillData.Sk_condition2;
    
                    // Event-timed stone skills are left to CreateTimingSpiritStoneSkill. Unlike
                    // the card passive path, no tick-condition check is made here.
                    if( IsTimingCheckAceAndPassive( eSkCondition1 ) ||
                        IsTimingCheckAceAndPassive( eSkCondition2 ) )
                        continue;
    
                    if( !Instance.IsValidCreatePassiveProbability( skillData.Sk_ID, nSkillLevel  ) )
                        continue;

                    CardSkill cs = new CardSkill();
                    // The stone's item ID is handed to CreateSpiritStoneSkill along with the card.
                    cs.CreateSpiritStoneSkill( card, skillData, OwnUser, spiritStone.ItemInfo.It_ID );
					
                    for( int nEffectIndex = 0; nEffectIndex < cs.SkillEffectList.Count; nEffectIndex ++ )
                    {
                        cs.SkillEffectList[ nEffectIndex ].ExecuteSkillEffect( cs, nEffectIndex, nSkillLevel  );
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Creates the start-of-battle job skills of every card the player holds.
    /// </summary>
    public void CreateBattleJobSkill( User player )
    {
        // No job skills are created while a tutorial instance exists; the timing job paths and the
        // affection and arena creators follow the same rule.
        if( TutorialManager.CreateInstance )    return;

        for( int nCardIndex = 0; nCardIndex < player.m_CardList.Count; nCardIndex ++ )
        {
            Card card = player.GetCard( nCardIndex );
            // ListJobSkillList holds skill IDs that are looked up one by one; missing rows and
            // rows not of type job are skipped.
            for( int i = 0; i < card.ListJobSkillList.Count; i ++ )
            {
                int     nJobSkillId     = card.ListJobSkillList[ i ];
                Skill   skillData = SingletonBehaviour<DBManager>.Instance.GetSkill( nJobSkillId );
                if( skillData == null )
                    continue;

                if( skillData.Sk_Type != eSkType.job )
                    continue;

                eSKCONDITION    eSkCondition1   = (eSKCONDITION)skillData.Sk_condition1;
                eSKCONDITION    eSkCondition2   = (eSKCONDITION)skillData.Sk_condition2;

                // Event-timed job skills go to CreateTimingCardJobSkill instead.
                if( IsTimingCheckAceAndPassive( eSkCondition1 ) ||
                    IsTimingCheckAceAndPassive( eSkCondition2 ) )
                    continue;

                CardSkill cs = new CardSkill();
                cs.CreateJobSkill( card, skillData, player );
				
                for( int nEffectIndex = 0; nEffectIndex < cs.SkillEffectList.Count; nEffectIndex ++ )
                {
                    // Job skills have no chance roll and no level of their own: every qualifying
                    // one fires at level 1.
                    cs.SkillEffectList[ nEffectIndex ].ExecuteSkillEffect( cs, nEffectIndex, 1  );
                }
            }
        }
    }
    
    /// <summary>
    /// Applies the shared affection skill to each of the player's cards, scaled by that character's
    /// affection.
    /// </summary>
    public void CreateBattleTeamAffectionSkill( User player )
    {
        if( TutorialManager.CreateInstance )    return;
        
        for( int nCardIndex = 0; nCardIndex < player.m_CardList.Count; nCardIndex ++ )
        {
            Card card = player.GetCard( nCardIndex );
            
            // Affection is read per character number from the local player's assets; no record, or
            // a love of 0, means no skill for that card.
            BasicTeamAffection  basicAffection  = SingletonBehaviour<PlayerAssetManager>.Instance.GetBasicTeamAffection( card.data.CharInfo.Ch_Number );
            if( basicAffection == null )
                continue;
            
            if( basicAffection.love == 0 )
                continue;
            
            // The love value becomes the skill level. Example: love 4 runs every effect of the
            // affection skill at level 4.
            int     nSkillLevel     = basicAffection.love;
            Skill   skillData       = SingletonBehaviour<DBManager>.Instance.GetSkill( c_nTeamAffectionSkill );
            // The shared row must be of type love; the check repeats for each card although the
            // row is the same each time.
            if( skillData.Sk_Type != eSkType.love )
                continue;

            CardSkill cs = new CardSkill();
            cs.CreateTeamAffectionSkill( card, skillData, player );

            for( int nEffectIndex = 0; nEffectIndex < cs.SkillEffectList.Count; nEffectIndex ++ )
            {
                cs.SkillEffectList[ nEffectIndex ].ExecuteSkillEffect( cs, nEffectIndex, nSkillLevel  );
            }
        }
    }
    
    /// <summary>
    /// Rival counterpart of CreateBattleTeamAffectionSkill, creating the same shared skill on the
    /// rival's cards.
    /// </summary>
    public void CreateRivalBattleTeamAffectionSkill( User RivalPlayer )
    {
        if( TutorialManager.CreateInstance )    return;
        
        for( int nCardIndex = 0; nCardIndex < RivalPlayer.m_CardList.Count; nCardIndex ++ )
        {
            Card card = RivalPlayer.GetCard( nCardIndex );
            
            // The rival's affection comes from the card data itself instead of the local player's
            // assets; zero or negative values skip the card.
            if( card.data.RivalCardLove <= 0  )
                continue;
            
            int     nSkillLevel     = card.data.RivalCardLove;
            Skill   skillData       = SingletonBehaviour<DBManager>.Instance.GetSkill( c_nTeamAffectionSkill );
            if( skillData.Sk_Type != eSkType.love )
                continue;

            CardSkill cs = new CardSkill();
            cs.CreateTeamAffectionSkill( card, skillData, RivalPlayer );

            for( int nEffectIndex = 0; nEffectIndex < cs.SkillEffectList.Count; nEffectIndex ++ )
            {
                cs.SkillEffectList[ nEffectIndex ].ExecuteSkillEffect( cs, nEffectIndex, nSkillLevel  );
            }
        }
    }
    
    /// <summary>
    /// Creates an arena bonus buff on the player's ace card, chosen by the arena victory count.
    /// </summary>
    public void CreateArenaBuffSkill( User player )
    {
        if( TutorialManager.CreateInstance )    return;

        // 선공 승수가 없으면 만들지 않는다.
        if( Singleton<PVPArenaManager>.Instance.Victories == 0 ) return;
        
        // The buff is created on the ace card, so no ace means no buff.
        Card aceCard = player.GetAceCard();
        if( aceCard == null )
            return;

        // 아레나 리셋이 된 이후 선공승수가 마스터 최대 승수보다 높아졌을 때에 대한 처리
        ArenaBonus  arenaBonus  = SingletonBehaviour<DBManager>.Instance.GetMaxArenaBonus();
        // Clamps the lookup key to the highest bonus key. Example: max key 10 and 14 victories
        // gives key 10; 4 victories gives key 4.
        int         nKey        = arenaBonus.Key > Singleton<PVPArenaManager>.Instance.Victories ? Singleton<PVPArenaManager>.Instance.Victories : arenaBonus.Key;
        // If GetArenaBonus has no row for the clamped key, the null check below ends the method.
        arenaBonus              = SingletonBehaviour<DBManager>.Instance.GetArenaBonus( nKey );
        
        if( arenaBonus == null )
            return;

        // The bonus row names a buff skill ID; the buff fires once at level 1 on the ace card.
        int     skill_Id    = arenaBonus.AB_Bonus_Buff;
        Skill   skillData   = SingletonBehaviour<DBManager>.Instance.GetSkill( skill_Id );
        if( skillData == null )
            return;

        CardSkill cs = new CardSkill();
        cs.CreateArenaBuffSkill( aceCard, skillData, player );

        const int nSkillLevel = 1;
        for( int nEffectIndex = 0; nEffectIndex < cs.SkillEffectList.Count; nEffectIndex ++ )
        {
            cs.SkillEffectList[ nEffectIndex ].ExecuteSkillEffect( cs, nEffectIndex, nSkillLevel  );
        }
    }
    
    public bool IsExecuteSkillShow( eSTATE_BATTLESCENE SceneState )
    {
        bool      bShow     = false;
        // Filters the list to skills whose owner is the user player.
        var SkillList = from prop in CardActiveSkillList 
                        where prop.IsSkillOwnerUserPlayer() == true
                        select prop;
        
        foreach( CardSkill cs in SkillList )
        {
            // bShow turns true on the first such entry, so the result says whether any user-player
            // skill is in the list; an empty list gives false.
            bShow = true;
        }

        return bShow;
    }
    
    public bool IsSkillExecuting( Card CardInfo )
    {
        for( int i = 0; i < CardActiveSkillList.Count; i ++ )
        {
            CardSkill cs = CardActiveSkillList[ i ];
            // Compares by reference, so only the very Card object given matches, not another
            // object with equal data.
            if( System.Object.ReferenceEquals( cs.CardInfo, CardInfo ) == true )
                return true;
        }

        return false;
    }
    
    public bool CalcProbabilitySkillCreate( Card CardInfo, Skill SkillData )
    {
        // The chance comes from the card's MainSkLv, not from a level passed in.
        float   fProbability    = GetSkillProbability( CardInfo, SkillData );

        // The fraction is scaled to a whole number out of 100 and truncated before the roll, as in
        // IsValidCreatePassiveProbability.
        return Util.IsSuccessProbability( 100, (int)(fProbability * 100.0f) );
    }
    
    // 스킬 발동 확률 획득
    public float GetSkillProbability( Card CardInfo, Skill SkillData )
    {
        // Same linear formula as IsValidCreatePassiveProbability, returned as a fraction. Example:
        // base 0.25, growth 0.125, MainSkLv 3 gives 0.5.
        return SkillData.Sk_Success_Per + (SkillData.Sk_Success_Per_Growth * ( CardInfo.data.MainSkLv - 1 ));
    }
    
    /// <summary>
    /// Checks whether an active skill may be used by a battle card, judged by condition1 alone.
    /// </summary>
    public bool IsValidActiveCondition( Skill SkillData, BattleCard BattleSkillCard )
    {
        // A null skill counts as failed, so callers get false rather than an exception.
        if( SkillData == null )
            return false;
        
        SK_Con_Base SkCond  = null;
        // A zero condition1 means no restriction, and the result is true.
        if( SkillData.Sk_condition1 != 0 )
        {
            // The enum value's name is used as a type name: a class of exactly that name deriving
            // from SK_Con_Base must exist, or Type.GetType returns null and
            // Activator.CreateInstance throws. A new instance is made on every call.
            SkCond  = (SK_Con_Base)System.Activator.CreateInstance( System.Type.GetType( ((eSKCONDITION)SkillData.Sk_condition1).ToString( ) ) );
            // The active check receives the battle card, with no condition value.
            if( SkCond.IsValidActiveCondition( BattleSkillCard ) == false )
            {
                SkCond = null;
                return false;
            }
            SkCond  = null;
        }

        return true;
    }
    
    /// <summary>
    /// Passive gate used by every timing path: both conditions, when non-zero, must accept the
    /// card.
    /// </summary>
    public bool IsValidPassiveCondition( Skill SkillData, Card SkillCard )
    {
        if( SkillData == null )
            return false;
        
        SK_Con_Base SkCond  = null;
        if( SkillData.Sk_condition1 != 0 )
        {
            SkCond  = (SK_Con_Base)System.Activator.CreateInstance( System.Type.GetType( ((eSKCONDITION)SkillData.Sk_condition1).ToString( ) ) );
            // Passive checks pass the row's value for that condition, Sk_condition_value1 here and
            // Sk_condition_value2 for the second condition.
            if( SkCond.IsValidPassiveCondition( SkillCard, SkillData.Sk_condition_value1 ) == false )
            {
                SkCond = null;
                return false;
            }
            SkCond  = null;
        }

        // A failing condition1 returns before condition2 is ever built; zero conditions are
        // skipped.
        if( SkillData.Sk_condition2 != 0 )
        {
            SkCond  = (SK_Con_Base)System.Activator.CreateInstance( System.Type.GetType( ((eSKCONDITION)SkillData.Sk_condition2).ToString( ) ) );
            if( SkCond.IsValidPassiveCondition( SkillCard, SkillData.Sk_condition_value2 ) == false )
            {
                SkCond = null;
                return false;
            }
            SkCond  = null;
        }

        return true;
    }

    // 따로 스킬 사용 버튼을 누르지 않아도 Active 스킬 발동 이후 자동으로 플레이가 시작되어야 하는 스킬에 대한 처리
    // 주로 Command 스킬에 대한 처리
    public SK_Con_Base IsAutoPlayAfterActiveSkill( Skill SkillData, BattleCard BattleSkillCard )
    {
        // Returns the condition object itself so the caller can use it once auto-play is detected;
        // null means no skill, no condition1, or no auto-play.
        if( SkillData == null )
            return null;

        SK_Con_Base SkCond  = null;
        if( SkillData.Sk_condition1 != 0 )
        {
            // Same reflection rule as IsValidActiveCondition, applied only to condition1; the
            // battle card argument is not used.
            SkCond  = (SK_Con_Base)System.Activator.CreateInstance( System.Type.GetType( ((eSKCONDITION)SkillData.Sk_condition1).ToString( ) ) );
            if( SkCond.IsAutoPlayAfterActiveSkill() == true )
                return SkCond;
        }
        
        return null;
    }
    
    /// <summary>
    /// Decides by skill type whether a skill's card effect is shown.
    /// </summary>
    public bool IsSkillCardEffectShow( Skill SkillData )
    {
        if( SkillData == null )
            return false;

        // Passives show the effect only when condition1 is an event timing; ace skills never do;
        // every other type, active included, ends at true.
        if( SkillData.Sk_Type == eSkType.passive )
        {
            if( IsTimingCheckAceAndPassive( (eSKCONDITION)SkillData.Sk_condition1 ) == true )
                return true;
            else
                return false;
        }
        else if( SkillData.Sk_Type == eSkType.ace )
        {
            return false;
        }
        else if( SkillData.Sk_Type == eSkType.active )
        {
            // Passes a null battle card, which IsAutoPlayAfterActiveSkill accepts because it never
            // reads that argument; the call still instantiates the condition class by reflection.
            SK_Con_Base SkCond  = Instance.IsAutoPlayAfterActiveSkill( SkillData, null );
            if( SkCond != null ) // AutoPlay 여부 검사
                return true;
        }
        
        return true;
    }
    
    public bool  IsSkillEffectBuff( eSKEFFECT Type )
    {
        // Types in the first group count as buffs. The explicit debuff group and the default both
        // return false, so any type not in the first group is treated as not a buff.
        switch( Type )
        {
        case eSKEFFECT.SK_Eff_IncHP :
        case eSKEFFECT.SK_Eff_IncRateHP :
        case eSKEFFECT.SK_Eff_IncAtk :
        case eSKEFFECT.SK_Eff_IncRateAtk :
        case eSKEFFECT.SK_Eff_IncDef :
        case eSKEFFECT.SK_Eff_IncRateDef :
        case eSKEFFECT.SK_Eff_DecRateDamageToMe :
        case eSKEFFECT.SK_Eff_IncRateDamageToYou :
        case eSKEFFECT.SK_Eff_RecoveryHPByDamage :
        case eSKEFFECT.SK_Eff_PlusCritical :
        case eSKEFFECT.SK_Eff_IncRateMental :
        case eSKEFFECT.SK_Eff_IncRateActionSpeed :
        case eSKEFFECT.SK_Eff_IncRateCriticalChance :
        case eSKEFFECT.SK_Eff_IncRateCounterChance :
        case eSKEFFECT.SK_Eff_IncRateATB :
        case eSKEFFECT.SK_Eff_IncRateSpirits :
        case eSKEFFECT.SK_Eff_IncRateMaxHP :
        case eSKEFFECT.SK_Eff_IncRatePenetration :
        case eSKEFFECT.SK_Eff_IncRateCounterResist :
        case eSKEFFECT.SK_Eff_IncRateCriticalResist :
        case eSKEFFECT.SK_Eff_AddIncRateATKToGK :
        case eSKEFFECT.SK_Eff_OneMoreAction :
        case eSKEFFECT.SK_Eff_Over2IncRateATK :
        case eSKEFFECT.SK_Eff_IncATKByRatePASS :
        case eSKEFFECT.SK_Eff_DecRateDamageRedElement :
        case eSKEFFECT.SK_Eff_DecRateDamageBlueElement :
        case eSKEFFECT.SK_Eff_DecRateDamageGreenElement :
        case eSKEFFECT.SK_Eff_DecRateDamageYellowElement :
        case eSKEFFECT.SK_Eff_DecRateDamagePurpleElement :
        case eSKEFFECT.SK_Eff_IncRatePass :
        case eSKEFFECT.SK_Eff_IncRateSteal :
        case eSKEFFECT.SK_Eff_IncRateByPassEffect :
        case eSKEFFECT.SK_Eff_IncRateAtkSteal :
        case eSKEFFECT.SK_Eff_MinATB :
        case eSKEFFECT.SK_Eff_IncSpd :
        case eSKEFFECT.SK_Eff_IncMaxHP :
        case eSKEFFECT.SK_Eff_IncPass :
        case eSKEFFECT.SK_Eff_IncSteal :
        case eSKEFFECT.SK_Eff_IncAtkSteal :
        case eSKEFFECT.SK_Eff_PerPersonDecRateDamage :
        case eSKEFFECT.SK_Eff_IncRateDamageRedElement :
        case eSKEFFECT.SK_Eff_IncRateDamageBlueElement :
        case eSKEFFECT.SK_Eff_IncRateDamageGreenElement :
        case eSKEFFECT.SK_Eff_IncRateDamageYellowElement :
        case eSKEFFECT.SK_Eff_IncRateDamagePurpleElement :
        case eSKEFFECT.SK_Eff_IncRateALLAbility :
        case eSKEFFECT.SK_Eff_IncRateAtkStealEveryHPDec :
        case eSKEFFECT.SK_Eff_IncRateAtkStealEveryHP :
        case eSKEFFECT.SK_Eff_IncAtkStealEverySpd :
        case eSKEFFECT.SK_Eff_IncRateCriticalEverySpd :
        case eSKEFFECT.SK_Eff_IncAtkStealEveryDef :
        case eSKEFFECT.SK_Eff_IncAtkStealEveryMaxHP :
        case eSKEFFECT.SK_Eff_AbsorbSpirits :
        case eSKEFFECT.SK_Eff_AbsorbHP :
        case eSKEFFECT.SK_Eff_AbsorbRateHP :
        case eSKEFFECT.SK_Eff_AbsorbRateATB :
        case eSKEFFECT.SK_Eff_AbsorbRateATK :
        case eSKEFFECT.SK_Eff_IncRateReceiveHP :
        case eSKEFFECT.SK_Eff_IncRateStrengthenType :
        case eSKEFFECT.SK_Eff_IncRateSupportType :
        case eSKEFFECT.SK_Eff_IncRateDebuffType :
        case eSKEFFECT.SK_Eff_WeatherImmunity :
            return true;
        case eSKEFFECT.SK_Eff_DecAtk :
        case eSKEFFECT.SK_Eff_DecRateAtk :
        case eSKEFFECT.SK_Eff_DecDef :
        case eSKEFFECT.SK_Eff_DecRateDef :
        case eSKEFFECT.SK_Eff_DecRateMental :
        case eSKEFFECT.SK_Eff_DecRateActionSpeed :
        case eSKEFFECT.SK_Eff_DecRateCriticalChance :
        case eSKEFFECT.SK_Eff_DecRateCounterChance :
        case eSKEFFECT.SK_Eff_DecRateATB :
        case eSKEFFECT.SK_Eff_DecRateSpirits :
        case eSKEFFECT.SK_Eff_DecRateMaxHP :
        case eSKEFFECT.SK_Eff_BlackOut :
        case eSKEFFECT.SK_Eff_DecRatePass :
        case eSKEFFECT.SK_Eff_DecRateSteal :
        case eSKEFFECT.SK_Eff_DecRateAtkSteal :
        case eSKEFFECT.SK_Eff_DecSpd :
        case eSKEFFECT.SK_Eff_DecMaxHP :
        case eSKEFFECT.SK_Eff_DecPass :
        case eSKEFFECT.SK_Eff_DecSteal :
        case eSKEFFECT.SK_Eff_DecAtkSteal :
        case eSKEFFECT.SK_Eff_DecRateALLAbility :
        case eSKEFFECT.SK_Eff_DecHP :
        case eSKEFFECT.SK_Eff_DecRateHP :
        case eSKEFFECT.SK_Eff_IncRateDamageToMe :
        case eSKEFFECT.SK_Eff_DecRateByPassEffect :
        case eSKEFFECT.SK_Eff_DecRatePenetration :
        case eSKEFFECT.SK_Eff_DecRateCounterResist :
        case eSKEFFECT.SK_Eff_DecRateCriticalResist :
        case eSKEFFECT.SK_Eff_DecRateReceiveHP :
        case eSKEFFECT.SK_Eff_DecRateStrengthenType :
        case eSKEFFECT.SK_Eff_DecRateSupportType :
        case eSKEFFECT.SK_Eff_DecRateDebuffType :
        case eSKEFFECT.SK_Eff_IncRateNeedSpirits :
            return false;
        default:
            return false;
        }
    }

    // 이펙트에 표시되는 수치 형태 획득
    public string GetEffectValue( eSKEFFECT Type, float fValue )
    {
        // Starts empty; types not handled below leave it empty.
        string String = string.Empty;

        switch( Type )
        {
        case eSKEFFECT.SK_Eff_IncHP :               // 체력 증감
        case eSKEFFECT.SK_Eff_IncAtk :              // 공격 증감
        case eSKEFFECT.SK_Eff_IncDef :              // 수비 증감
        case eSKEFFECT.SK_Eff_RecoveryHPByDamage :  // 입힌 대미지의 X% HP 회복
        case eSKEFFECT.SK_Eff_IncRateATB :          // 최종 ATB X% 증감
        case eSKEFFECT.SK_Eff_IncAtkStealEverySpd : // 스피드의 X%만큼 공격스틸 증감
        case eSKEFFECT.SK_Eff_IncRateCriticalEverySpd : // 스피드의 X%만큼 크리티컬 증감
        case eSKEFFECT.SK_Eff_IncAtkStealEveryDef : // 수비의 X%만큼 공격스틸 증감
        case eSKEFFECT.SK_Eff_IncAtkStealEveryMaxHP :// 최대 체력의 X%만큼 공격스틸 증감
            // Flat values are shown as whole numbers truncated toward zero. Example: 12.7 shows as
            // 12 and -3.5 as -3.
            String = ( (int)fValue ).ToString();
            break;
        case eSKEFFECT.SK_Eff_IncRateHP :               // 체력 X% 증감
        case eSKEFFECT.SK_Eff_IncRateAtk :              // 공격 X% 증감
        case eSKEFFECT.SK_Eff_IncRateDef :              // 수비 X% 증감
        case eSKEFFECT.SK_Eff_IncRateDamageToYou :      // 상대에게 주는피해 X%증감
        case eSKEFFECT.SK_Eff_IncRateMental :           // 멘탈 X%증감
        case eSKEFFECT.SK_Eff_IncRateBallOwn :          // 볼 점유 X%증감
        case eSKEFFECT.SK_Eff_IncRateActionSpeed :      // 스피드 X%증감
        case eSKEFFECT.SK_Eff_IncRateCriticalChance :   // 크리티컬 X%증감
        case eSKEFFECT.SK_Eff_IncRateCounterChance :    // 파페이드 X% 증감
        case eSKEFFECT.SK_Eff_IncRateMaxHP :            // 최대 체력 X% 증감
        case eSKEFFECT.SK_Eff_IncRatePass :             // 패스 증감
        case eSKEFFECT.SK_Eff_IncRateSteal :            // 스틸 증감
        case eSKEFFECT.SK_Eff_IncRateByPassEffect :     // 패스 및 슈팅 스킬 능력 증감
        case eSKEFFECT.SK_Eff_IncRateAtkSteal :         // 공격스틸 증감
        case eSKEFFECT.SK_Eff_PerPersonDecRateDamage :  // 상대팀 플레이어 1명당 대미지 X% 감소
        case eSKEFFECT.SK_Eff_IncRateDamageRedElement : // 레드계열 스킬사용시 대미지 X% 증감
        case eSKEFFECT.SK_Eff_IncRateDamageBlueElement :// 블루계열 스킬사용시 대미지 X% 증감
        case eSKEFFECT.SK_Eff_IncRateDamageGreenElement :// 그린계열 스킬사용시 대미지 X% 증감
        case eSKEFFECT.SK_Eff_IncRateDamageYellowElement :// 옐로우계열 스킬사용시 대미지 X% 증감
        case eSKEFFECT.SK_Eff_IncRateDamagePurpleElement :// 퍼플계열 스킬사용시 대미지 X% 증감
        case eSKEFFECT.SK_Eff_IncRateALLAbility :       // 모든능력치 X% 증감
        case eSKEFFECT.SK_Eff_IncRateAtkStealEveryHPDec :// 스틸 소모 시 (현재체력 - 데미지수치)x(%수치 * 0.01)만큼스틸 증감
        case eSKEFFECT.SK_Eff_IncRateAtkStealEveryHP :  // 스틸 소모 시 현재체력 x(%수치 * 0.01)만큼스틸 증감
            // Rate values are stored as fractions and shown as percentages. Example: 0.25 becomes
            // 25%.
            String = ( fValue * 100.0f ).ToString( ) + "%";
            break;
        case eSKEFFECT.SK_Eff_DecAtk :                  // 공격 감소
        case eSKEFFECT.SK_Eff_DecDef :                  // 수비 감소
        case eSKEFFECT.SK_Eff_DecRateATB :              // 최종 ATB X% 감소
        case eSKEFFECT.SK_Eff_DecHP :                   // 체력 감소
            String = ( (int)fValue ).ToString( );
            break;
        case eSKEFFECT.SK_Eff_DecRateAtk :              // 공격 X%감소
        case eSKEFFECT.SK_Eff_DecRateDef :              // 수비 X%감소
        case eSKEFFECT.SK_Eff_DecRateDamageToMe :       // 상대에게 받는피해 X%감소
        case eSKEFFECT.SK_Eff_DecRateMental :           // 멘탈 X%감소
        case eSKEFFECT.SK_Eff_DecRateBallOwn :          // 볼 점유 X%감소
        case eSKEFFECT.SK_Eff_DecRateActionSpeed :      // 스피드 X%감소
        case eSKEFFECT.SK_Eff_DecRateCriticalChance :   // 크리티컬 X%감소
        case eSKEFFECT.SK_Eff_DecRateCounterChance :    // 파페이트 X%감소
        case eSKEFFECT.SK_Eff_DecRateMaxHP :            // 최대 체력 X%감소
        case eSKEFFECT.SK_Eff_DecRatePass :             // 패스 X%감소
        case eSKEFFECT.SK_Eff_DecRateSteal :            // 스틸 X%감소
        case eSKEFFECT.SK_Eff_DecRateAtkSteal :         // 공격스틸 X%감소
        case eSKEFFECT.SK_Eff_DecRateALLAbility :       // 모든 능력 X%감소
        case eSKEFFECT.SK_Eff_DecRateHP :               // 체력 x%감소
            String = ( fValue * 100.0f ).ToString() + "%";
            break;
        case eSKEFFECT.SK_Eff_IncRateSpirits :          // 투지 X% 증감
        case eSKEFFECT.SK_Eff_DecRateSpirits :          // 투지 X% 감소
        case eSKEFFECT.SK_Eff_IncAllPow :               // 능력치 전종목 증감
        case eSKEFFECT.SK_Eff_IncAllTec :               // 테크닉 전종목 증감
        case eSKEFFECT.SK_Eff_IncAllPhy :
        case eSKEFFECT.SK_Eff_IncAllSpd :
        default:
            break;
        }

        // Only positive values get a plus sign; negatives keep the minus from ToString and zero
        // gets none. Example: IncRateAtk 0.25 gives +25%. For types left empty above, a positive
        // value yields just a plus sign.
        if( fValue > 0 ) String = "+" + String;

        return String;
    }
    
    // 이펙트에 표시되는 타입 스프라이트 형태로 반환
    public string GetEffectTypeSpriteName( eSKEFFECT Type )
    {
        // Only HP and max HP effects have a sprite name; every other type returns an empty string.
        string EffectTypeSpriteString    = string.Empty;

        switch( Type )
        {
        // 체력 스프라이트
        case eSKEFFECT.SK_Eff_IncHP :
        case eSKEFFECT.SK_Eff_IncRateHP :
        case eSKEFFECT.SK_Eff_DecHP :
        case eSKEFFECT.SK_Eff_DecRateHP :
        case eSKEFFECT.SK_Eff_RecoveryHPByDamage :
            EffectTypeSpriteString = "txt_numSkill_hp";
            break;
        // 최대 체력 스프라이트
        case eSKEFFECT.SK_Eff_IncRateMaxHP :
        case eSKEFFECT.SK_Eff_DecRateMaxHP :
        case eSKEFFECT.SK_Eff_IncMaxHP :
        case eSKEFFECT.SK_Eff_DecMaxHP :
            EffectTypeSpriteString = "txt_numSkill_MaxHP";
            break;
        default:
            break;
        }

        return EffectTypeSpriteString;
    }
    
    /// <summary>
    /// True for the five active-action conditions and false for every other condition.
    /// </summary>
    public bool IsCommandSkill( eSKCONDITION condition )
    {
        switch( condition )
        {
        case eSKCONDITION.SK_Con_ActiveSteal :
        case eSKCONDITION.SK_Con_ActiveAttack :
        case eSKCONDITION.SK_Con_ActiveShoot :
        case eSKCONDITION.SK_Con_ActivePass :
        case eSKCONDITION.SK_Con_ActiveLongPass :
            return true;
        default:
            return false;
        }
    }
    
    public bool IsTimingCheckAceAndPassive( eSKCONDITION condition )
    {
        // Conditions that fire on a battle event. Creation at battle start skips skills with
        // these, leaving them to the timing paths, and IsSkillCardEffectShow shows passives that
        // use them.
        switch( condition )
        {
        case eSKCONDITION.SK_Con_CriticalAttack :       // 내가 크리티컬로 공격 했을 때
        case eSKCONDITION.SK_Con_CounterAttack :        // 내가 카운터로 공격 했을 때
        case eSKCONDITION.SK_Con_Steal :                // 내가 스틸로 공격했을 때
        case eSKCONDITION.SK_Con_Attack :               // 내가 공격 했을 때
        case eSKCONDITION.SK_Con_Shoot :                // 내가 슈팅 했을 때
        case eSKCONDITION.SK_Con_Pass :                 // 내가 패스 했을 때
        case eSKCONDITION.SK_Con_StartBonusATB :        // 시작 보너스 ATB 적용시
        case eSKCONDITION.SK_Con_EnableActiveSkill :    // active skill 발동 가능해실 때
        case eSKCONDITION.SK_Con_AtAttackToMe :         // 상대 팀 선수가 공격 했을 때
        case eSKCONDITION.SK_Con_AtAttackToYou :        // 아군 팀 선수가 공격 했을 때
        case eSKCONDITION.SK_Con_AtAttackedToMe :       // 상대 팀 선수에게 공격 당했을 때
        case eSKCONDITION.SK_Con_AtAttackedToYou :      // 내 선수 공격시
        case eSKCONDITION.SK_Con_AtYouDie :             // 아군 선수 죽었을 때
        case eSKCONDITION.SK_Con_SuccessAttack :        // 슈팅, 패스, 스틸 공격 성공 시
        case eSKCONDITION.SK_Con_AtAttack :             // 공격 진행 시
        case eSKCONDITION.SK_Con_AtAttacked :           // 공격 받을 시
        case eSKCONDITION.SK_Con_AttackedByAttack :     // 공격에 공격으로 상대함
        case eSKCONDITION.SK_Con_AttackedBySteal :      // 공격에 스틸로 상대함
        case eSKCONDITION.SK_Con_AtBlock :              // 슬라이딩, 헤더, 가드
        case eSKCONDITION.SK_Con_AtAction :             // 공격, 스틸, 슬라이딩, 헤더, 패스, 가드, 슈팅
            return true;
        default:
            return false;
        }
    }

    // 지정된 라운드에 발동하는 패시브 스킬인지 조사
    public bool IsIncreaseByTickPassiveSkill( eSKCONDITION condition )
    {
        // Only SK_Con_IncByTick counts; CreateTickWeatherSkill handles such skills on a round
        // interval through IsPossibleCreateTickPassiveSkill.
        switch( condition )
        {
        case eSKCONDITION.SK_Con_IncByTick :
            return true;
        }

        return false;
    }

    /// <summary>
    /// True when any skill source of the card reacts to an attack, by either of the two
    /// attack-timing conditions.
    /// </summary>
    public bool IsValidAtAttackPassiveSkill( Card CardInfo )
    {
        // Scans three sources in turn, character slots from 1, spirit stone skills, then job
        // skills, returning true at the first condition1 that matches; a card with none returns
        // false.
        for( int nSkillIndex = 1; nSkillIndex < CardInfo.data.CharInfo.Skill_IDs.Length; nSkillIndex ++ )
        {
            if( CardInfo.data.CharInfo.Skill_IDs[ nSkillIndex ] == 0 )
                continue;

            // The skill is read from the card's specialised skill for the slot, rather than from
            // the DB by ID as CreateBattlePassiveSkill does.
            Skill   PassiveSkillData    = CardInfo.data.GetSpecializedSkill( nSkillIndex );
            int     nSkillLevel         = CardInfo.GetSpecializeSkillLv( nSkillIndex );
            if( nSkillLevel == 0 ) continue;

            eSKCONDITION    eSkCondition1   = (eSKCONDITION)PassiveSkillData.Sk_condition1;
            if( eSkCondition1 == eSKCONDITION.SK_Con_AtAttackToMe ||
                eSkCondition1 == eSKCONDITION.SK_Con_AtAttackToYou )
            {
                return true;
            }
        }
        
        for( int nStoneSlot = 0; nStoneSlot < CardInfo.data.MaxSpiritStoneSlotCnt; nStoneSlot ++ )
        {
            SpiritStone spiritStone = CardInfo.data.GetSpiritStone( nStoneSlot );
            if( spiritStone == null )               continue;
            if( spiritStone.ItemInfo == null )      continue;

            // Here a stone is skipped when the stone's own Lv is 0, rather than per skill level as
            // in the other scans.
            int nSkillLevel = spiritStone.Lv;
            if( nSkillLevel == 0 ) continue;

            foreach( SkillLevel sk in spiritStone.SkillLevels )
            {
                Skill           SkillData       = sk.SkillData;
                if( SkillData == null )
                    continue;

                eSKCONDITION    eSkCondition1   = (eSKCONDITION)SkillData.Sk_condition1;
                if( eSkCondition1 == eSKCONDITION.SK_Con_AtAttackToMe ||
                    eSkCondition1 == eSKCONDITION.SK_Con_AtAttackToYou )
                {
                    return true;
                }
            }
        }
            
        for( int i = 0; i < CardInfo.ListJobSkillList.Count; i ++ )
        {
            int     nJobSkillId     = CardInfo.ListJobSkillList[ i ];
            Skill   SkillData       = SingletonBehaviour<DBManager>.Instance.GetSkill( nJobSkillId );
            // Job skill rows are dereferenced directly, so each listed ID must exist in the DB.
            eSKCONDITION    eSkCondition1   = (eSKCONDITION)SkillData.Sk_condition1;
            if( eSkCondition1 == eSKCONDITION.SK_Con_AtAttackToMe ||
                eSkCondition1 == eSKCONDITION.SK_Con_AtAttackToYou )
            {
                return true;
            }
        }
        
        return false;
    }
    
    /// <summary>
    /// Same three-source scan as IsValidAtAttackPassiveSkill, for the two attacked-timing
    /// conditions.
    /// </summary>
    public bool IsValidAtAttackedPassiveSkill( Card CardInfo )
    {
        for( int nSkillIndex = 1; nSkillIndex < CardInfo.data.CharInfo.Skill_IDs.Length; nSkillIndex ++ )
        {
            if( CardInfo.data.CharInfo.Skill_IDs[ nSkillIndex ] == 0 )
                continue;

            // Character slots here are matched without a level check; stone skills below are
            // filtered by each SkillLevel's level.
            Skill   PassiveSkillData    = CardInfo.data.GetSpecializedSkill( nSkillIndex );
			
            eSKCONDITION    eSkCondition1   = (eSKCONDITION)PassiveSkillData.Sk_condition1;
            if( eSkCondition1 == eSKCONDITION.SK_Con_AtAttackedToMe ||
                eSkCondition1 == eSKCONDITION.SK_Con_AtAttackedToYou )
            {
                return true;
            }
        }
        
        for( int nStoneSlot = 0; nStoneSlot < CardInfo.data.MaxSpiritStoneSlotCnt; nStoneSlot ++ )
        {
            SpiritStone spiritStone = CardInfo.data.GetSpiritStone( nStoneSlot );
            if( spiritStone == null )               continue;
            if( spiritStone.ItemInfo == null )      continue;
			
            foreach( SkillLevel sk in spiritStone.SkillLevels )
            {
                int nSkillLevel = sk.Level;
                if( nSkillLevel == 0 ) continue;

                Skill           SkillData       = sk.SkillData;
                eSKCONDITION    eSkCondition1   = (eSKCONDITION)SkillData.Sk_condition1;
                if( eSkCondition1 == eSKCONDITION.SK_Con_AtAttackedToMe ||
                    eSkCondition1 == eSKCONDITION.SK_Con_AtAttackedToYou )
                {
                    return true;
                }
            }
        }

        for( int i = 0; i < CardInfo.ListJobSkillList.Count; i ++ )
        {
            int     nJobSkillId     = CardInfo.ListJobSkillList[ i ];
            Skill   SkillData       = SingletonBehaviour<DBManager>.Instance.GetSkill( nJobSkillId );
            eSKCONDITION    eSkCondition1   = (eSKCONDITION)SkillData.Sk_condition1;
            if( eSkCondition1 == eSKCONDITION.SK_Con_AtAttackedToMe ||
                eSkCondition1 == eSKCONDITION.SK_Con_AtAttackedToYou )
            {
                return true;
            }
        }
        
        return false;
    }
    
    /// <summary>
    /// General form of the two scans above: true when any source's condition1 equals the given
    /// condition, ignoring character slots and stone skills at level 0.
    /// </summary>
    public bool IsHavePassiveSkill( Card CardInfo, eSKCONDITION condition )
    {
        for( int nSkillIndex = 1; nSkillIndex < CardInfo.data.CharInfo.Skill_IDs.Length; nSkillIndex ++ )
        {
            if( CardInfo.data.CharInfo.Skill_IDs[ nSkillIndex ] == 0 )
                continue;

            int nSkillLevel = CardInfo.GetSpecializeSkillLv( nSkillIndex );
            if( nSkillLevel == 0 ) continue;

            Skill           eSkCondition2   = CardInfo.data.GetSpecializedSkill( nSkillIndex );
            eSKCONDITION    eSkCondition1   = (eSKCONDITION)eSkCondition2.Sk_condition1;
            if( (int)eSkCondition1 == (int)condition )
            {
                return true;
            }
        }
        
        for( int nStoneSlot = 0; nStoneSlot < CardInfo.data.MaxSpiritStoneSlotCnt; nStoneSlot ++ )
        {
            SpiritStone spiritStone = CardInfo.data.GetSpiritStone( nStoneSlot );
            if( spiritStone == null )               continue;
            if( spiritStone.ItemInfo == null )      continue;
			
            foreach( SkillLevel sk in spiritStone.SkillLevels )
            {
                int nSkillLevel = sk.Level;
                if( nSkillLevel == 0 ) continue;

                Skill           SkillData       = sk.SkillData;
                eSKCONDITION    eSkCondition1   = (eSKCONDITION)SkillData.Sk_condition1;
                if( eSkCondition1 == condition )
                {
                    return true;
                }
            }
        }
        
        for( int i = 0; i < CardInfo.ListJobSkillList.Count; i ++ )
        {
            int     nJobSkillId     = CardInfo.ListJobSkillList[ i ];
            Skill   SkillData       = SingletonBehaviour<DBManager>.Instance.GetSkill( nJobSkillId );
            eSKCONDITION    eSkCondition1   = (eSKCONDITION)SkillData.Sk_condition1;
            if( eSkCondition1 == condition )
            {
                return true;
            }
        }
        
        return false;
    }
    
    public void CreateTimingPassiveSkill( Card CardInfo, eSKCONDITION condition )
    {
        // Passive slots fire first, then stones, then job skills; each source rolls and fires on
        // its own, so one event can trigger several skills.
        CreateTimingCardPassiveSkill( CardInfo, condition );
        CreateTimingSpiritStoneSkill( CardInfo, condition );
        CreateTimingCardJobSkill( CardInfo, condition );
    }
    
    /// <summary>
    /// Fires every character passive whose condition1 matches the event, without a target list.
    /// </summary>
    void CreateTimingCardPassiveSkill( Card CardInfo, eSKCONDITION condition )
    {
        for( int nSkillIndex = 1; nSkillIndex < CardInfo.data.CharInfo.Skill_IDs.Length; nSkillIndex ++ )
        {
            if( CardInfo.data.CharInfo.Skill_IDs[ nSkillIndex ] == 0 )
                continue;

            // A slot's condition1 must match the event; the level, IsValidPassiveCondition on both
            // conditions and the chance roll then gate it, in that order.
            Skill           SkillData           = CardInfo.data.GetSpecializedSkill( nSkillIndex );
            eSKCONDITION    eSkCondition1       = (eSKCONDITION)SkillData.Sk_condition1;
            if( (int)eSkCondition1 == (int)condition )
            {
                int nSkillLevel = CardInfo.GetSpecializeSkillLv( nSkillIndex );
                if( nSkillLevel == 0 ) continue;
                
                if( IsValidPassiveCondition( SkillData, CardInfo ) == false )
                    continue;
                
                if( Instance.IsValidCreatePassiveProbability( SkillData.Sk_ID, nSkillLevel  ) == false )
                    continue;
                
                User user;
                // The owner is picked by side: the user player for the player's cards, the rival
                // player otherwise.
                if( CardInfo.IsUserPlayerCard() )   user = Singleton<BattleInfo>.Instance.UserPlayer;
                else                                user = Singleton<BattleInfo>.Instance.RivalPlayer;

                CardSkill cs = new CardSkill();
                cs.CreatePassiveSkill( CardInfo, SkillData, user  );

                for( int nEffectIndex = 0; nEffectIndex < cs.SkillEffectList.Count; nEffectIndex ++ )
                {
                    cs.SkillEffectList[ nEffectIndex ].ExecuteSkillEffect( cs, nEffectIndex, nSkillLevel  );
                }

                // After the effects run, the matching battle card, if one is on the panel, shows
                // its receive effect, and a passive log line records the card level and skill
                // level.
                BattleCard battleCard = CardPanelManager.Instance.GetBattleCard( user, CardInfo );
                if( battleCard != null )
                {
                    battleCard.ShowReceiveSkillEffectAtCreate();
                }
                
                BattleLogManager.Instance.CreateLog( CardInfo, user, eBATTLELOG.LOG_SkillPassive, SkillData.Sk_ID, CardInfo.data.Lv, nSkillLevel );
            }
        }
    }

    /// <summary>
    /// Mirrors CreateTimingCardPassiveSkill for spirit stone skills, using each SkillLevel's level
    /// and the stone's item ID.
    /// </summary>
    void CreateTimingSpiritStoneSkill( Card CardInfo, eSKCONDITION condition )
    {
        for( int nStoneSlot = 0; nStoneSlot < CardInfo.data.MaxSpiritStoneSlotCnt; nStoneSlot ++ )
        {
            SpiritStone spiritStone = CardInfo.data.GetSpiritStone( nStoneSlot );
            if( spiritStone == null )               continue;
            if( spiritStone.ItemInfo == null )      continue;

            foreach( SkillLevel sk in spiritStone.SkillLevels )
            {
                int nSkillLevel = sk.Level;
                // Stone skills are gated per SkillLevel entry; their log line uses LOG_SkillItem
                // instead of LOG_SkillPassive.
                if( nSkillLevel == 0 ) continue;

                Skill SkillData = sk.SkillData;
                eSKCONDITION    eSkCondition1       = (eSKCONDITION)SkillData.Sk_condition1;
                if( eSkCondition1 == condition )
                {
                    if( IsValidPassiveCondition( SkillData, CardInfo ) == false )
                        continue;
                    
                    if( Instance.IsValidCreatePassiveProbability( SkillData.Sk_ID, nSkillLevel  ) == false )
                        continue;

                    User user;
                    if( CardInfo.IsUserPlayerCard() )   user = Singleton<BattleInfo>.Instance.UserPlayer;
                    else                                user = Singleton<BattleInfo>.Instance.RivalPlayer;

                    CardSkill cs = new CardSkill();
                    cs.CreateSpiritStoneSkill( CardInfo, SkillData, user, spiritStone.ItemInfo.It_ID );

                    for( int nEffectIndex = 0; nEffectIndex < cs.SkillEffectList.Count; nEffectIndex ++ )
                    {
                        cs.SkillEffectList[ nEffectIndex ].ExecuteSkillEffect( cs, nEffectIndex, nSkillLevel  );
                    }
                    
                    BattleCard battleCard = CardPanelManager.Instance.GetBattleCard( user, CardInfo );
                    if( battleCard != null )
                    {
                        battleCard.ShowReceiveSkillEffectAtCreate();
                    }
                    BattleLogManager.Instance.CreateLog( CardInfo, user, eBATTLELOG.LOG_SkillItem, SkillData.Sk_ID, CardInfo.data.Lv, nSkillLevel );
                }
            }
        }
    }

    /// <summary>
    /// Job-skill stage of the untargeted timing path.
    /// </summary>
    void CreateTimingCardJobSkill( Card CardInfo, eSKCONDITION condition )
    {
        // Job skills are suppressed during the tutorial, as in CreateBattleJobSkill.
        if( TutorialManager.CreateInstance )    return;

        for( int i = 0; i < CardInfo.ListJobSkillList.Count; i ++ )
        {
            int     nJobSkillId     = CardInfo.ListJobSkillList[ i ];
            // Zero IDs are skipped in this overload; the targeted overload looks every ID up.
            if( nJobSkillId == 0 )  continue;

            Skill           SkillData           = SingletonBehaviour<DBManager>.Instance.GetSkill( nJobSkillId );
            eSKCONDITION    eSkCondition1       = (eSKCONDITION)SkillData.Sk_condition1;
            if( eSkCondition1 == condition )
            {
                // Job skills check conditions but skip the chance roll, fire at level 1, and
                // neither show a card effect nor write a log.
                if( IsValidPassiveCondition( SkillData, CardInfo ) == false )
                    continue;
                
                User user;
                if( CardInfo.IsUserPlayerCard() )   user = Singleton<BattleInfo>.Instance.UserPlayer;
                else                                user = Singleton<BattleInfo>.Instance.RivalPlayer;
                
                CardSkill cs = new CardSkill();
                cs.CreateJobSkill( CardInfo, SkillData, user );
                
                for( int nEffectIndex = 0; nEffectIndex < cs.SkillEffectList.Count; nEffectIndex ++ )
                {
                    cs.SkillEffectList[ nEffectIndex ].ExecuteSkillEffect( cs, nEffectIndex, 1  );
                }
            }
        }
    }

    // 패시브, 악세사리, 직업 스킬
    public void CreateTimingPassiveSkill( Card CardInfo, List<Card> TargetList, eSKCONDITION condition, bool bCheckException = false )
    {
        // The same TargetList object goes to all three sources and may be changed in place, so a
        // goalkeeper removed for one BlackOut skill stays removed for later sources and for the
        // caller.
        CreateTimingCardPassiveSkill( CardInfo, TargetList, condition, bCheckException );
        CreateTimingSpiritStoneSkill( CardInfo, TargetList, condition, bCheckException );
        CreateTimingCardJobSkill( CardInfo, TargetList, condition, bCheckException );
    }

    /// <summary>
    /// Targeted form of the passive stage: the same gates, plus optional OneMoreAction and BlackOut
    /// rules, with effects run on TargetList.
    /// </summary>
    void CreateTimingCardPassiveSkill( Card CardInfo, List<Card> TargetList, eSKCONDITION condition, bool bCheckException = false )
    {
        for( int nSkillIndex = 1; nSkillIndex < CardInfo.data.CharInfo.Skill_IDs.Length; nSkillIndex ++ )
        {
            if( CardInfo.data.CharInfo.Skill_IDs[ nSkillIndex ] == 0 )
                continue;

            Skill           SkillData           = CardInfo.data.GetSpecializedSkill( nSkillIndex );
            eSKCONDITION    eSkCondition1       = (eSKCONDITION)SkillData.Sk_condition1;
            if( (int)eSkCondition1 == (int)condition )
            {
                int nSkillLevel = CardInfo.GetSpecializeSkillLv( nSkillIndex );
                if( nSkillLevel == 0 ) continue;
                
                if( IsValidPassiveCondition( SkillData, CardInfo ) == false )
                    continue;
                
                if( Instance.IsValidCreatePassiveProbability( SkillData.Sk_ID, nSkillLevel  ) == false )
                    continue;
                
                User user;
                if( CardInfo.IsUserPlayerCard() )   user = Singleton<BattleInfo>.Instance.UserPlayer;
                else                                user = Singleton<BattleInfo>.Instance.RivalPlayer;

                // bCheckException turns on the OneMoreAction and BlackOut rules below; without it
                // every matching skill fires on the list as given.
                if( bCheckException )
                {
                    // 원모어는 대상의 스킬 위치가 사용자의 현재 포지션과 같을 때만 발동한다.
                    if( IsHaveSkillEffect( SkillData, eSKEFFECT.SK_Eff_OneMoreAction ) )
                    {
                        // Requires a non-empty list. The extra action is refused when the first
                        // target already has one or when its effect position differs from the
                        // owner's current position.
                        if( TargetList[ 0 ].HaveOneMoreAction ) continue;
                        if( (int)TargetList[ 0 ].eSkillEffPos != (int)user.m_CurrentPosition ) continue;
                    }
                    
                    // BlackOut 스킬 발동 시 타겟 리스트에서 GameKeeper 포지션을 제외한다.
                    if( IsHaveSkillEffect( SkillData, eSKEFFECT.SK_Eff_BlackOut ) )
                    {
                        for( int i = 0; i < TargetList.Count; i ++ )
                        {
                            // Removes goalkeeper cards from the shared list; if none are left the
                            // skill does not fire.
                            if( TargetList[ i ].IsGK )
                                TargetList.Remove( TargetList[ i ] );
                        }
                        
                        if( TargetList.Count == 0 ) continue;
                    }
                }

                CardSkill cs = new CardSkill();
                cs.CreatePassiveSkill( CardInfo, SkillData, user  );

                for( int nEffectIndex = 0; nEffectIndex < cs.SkillEffectList.Count; nEffectIndex ++ )
                {
                    // Effects run on the possibly reduced TargetList at this slot's level.
                    cs.SkillEffectList[ nEffectIndex ].ExecuteSkillEffect( cs, TargetList, nEffectIndex, nSkillLevel  );
                }
                
                BattleCard battleCard = CardPanelManager.Instance.GetBattleCard( user, CardInfo );
                if( battleCard != null )
                {
                    battleCard.ShowReceiveSkillEffectAtCreate();
                }
                BattleLogManager.Instance.CreateLog( CardInfo, user, eBATTLELOG.LOG_SkillPassive, SkillData.Sk_ID, CardInfo.data.Lv, nSkillLevel );
            }
        }
    }

    /// <summary>
    /// Targeted form of the spirit stone stage, with the same exception rules as the passive stage.
    /// </summary>
    void CreateTimingSpiritStoneSkill( Card CardInfo, List<Card> TargetList, eSKCONDITION condition, bool bCheckException = false )
    {
        for( int nStoneSlot = 0; nStoneSlot < CardInfo.data.MaxSpiritStoneSlotCnt; nStoneSlot ++ )
        {
            SpiritStone spiritStone = CardInfo.data.GetSpiritStone( nStoneSlot );
            if( spiritStone == null )               continue;
            if( spiritStone.ItemInfo == null )      continue;

            foreach( SkillLevel sk in spiritStone.SkillLevels )
            {
                int nSkillLevel = sk.Level;
                if( nSkillLevel == 0 ) continue;

                Skill SkillData = sk.SkillData;
                eSKCONDITION    eSkCondition1       = (eSKCONDITION)SkillData.Sk_condition1;
                if( eSkCondition1 == condition )
                {
                    if( IsValidPassiveCondition( SkillData, CardInfo ) == false )
                        continue;
                    
                    if( Instance.IsValidCreatePassiveProbability( SkillData.Sk_ID, nSkillLevel  ) == false )
                        continue;
                    
                    User user;
                    if( CardInfo.IsUserPlayerCard() )   user = Singleton<BattleInfo>.Instance.UserPlayer;
                    else                                user = Singleton<BattleInfo>.Instance.RivalPlayer;
                    
                    if( bCheckException )
                    {
                        // 원모어는 대상의 스킬 위치가 사용자의 현재 포지션과 같을 때만 발동한다.
                        if( IsHaveSkillEffect( SkillData, eSKEFFECT.SK_Eff_OneMoreAction ) )
                        {
                            if( TargetList[ 0 ].HaveOneMoreAction ) continue;
                            if( (int)TargetList[ 0 ].eSkillEffPos != (int)user.m_CurrentPosition ) continue;
                        }
                        
                        // BlackOut 스킬 발동 시 타겟 리스트에서 GameKeeper 포지션을 제외한다.
                        if( IsHaveSkillEffect( SkillData, eSKEFFECT.SK_Eff_BlackOut ) )
                        {
                            for( int i = 0; i < TargetList.Count; i ++ )
                            {
                                if( TargetList[ i ].IsGK )
                                    TargetList.Remove( TargetList[ i ] );
                            }

                            if( TargetList.Count == 0 ) continue;
                        }
                    }

                    CardSkill cs = new CardSkill();
                    cs.CreateSpiritStoneSkill( CardInfo, SkillData, user, spiritStone.ItemInfo.It_ID );

                    for( int nEffectIndex = 0; nEffectIndex < cs.SkillEffectList.Count; nEffectIndex ++ )
                    {
                        cs.SkillEffectList[ nEffectIndex ].ExecuteSkillEffect( cs, TargetList, nEffectIndex, nSkillLevel  );
                    }
                    
                    BattleCard battleCard = CardPanelManager.Instance.GetBattleCard( user, CardInfo );
                    if( battleCard != null )
                    {
                        battleCard.ShowReceiveSkillEffectAtCreate();
                    }
                    BattleLogManager.Instance.CreateLog( CardInfo, user, eBATTLELOG.LOG_SkillItem, SkillData.Sk_ID, CardInfo.data.Lv, nSkillLevel );
                }
            }
        }
    }

    /// <summary>
    /// Targeted form of the job stage: no chance roll, level 1, no card effect or log.
    /// </summary>
    void CreateTimingCardJobSkill( Card CardInfo, List<Card> TargetList, eSKCONDITION condition, bool bCheckException = false )
    {
        if( TutorialManager.CreateInstance )    return;

        for( int i = 0; i < CardInfo.ListJobSkillList.Count; i ++ )
        {
            int     nJobSkillId         = CardInfo.ListJobSkillList[ i ];
            // Unlike the untargeted overload, zero IDs are looked up too, so every listed ID must
            // have a DB row.
            Skill           SkillData           = SingletonBehaviour<DBManager>.Instance.GetSkill( nJobSkillId );
            eSKCONDITION    eSkCondition1       = (eSKCONDITION)SkillData.Sk_condition1;
            if( eSkCondition1 == condition )
            {
                if( IsValidPassiveCondition( SkillData, CardInfo ) == false )
                    continue;
                
                User user;
                if( CardInfo.IsUserPlayerCard() )   user = Singleton<BattleInfo>.Instance.UserPlayer;
                else                                user = Singleton<BattleInfo>.Instance.RivalPlayer;
                
                if( bCheckException )
                {
                    // 원모어는 대상의 스킬 위치가 사용자의 현재 포지션과 같을 때만 발동한다.
                    if( IsHaveSkillEffect( SkillData, eSKEFFECT.SK_Eff_OneMoreAction ) )
                    {
                        if( TargetList[ 0 ].HaveOneMoreAction ) continue;
                        if( (int)TargetList[ 0 ].eSkillEffPos != (int)user.m_CurrentPosition ) continue;
                    }
                    
                    // BlackOut 스킬 발동 시 타겟 리스트에서 GameKeeper 포지션을 제외한다.
                    if( IsHaveSkillEffect( SkillData, eSKEFFECT.SK_Eff_BlackOut ) )
                    {
                        for( int k = 0; k < TargetList.Count; k ++ )
                        {
                            if( TargetList[ k ].IsGK )
                                TargetList.Remove( TargetList[ k ] );
                        }

                        if( TargetList.Count == 0 ) continue;
                    }
                }
                
                CardSkill cs = new CardSkill();
                cs.CreateJobSkill( CardInfo, SkillData, user );

                for( int nEffectIndex = 0; nEffectIndex < cs.SkillEffectList.Count; nEffectIndex ++ )
                {
                    // Job skill effects run at level 1 on the shared target list.
                    cs.SkillEffectList[ nEffectIndex ].ExecuteSkillEffect( cs, TargetList, nEffectIndex, 1  );
                }
            }
        }
    }

    public bool IsHaveSkillEffect( Skill SkillData, eSKEFFECT eEffect )
    {
        // Entries of SkEffectInfoList may be null and are skipped; the match is on the effect's
        // integer code.
        for( int i = 0; i < SkillData.SkEffectInfoList.Length; i ++ )
        {
            SkEffectInfo skEffInfo = SkillData.SkEffectInfoList[ i ];
            if( skEffInfo != null && skEffInfo.Sk_Effect == (int)eEffect )
                return true;
        }
        
        return false;
    }
    
    /*-------------------------------------------------------------------
	 *	PVP
	-------------------------------------------------------------------*/
    public void CreatePVPAceSkill( User player, Card AceCardInfo )
    {
        // Fires the fixed PVP skill through the given ace card at level 1 via CreateAceSkill; a
        // missing row or card means nothing happens.
        Skill skillData = SingletonBehaviour<DBManager>.Instance.GetSkill( c_nPVPSkill );
        if( skillData == null || AceCardInfo == null )
            return;

        CreateAceSkill( AceCardInfo, skillData, player );
    }

    // 한 턴에 발동하는 액티브 스킬의 수가 3개 이상 6개 이하이면
    // 경기 종료까지 HP2배 올리는 스킬에 대한 처리를 하여야 한다.
    public bool IsActiveIncHPSkill( Skill SkillData )
    {
        // Three checks in turn: active type, condition1 SK_Con_AtOnlyTurn, and at least one effect
        // IsIncHPSkillEffect accepts, which is only SK_Eff_IncRateHP.
        if( SkillData.Sk_Type != eSkType.active )
            return false;

        if( SkillData.Sk_condition1 != (int)eSKCONDITION.SK_Con_AtOnlyTurn )
            return false;

        for( int i = 0; i < SkillData.SkEffectInfoList.Length; i ++ )
        {
            SkEffectInfo skEffInfo = SkillData.SkEffectInfoList[ i ];
            if( IsIncHPSkillEffect( (eSKEFFECT)skEffInfo.Sk_Effect ) )
                return true;
        }

        return false;
    }

    bool IsIncHPSkillEffect( eSKEFFECT effect )
    {
        switch( effect )
        {
        case eSKEFFECT.SK_Eff_IncRateHP :
            return true;
        }

        return false;
    }

    // 골키퍼 가드 스킬 발동 확률 확인
    // GK의 HP가 50% 미만이면 항상 발동
    // 그 외에는 레벨 * 20% - 20%의 확률 
    public bool VaildGoalKeeperGuardProbability( Card GKCard, int nSkillLevel )
    {
        float fHPCurPer = ( GKCard.HP / GKCard.MaxHP ) * 100.0f;
        
        // Below half health the guard succeeds with no roll.
        if( fHPCurPer < 50.0f )
            return true;
        
        // Each level above 1 adds 20 points. Example: level 1 gives 0, level 3 gives 40, level 6
        // gives 100, passed with a range of 100 to Util.IsSuccessProbability.
        int nExtraProb = ( nSkillLevel * 20 ) - 20;
        return Util.IsSuccessProbability( 100, nExtraProb);
    }
    
    // 턴에 한 번 발동하는 액티브 스킬 카운트 스킬 발동
    public bool IsHaveActiveEffectCountSkill( Card CardInfo, eSKCONDITION condition )
    {
        if( CardInfo.data.ActiveSkill == null )
            return false;

        // True when the card's active skill uses either count condition, maintain or execute; a
        // card with no active skill returns false.
        switch( (eSKCONDITION)CardInfo.data.ActiveSkill.Sk_condition1 )
        {
        case eSKCONDITION.SK_Con_ActiveCountMaintain:
        case eSKCONDITION.SK_Con_ActiveCountExecute:
            return true;
        default:
            return false;
        }
    }

    // 카드의 본인의 액티브 스킬의 조건이 지정된 타입인지 확인
    public bool IsEffectActiveCountMaintainSkill(  Skill SkillData )
    {
        // Compares condition1 with the maintain condition's integer code.
        if( SkillData.Sk_condition1 == (int)eSKCONDITION.SK_Con_ActiveCountMaintain )
            return true;

        return false;
    }

    public bool IsEffectActiveCountExecuteSkill( Skill SkillData )
    {
        if( SkillData.Sk_condition1 == (int)eSKCONDITION.SK_Con_ActiveCountExecute )
            return true;
        
        return false;
    }

    /// <summary>
    /// Card-level form of IsEffectActiveCountExecuteSkill; a card with no active skill returns
    /// false.
    /// </summary>
    public bool IsHaveActiveEffectCountExecuteSkill( Card CardInfo )
    {
        if( CardInfo.data.ActiveSkill == null )
            return false;

        if( CardInfo.data.ActiveSkill.Sk_condition1 == (int)eSKCONDITION.SK_Con_ActiveCountExecute )
            return true;
        
        return false;
    }
    
    public void ProcActiveSkillEffectCount( Card CardInfo, eSKCONDITION condition )
    {
        // The card's active skill must not be null here, since it is read directly. Maintain
        // skills lose one count on the triggering condition; execute skills may fire their stored
        // effect.
        if( CardInfo.data.ActiveSkill.Sk_condition1 == (int)eSKCONDITION.SK_Con_ActiveCountMaintain )
        {
            // 지정된 스킬인 경우 카운트를 감소 시킨다.
            CardInfo.DecreaseActiveSkillEffectCount( condition );
        }
        else if( CardInfo.data.ActiveSkill.Sk_condition1 == (int)eSKCONDITION.SK_Con_ActiveCountExecute )
        {
            // 지정된 스킬 공격 시 지정된 턴 범위 내에서 스킬 발동
            CreateActiveEffectCountExecuteSkillEffect( CardInfo, condition );
        }
    }

    //  카드 본인의 액티브 스킬이 액티브 카운트 발동 스킬인지 확인하고
    //  조건에 부합하면 스킬을 발동
    public void CreateActiveEffectCountExecuteSkillEffect( Card CardInfo, eSKCONDITION condition )
    {
        // Guards in order: a pending record must exist, the card's active skill must be the
        // execute kind, and its condition2 must equal the triggering condition; condition1 marks
        // the kind and condition2 the action that sets it off.
        if( CardInfo.ListActCountExeSkill.Count == 0 )
            return;

        if( IsHaveActiveEffectCountExecuteSkill( CardInfo ) == false )
            return;

        if( CardInfo.data.ActiveSkill.Sk_condition2 != (int)condition )
            return;
        
        // 이 리스트의 마지막에 스킬 카운트가 있음
        ActiveCountExeSkill listSkill = CardInfo.ListActCountExeSkill[ CardInfo.ListActCountExeSkill.Count - 1 ];
        
        User user;
        if( CardInfo.IsUserPlayerCard() )   user = Singleton<BattleInfo>.Instance.UserPlayer;
        else                                user = Singleton<BattleInfo>.Instance.RivalPlayer;
        
        CardSkill cs = new CardSkill();
        cs.CreateActiveEffectCountExecuteSkill( CardInfo, CardInfo.data.ActiveSkill, user, listSkill );

        // Effects run at the active skill's level from slot 0, read at firing time.
        int nSkillLevel = CardInfo.GetSpecializeSkillLv( 0 );
        for( int nEffectIndex = 0; nEffectIndex < cs.SkillEffectList.Count; nEffectIndex ++ )
        {
            cs.SkillEffectList[ nEffectIndex ].ExecuteSkillEffect( cs, nEffectIndex, nSkillLevel  );
        }

        // One firing is consumed; the record is dropped once its count reaches zero, so the next
        // matching action finds an empty list and returns at the first guard. Example: count 1
        // fires once and is removed.
        listSkill.SkillCount--;
        if( listSkill.SkillCount <= 0 )
            CardInfo.ListActCountExeSkill.Remove( listSkill );
    }
    
    public bool IsPossibleCreateTickPassiveSkill( int min )
    {
        // True only on a tick that is a multiple of IncRoundTick and in a round that is a multiple
        // of min. Example: IncRoundTick 10, tick 20, round 6, min 3 gives 20 % 10 = 0 and 6 % 3 =
        // 0, so true; round 7 gives false. Both divisors must be non-zero or the modulo throws.
        int nTurn = BattlePlayManager.Instance.m_nRoundTick % BattlePlayManager.Instance.IncRoundTick;
        if( nTurn != 0 ) return false;
        
        int nRound = BattlePlayManager.Instance.Round % min;
        if( nRound != 0 ) return false;
        
        return true;
    }
    
    // 경기 시작 라운드에 적용되는 스킬 발동
    public void CreateWeatherSkill( int nWeather )
    {
        // MatchManager maps the weather to a skill ID; a missing row or a non-weather type ends
        // the method.
        Skill SkillData = SingletonBehaviour<DBManager>.Instance.GetSkill( Singleton<MatchManager>.Instance.GetWeatherSkillId( (eWEATHER)nWeather ) );
        if( SkillData == null )
            return;

        if( SkillData.Sk_Type != eSkType.weather )
            return;

        eSKCONDITION eSkCondition1 = (eSKCONDITION)SkillData.Sk_condition1;
        
        // Tick-based weather skills are left to CreateTickWeatherSkill, which accepts only those,
        // so each weather skill is handled by exactly one of the two methods.
        if( Instance.IsIncreaseByTickPassiveSkill( eSkCondition1 ) == true )
            return;

        CardSkill cs = new CardSkill();
        // Weather skills have no owning card or user; CreateWeatherSkill takes only the skill row.
        cs.CreateWeatherSkill( SkillData );

        // Targets from both sides are gathered into one list, user player first, leaving out cards
        // immune to this weather skill.
        List<Card> TargetList = new List<Card>();
        
        // 유저 진형 카드
        SetWeatherSkillTargetList( Singleton<BattleInfo>.Instance.UserPlayer, SkillData, nWeather, ref TargetList );
        // 상대 진형 카드
        SetWeatherSkillTargetList( Singleton<BattleInfo>.Instance.RivalPlayer, SkillData, nWeather, ref TargetList );
        
        for( int j = 0; j < cs.SkillEffectList.Count; j ++ )
        {
            // Weather effects run at level 1.
            cs.SkillEffectList[ j ].ExecuteSkillEffect( cs, TargetList, j, 1 );
        }
    }
    
    // 경기 지정된 라운드 간격에 적용되는 스킬 발동
    public void CreateTickWeatherSkill( int nWeather )
    {
        // Tick counterpart of CreateWeatherSkill: the same lookup and targets, but only for
        // tick-based skills and only on matching rounds.
        Skill SkillData = SingletonBehaviour<DBManager>.Instance.GetSkill( Singleton<MatchManager>.Instance.GetWeatherSkillId( (eWEATHER)nWeather ) );
        if( SkillData == null )
            return;

        if( SkillData.Sk_Type != eSkType.weather )
            return;

        eSKCONDITION eSkCondition1 = (eSKCONDITION)SkillData.Sk_condition1;
        if( Instance.IsIncreaseByTickPassiveSkill( eSkCondition1 ) == false )
            return;

        // 지정된 감지 라운드 경과인지 감지
        if( Instance.IsPossibleCreateTickPassiveSkill( SkillData.Sk_condition_value1 ) == false )
            return;
        
        // Reached only when the round interval in Sk_condition_value1 has come round, as checked
        // just above.
        CardSkill cs = new CardSkill();
        cs.CreateWeatherSkill( SkillData );

        List<Card> TargetList = new List<Card>();
        
        // 유저 진형 카드
        SetWeatherSkillTargetList( Singleton<BattleInfo>.Instance.UserPlayer, SkillData, nWeather, ref TargetList );
        // 상대 진형 카드
        SetWeatherSkillTargetList( Singleton<BattleInfo>.Instance.RivalPlayer, SkillData, nWeather, ref TargetList );
        
        for( int j = 0; j < cs.SkillEffectList.Count; j ++ )
        {
            cs.SkillEffectList[ j ].ExecuteSkillEffect( cs, TargetList, j, 1 );
        }
    }

    /// <summary>
    /// Creates on each of the player's cards the weather immunity skills listed in its character
    /// data.
    /// </summary>
    public void CreateWeatherImmunitySkill( User player )
    {
        for( int nCardIndex = 0; nCardIndex < player.m_CardList.Count; nCardIndex ++ )
        {
            Card card = player.GetCard( nCardIndex );
            if( card == null )
                continue;

            // Each non-zero entry of Ch_Weather_immunes is read as a weather value and mapped by
            // MatchManager to its immunity skill ID.
            for( int i = 0; i < card.data.CharInfo.Ch_Weather_immunes.Count; i ++ )
            {
                int nSkillIdIndex = card.data.CharInfo.Ch_Weather_immunes[ i ];
                if( nSkillIdIndex == 0 )
                    continue;

                Skill skillData = SingletonBehaviour<DBManager>.Instance.GetSkill( Singleton<MatchManager>.Instance.GetWeatherImmunitySkillId( (eWEATHER)nSkillIdIndex ) );
                if( skillData == null )
                    continue;

                if( skillData.Sk_Type != eSkType.weather )
                    continue;
                
                CardSkill cs = new CardSkill();
                // The immunity skill is created on this card for this player and runs at level 1.
                cs.CreateWeatherImmunitySkill( card, skillData, player );
				
                for( int j = 0; j < cs.SkillEffectList.Count; j ++ )
                {
                    cs.SkillEffectList[ j ].ExecuteSkillEffect( cs, j, 1  );
                }
            }
        }
    }
    
    // 날씨 스킬 발동 진형 선수 리스트
    void SetWeatherSkillTargetList( User player, Skill SkillData, int nWeather, ref List<Card> TargetList )
    {
        // Appends to the caller's list rather than replacing it, so calls for both sides build one
        // combined list.
        for( int nCardIndex = 0; nCardIndex < player.m_CardList.Count; nCardIndex ++ )
        {
            Card card = player.GetCard( nCardIndex );
            if( card == null )
                continue;

            // 무력화 상태의 선수인지 체크
            bool bNullify = false;
            // A card is skipped when any of its effects is SK_Eff_WeatherImmunity with a value
            // that, truncated to an int, equals this weather skill's ID; the loop keeps scanning
            // after a match, with the same result.
            foreach( SKCardEffect skEff in card.ListSKEffect )
            {
                int nTemp = (int)skEff.EffectValue;
                if( skEff.eSkillEffect == eSKEFFECT.SK_Eff_WeatherImmunity &&
                    nTemp == SkillData.Sk_ID )
                {
                    bNullify = true;
                }
            }

            if( bNullify == true )
                continue;

            TargetList.Add( card );
        }
    }

    // 소수점 자리로 표기하는 스킬 검증
    public bool IsRateSkill( eSKEFFECT effect )
    {
        // True for effects stored as fractions and shown as percentages; flat-value effects and
        // any unlisted type return false.
        switch( effect )
        {
        case eSKEFFECT.SK_Eff_IncHP :                   // 체력 증감(수치)
        case eSKEFFECT.SK_Eff_IncAtk :                  // 공격 증감(수치)
        case eSKEFFECT.SK_Eff_DecAtk :                  // 공격 감소(수치)
        case eSKEFFECT.SK_Eff_IncDef :                  // 수비 증감(수치)
        case eSKEFFECT.SK_Eff_DecDef :                  // 수비 감소(수치)
        case eSKEFFECT.SK_Eff_OneMoreAction :           // Action 추가
        case eSKEFFECT.SK_Eff_BlackOut :                // GameKeeper 무시
        case eSKEFFECT.SK_Eff_IncSpd :                  // ACT_SPEED 증감(수치)
        case eSKEFFECT.SK_Eff_DecSpd :                  // ACT_SPEED 감소(수치)
        case eSKEFFECT.SK_Eff_IncMaxHP :                // 최대 체력 증감(수치)
        case eSKEFFECT.SK_Eff_DecMaxHP :                // 최대 체력 감소(수치)
        case eSKEFFECT.SK_Eff_IncPass :                 // Pass 증감(수치)
        case eSKEFFECT.SK_Eff_DecPass :                 // Pass 감소(수치)
        case eSKEFFECT.SK_Eff_IncSteal :                // Steal 증감(수치)
        case eSKEFFECT.SK_Eff_DecSteal :                // Steal 감소(수치)
        case eSKEFFECT.SK_Eff_IncAtkSteal :             // 공격스틸 증감(수치)
        case eSKEFFECT.SK_Eff_DecAtkSteal :             // 공격스틸 감소(수치)
        case eSKEFFECT.SK_Eff_DecHP :                   // 체력 감소(수치)
        case eSKEFFECT.SK_Eff_IncAtkStealEverySpd :     // 스피드의 X%만큼 공격스틸 증감
        case eSKEFFECT.SK_Eff_IncAtkStealEveryDef :     // 수비의 X%만큼 공격스틸 증감
        case eSKEFFECT.SK_Eff_IncAtkStealEveryMaxHP :   // 최대 체력의 X%만큼 공격스틸 증감
        case eSKEFFECT.SK_Eff_AbsorbHP :                // 흡수 체력 치유
        case eSKEFFECT.SK_Eff_WeatherImmunity :         // 날씨 스킬 무력화
            return false;
        case eSKEFFECT.SK_Eff_IncRateHP :               // 체력 X% 증감
        case eSKEFFECT.SK_Eff_IncRateAtk :              // 공격 X% 증감
        case eSKEFFECT.SK_Eff_DecRateAtk :              // 공격 X% 감소
        case eSKEFFECT.SK_Eff_IncRateDef :              // 수비 X% 증감
        case eSKEFFECT.SK_Eff_DecRateDef :              // 수비 X% 감소
        case eSKEFFECT.SK_Eff_DecRateDamageToMe :       // 상대에게 받는피해 X% 감소
        case eSKEFFECT.SK_Eff_IncRateDamageToYou :      // 상대에게 주는피해 X% 증감
        case eSKEFFECT.SK_Eff_RecoveryHPByDamage :      // 입힌 데미지의 X% HP 회복
        case eSKEFFECT.SK_Eff_PlusCritical :            // 크리티컬(수치)
        case eSKEFFECT.SK_Eff_IncRateMental :           // 멘탈 X% 증감
        case eSKEFFECT.SK_Eff_DecRateMental :           // 멘탈 X% 감소
        case eSKEFFECT.SK_Eff_IncRateBallOwn :          // 볼 점유 X% 증감
        case eSKEFFECT.SK_Eff_DecRateBallOwn :          // 볼 점유 X% 감소
        case eSKEFFECT.SK_Eff_IncRateActionSpeed :      // 스피드 X% 증감
        case eSKEFFECT.SK_Eff_DecRateActionSpeed :      // 스피드 X% 감소
        case eSKEFFECT.SK_Eff_IncRateCriticalChance :   // 크리티컬 X% 증감
        case eSKEFFECT.SK_Eff_DecRateCriticalChance :   // 크리티컬 X% 감소
        case eSKEFFECT.SK_Eff_IncRateCounterChance :    // 파페이트 X% 증감
        case eSKEFFECT.SK_Eff_DecRateCounterChance :    // 파페이트 X% 감소
        case eSKEFFECT.SK_Eff_IncRateATB :              // 최종 ATB X% 증감
        case eSKEFFECT.SK_Eff_DecRateATB :              // 최종 ATB X% 감소
        case eSKEFFECT.SK_Eff_IncRateSpirits :          // 투지 X% 증감
        case eSKEFFECT.SK_Eff_DecRateSpirits :          // 투지 X% 감소
        case eSKEFFECT.SK_Eff_IncRateMaxHP :            // 최대 체력 X% 증감
        case eSKEFFECT.SK_Eff_DecRateMaxHP :            // 최대 체력 X% 감소
        case eSKEFFECT.SK_Eff_IncRatePenetration :      // 관통력 증감
        case eSKEFFECT.SK_Eff_IncRateCounterResist :    // 파페이드 저항력 증감
        case eSKEFFECT.SK_Eff_IncRateCriticalResist :   // 크리티컬 저항력 증감
        case eSKEFFECT.SK_Eff_AddIncRateATKToGK :       // 공격에 따른 GK에게 공격 증감
        case eSKEFFECT.SK_Eff_Over2IncRateATK :         // 체력 상태 별 공격력 증감
        case eSKEFFECT.SK_Eff_Over2IncRateATB :         // 체력 상태 별 ATB 증감
        case eSKEFFECT.SK_Eff_IncATKByRatePASS :        // RatePASS에 비례해 공격력 증감
        case eSKEFFECT.SK_Eff_IncATKByRateTEC :         // RateTEC에 비례해 공격력 증감
        case eSKEFFECT.SK_Eff_DecRateDamageRedElement : // 레드계열 스킬사용시 대미지 X% 감소
        case eSKEFFECT.SK_Eff_DecRateDamageBlueElement :// 블루계열 스킬사용시 대미지 X% 감소
        case eSKEFFECT.SK_Eff_DecRateDamageGreenElement :// 그린계열 스킬사용시 대미지 X% 감소
        case eSKEFFECT.SK_Eff_DecRateDamageYellowElement :// 옐로우계열 스킬사용시 대미지 X% 감소
        case eSKEFFECT.SK_Eff_DecRateDamagePurpleElement :// 퍼플계열 스킬사용시 대미지 X% 감소
        case eSKEFFECT.SK_Eff_IncRatePass :             // Pass % 증감
        case eSKEFFECT.SK_Eff_DecRatePass :             // Pass % 감소
        case eSKEFFECT.SK_Eff_IncRateSteal :            // Steal % 증감
        case eSKEFFECT.SK_Eff_DecRateSteal :            // Steal % 감소
        case eSKEFFECT.SK_Eff_IncRateByPassEffect :     // 패스 및 슈팅 스킬 능력 증감
        case eSKEFFECT.SK_Eff_IncRateAtkSteal :         // 공격스틸 X% 증감
        case eSKEFFECT.SK_Eff_DecRateAtkSteal :         // 공격스틸 X% 감소
        case eSKEFFECT.SK_Eff_MinATB :                  // Min ATB X%(경기상 비활성화)
        case eSKEFFECT.SK_Eff_PerPersonDecRateDamage :  // 상대팀 플레이어 1명당 대미지 X% 감소
        case eSKEFFECT.SK_Eff_IncRateDamageRedElement : // 레드계열 스킬사용시 대미지 X% 증감
        case eSKEFFECT.SK_Eff_IncRateDamageBlueElement :// 블루계열 스킬사용시 대미지 X% 증감
        case eSKEFFECT.SK_Eff_IncRateDamageGreenElement :// 그린계열 스킬사용시 대미지 X% 증감
        case eSKEFFECT.SK_Eff_IncRateDamageYellowElement :// 옐로우계열 스킬사용시 대미지 X% 증감
        case eSKEFFECT.SK_Eff_IncRateDamagePurpleElement :// 퍼플계열 스킬사용시 대미지 X% 증감
        case eSKEFFECT.SK_Eff_IncRateALLAbility :       // 모든능력치 X% 증감
        case eSKEFFECT.SK_Eff_DecRateALLAbility :       // 모든능력치 X% 감소
        case eSKEFFECT.SK_Eff_DecRateHP :               // 체력 X% 감소
        case eSKEFFECT.SK_Eff_IncRateAtkStealEveryHPDec :// 스틸 소모 시 (현재체력 - 데미지수치)x(%수치 * 0.01)만큼스틸 증감
        case eSKEFFECT.SK_Eff_IncRateAtkStealEveryHP :  // 스틸 소모 시 현재체력 x(%수치 * 0.01)만큼스틸 증감
        case eSKEFFECT.SK_Eff_IncRateCriticalEverySpd :  // 스피드의 X%만큼 크리티컬 증감
        case eSKEFFECT.SK_Eff_AbsorbSpirits :           // 상대 팀의 투지 X%를 흡수
        case eSKEFFECT.SK_Eff_AbsorbRateHP :            // 흡수 최대 체력 X% 치유
        case eSKEFFECT.SK_Eff_AbsorbRateATB :           // 흡수 ATB X% 치유
        case eSKEFFECT.SK_Eff_AbsorbRateATK :           // 흡수 공격력 X% 치유
        case eSKEFFECT.SK_Eff_IncRateDamageToMe :       // 상대에게 받는피해 X%증감
        case eSKEFFECT.SK_Eff_DecRateByPassEffect :     // 패스 및 슈팅 스킬 능력 감소
        case eSKEFFECT.SK_Eff_DecRatePenetration :      // 관통력 감소
        case eSKEFFECT.SK_Eff_DecRateCounterResist :    // 파페이드 저항력 감소
        case eSKEFFECT.SK_Eff_DecRateCriticalResist :   // 크리티컬 저항력 감소
        case eSKEFFECT.SK_Eff_IncRateReceiveHP :        // 치유력 증감
        case eSKEFFECT.SK_Eff_DecRateReceiveHP :        // 치유력 감소
        case eSKEFFECT.SK_Eff_IncRateStrengthenType :   // 강화스킬 효과 증감
        case eSKEFFECT.SK_Eff_DecRateStrengthenType :   // 강화스킬 효과 감소
        case eSKEFFECT.SK_Eff_IncRateSupportType :      // 보조스킬 효과 증감
        case eSKEFFECT.SK_Eff_DecRateSupportType :      // 보조스킬 효과 감소
        case eSKEFFECT.SK_Eff_IncRateDebuffType :       // 약화스킬 효과 증감
        case eSKEFFECT.SK_Eff_DecRateDebuffType :       // 약화스킬 효과 감소
        case eSKEFFECT.SK_Eff_IncRateNeedSpirits :      // 투지 감소량 증감
            return true;
        default:
            return false;
        }
    }
    
    // 카드 장착시 획득한 스킬 정보 관련
    public void SetSkillEffectValue( Card CardInfo, SKCardEffect CardEffect, ref float[] arValues )
    {
        // Looks up the skill behind CardEffect, then fills slot i of arValues for each effect
        // index of that skill; arValues needs at least as many slots as SkEffectInfoList, and
        // slots with no match keep their earlier value.
        Skill       SkillData   = SingletonBehaviour<DBManager>.Instance.GetSkill( CardEffect.SkillId );
        if( SkillData != null )
        {
            for( int i = 0; i < SkillData.SkEffectInfoList.Length; i ++ )
            {
                // Takes the first effect on the card with the same skill ID and effect code, then
                // breaks, so later duplicates of that pair are not read.
                foreach( SKCardEffect skEff in CardInfo.ListSKEffect )
                {
                    // ACTIVE 스킬 찾기
                    if( skEff.SkillId == SkillData.Sk_ID &&
                        (int)skEff.eSkillEffect == SkillData.SkEffectInfoList[ i ].Sk_Effect )
                    {
                        // Values are stored as magnitudes, with the sign dropped by Math.Abs.
                        if( Instance.IsRateSkill( skEff.eSkillEffect ) )
                        {
                            // 비율 스킬은 백분율로 변환
                            arValues[ i ] = System.Math.Abs( skEff.EffectValue ) * 100.0f;
                        }
                        else
                        {
                            arValues[ i ] = System.Math.Abs( skEff.EffectValue );
                        }

                        // Rounds to two decimals. Example: rate value 0.3333 becomes 33.33; a flat
                        // value 7.456 becomes 745.6, rounds to 746, and ends as 7.46.
                        float fTemp = Mathf.Round(arValues[ i ] * 100.0f);
                        arValues[ i ] = fTemp / 100.0f;

                        break;
                    }
                }
            }
        }
    }

    // 스킬 레벨에 따른 스킬 수치 획득, 표현식 계산
    public void GetSkillEffectValues( Skill SkillData, ref float[] retEffectValues, int CardLevel, int SkillLevel )
    {
        // Every slot comes from NumValCalculator with the same skill, card level and skill level;
        // only the slot index changes.
        for( int i = 0; i < retEffectValues.Length; i ++ )
        {
            // The effect index passed is the slot index. The retEffectValues length sets how
            // many values are filled.
            retEffectValues[ i ] = NumValCalculator.CalcSkillEffectValue( SkillData, i, CardLevel, SkillLevel );
        }
    }
}
