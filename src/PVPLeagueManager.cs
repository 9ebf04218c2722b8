/*
 * Holds league (galaxy) state: current stage and result, season data and rewards, a 16-slot
 * bracket with per-round index lists, the matched opponent's team and the current ranking page.
 * SetPVPLeagueInfo applies the galaxy info message, loads season rewards from the database and
 * rebuilds List8, List4 and List2. GetUserSlotIndex, GetUserIndex, GetMatchTargetSlotInfo and
 * GetSlotInfoByStep read that data, so they depend on it having run first. SetPVPLeagueTargetInfo
 * fills the opponent team the same way the arena manager does. The last league entered is kept in
 * PlayerPrefs through SaveLeague and PrevEnterLeague.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Season reward for one league: a card id, how many are given, and a cost count, taken from one
/// numbered column set of the season table.
/// </summary>
public struct PVPSeasonReward
{
    public int      CardId;
    public int      Cnt;
    public int      CostCnt;

    public PVPSeasonReward(int ci, int c, int cc)
    {
        CardId      = ci;
        Cnt         = c;
        CostCnt     = cc;
    }
}

/// <summary>
/// PVP 리그전 매니저.
/// </summary>
public class PVPLeagueManager : Singleton<PVPLeagueManager>
{
    #region Properties

    /// <summary>
    /// 매칭되는 스테이지.
    /// </summary>
    public byte NowStage { get; set; }
    
    /// <summary>
    /// 리그전 리사트 (0: 승급, 1: 우승, 2: 탈락, 3: 잔류)
    /// </summary>
    public byte LeagueResult { get; set; }

    /// <summary>
    /// 리그전 체스 (0: 못함, 1:할수 있음)
    /// </summary>
    public byte LeagueCK { get; set; }

    /// <summary>
    /// 남은 리셋 타임.
    /// </summary>
    public uint RemainResetTime { get; set; }
    
    public int              SeasonId { get; set; }
    public uint             SeasonResetTime { get; set; }
    public uint             SeasonRewardTime { get; set; }
    public bool             IsPreSeason { get; set; }
    public bool             IsPrevSeasonReward { get; set; }
    public Character		SeasonRewardCard { get; set; }

    /// <summary>
    /// Keys are the leagues cast from 0 to 6, one for each of the seven reward columns in the
    /// season table.
    /// </summary>
    public Dictionary<ePVPLEAGUE, PVPSeasonReward>  PVPSeasonRewards = new Dictionary<ePVPLEAGUE, PVPSeasonReward>();
    
    public byte TargetAceIndex { get; set; }
    public InvenCard[] TargetTeam = new InvenCard[11];

    // 패시브 매니저 스킬들에 대한 정보
    public List<InvenCard> ManagerList = new List<InvenCard>();
    
    /// <summary>
    /// Bracket of 16 positions; slots from the galaxy info message are copied in field by field, so
    /// the message must not carry more than 16.
    /// </summary>
    public GalaxySlot[]			    SlotList = new GalaxySlot[16];
    
    /// <summary>
    /// These lists hold bracket slot indices, in slot order, for the rounds that GetSlotList maps
    /// to each list. A slot joins a list when its final_league is at most 8, 4 or 2, and the user's
    /// own slot joins all three whatever its final_league.
    /// </summary>
    public List<int>                List8 = new List<int>();			// 자신보다 높은 순위일 경우 자신을 포함하여 높은 순위를 맞붙인다.
    public List<int>                List4 = new List<int>();			// 자신보다 높은 순위일 경우 자신을 포함하여 높은 순위를 맞붙인다.
    public List<int>                List2 = new List<int>();			// 자신보다 높은 순위일 경우 자신을 포함하여 높은 순위를 맞붙인다.

    public SC_GalaxyMatchComplete       MatchCompleteMsg { get; set; }
    public SC_GalaxyLeagueComplete      LeagueCompleteMsg { get; set; }
    public SC_GalaxyAwayReward          AwayRewardMsg { get; set; }

    /// <summary>
    /// 랭커 리스트
    /// </summary>
    public GalaxyRank[] PageRanker = new GalaxyRank[5];

    /// <summary>
    /// 현재 리그 (SIDE 1)
    /// </summary>
    public ePVPLEAGUE PVPLeague
    {
        // The league is worked out again from the current PVP score on every read, so it follows
        // score changes without being stored.
        get
        {
            return Singleton<PVPManager>.Instance.GetLeague(Singleton<PVPManager>.Instance.PVPScore);
        }
    }    

    /// <summary>
    /// 리그전이 종료되었는가.
    /// </summary>
    public bool LeagueEnd
    {
        // 매칭된 스테이지가 4강전인 Lv1인 경우 우승한 경우 이므로 리워드를 알림 함
        get
        {
            // The run counts as ended on a WIN at stage 1, or on any LOSE at any stage; every
            // other combination means it continues.
            if (NowStage == 1 && LeagueResult == (byte)eResult.WIN)
            {
                return true;
            }
            else if (LeagueResult == (byte)eResult.LOSE)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 리그전 지난 기록을 체크하여 종료되었는지에 대한 값을 셋팅해 준다.
    /// </summary>
    public bool LeagueComplete { get; set; }

    /// <summary>
    /// 퇴장했을 때 리워드를 다 받은 경우 Away의 경우 Update에서 체크하는 플레그값도 사용중이므로 따로 셋팅해 준다.
    /// </summary>
    public bool AwayReward { get; set; }
    
    /// <summary>
    /// 리그전을 시작할 수 있는가.
    /// </summary>
    public bool VaildLeagueReward
    {
        // True only when LeagueCK is 0; any other value reports that the league reward is not
        // available.
        get
        {
            // LeaueResult값이 0으로 왔을 때 리그전 보상을 받을 수 있으며, 2로 왔을 때는 걷보임만 보여준다.
            if (LeagueCK == 0)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// 몇번째 플로어에 관한 값.
    /// </summary>
    public int NowLeagueFloor
    {
        // 1, 2, 3층을 구분해 준다.
        get
        {
            // Stage 1 counts as the top floor together with the best-of-1 step. Any stage that
            // matches none of these steps gives 0.
            if (NowStage == (byte)eMatchStep.STEP_BESTOF1_LEAGUE || NowStage == 1)
            {
                return 3;
            }
            else if (NowStage == (byte)eMatchStep.STEP_BESTOF2_LEAGUE )
            {
                return 2;
            }
            else if (NowStage == (byte)eMatchStep.STEP_BESTOF4_LEAGUE)
            {
                return 1;
            }
            return 0;
        }
    }

    /// <summary>
    /// 이전에 들어왔던 점수가 얼마인가.
    /// </summary>
    public long PrevEnterScore { get; set; }

    /// <summary>
    /// 리그전 리스트에서 들어 왔을 때 어떤 팁으로 들어온것인가.
    /// </summary>
    public int PrevEnterStage { get; set; }


    public int PrevEnterLeague 
    {
        get
        {
            // The key comes from OptionManager using c_SaveLeague. PlayerPrefs.GetInt returns 0
            // when nothing has been saved yet.
            return PlayerPrefs.GetInt(Singleton<OptionManager>.Instance.GetPlayerPrefsKey(c_SaveLeague));
        }
    }

    public int UserRank { get; set; }
    #endregion

    #region Constants

    /// <summary>
    /// PVP에 들어가기 위한 최소 레벨.
    /// </summary>
    public const int c_nValidEnterLevel = 10;

    /// <summary>
    /// PVP에서 입장에 필요한 정수 수치.
    /// </summary>
    public const int c_nNeedEnterBP = 10;

    /// <summary>
    /// 구체를 구매하기 위한 정수.
    /// </summary>
    public const int c_nRechargeGlobeCrystal = 10;

    /// <summary>
    /// PVP에 입장하기 위해 필요한 정수.
    /// </summary>
    public const int c_nNeedEnterGlobe = 1;

    public const string c_SaveLeague = "PrevLeague";
    #endregion

    #region Methods

    public PVPLeagueManager()
    {
        // A value of -1 marks that no previous entry score or stage has been recorded; Initialize
        // restores the same state.
        PrevEnterScore = -1;
        PrevEnterStage = -1;
    }

    /// <summary>
    /// PVPLeague의 정보를 초기화 한다.
    /// </summary>
    public void Initialize()
    {
        PrevEnterScore = -1;
        PrevEnterStage = -1;
    }

    /// <summary>
    /// PVPLeague의 정보를 세팅해 준다.
    /// </summary>
    /// <param name="msg"></param>
    public void SetPVPLeagueInfo(SC_GalaxyInfo InfoMsg)
    {
        // SeasonId is stored before the database lookup below, because that lookup reads it back
        // through the singleton.
        Singleton<PVPManager>.Instance.PVPScore     = InfoMsg.pvp_score;
        NowStage                                    = InfoMsg.now_league;
        LeagueResult                                = InfoMsg.league_result;
        LeagueCK                                    = InfoMsg.league_ck;
        RemainResetTime                             = InfoMsg.remain_reset_time;
        
        SeasonId                                    = InfoMsg.season_id;
        SeasonResetTime                             = InfoMsg.remain_season_reset_time;
        SeasonRewardTime                            = InfoMsg.remain_season_start_reward_time;
        IsPreSeason                                 = InfoMsg.isPreseason;
        IsPrevSeasonReward                          = InfoMsg.isPrevSeasonReward;

        Pvpseason           pvpSeasonInfo           = SingletonBehaviour<DBManager>.Instance.GetPVPSeasonInfo(Singleton<PVPLeagueManager>.Instance.SeasonId);
        
        // When the current season row has a Pr_season of 0, the rewards come from the row named by
        // Pr_prev_season instead. Only one step back is taken.
        if (pvpSeasonInfo.Pr_season == 0)
        {
            pvpSeasonInfo   = SingletonBehaviour<DBManager>.Instance.GetPVPSeasonInfo(pvpSeasonInfo.Pr_prev_season);
        }

        // Seven rewards are built from reward, number and cost columns 1 to 7. Column 7's card id
        // also becomes SeasonRewardCard.
        PVPSeasonReward[]   rewards = new PVPSeasonReward[] {new PVPSeasonReward(pvpSeasonInfo.Pr_reward1, pvpSeasonInfo.Pr_number1, pvpSeasonInfo.Pr_cost1),
                                                                new PVPSeasonReward(pvpSeasonInfo.Pr_reward2, pvpSeasonInfo.Pr_number2, pvpSeasonInfo.Pr_cost2),
                                                                new PVPSeasonReward(pvpSeasonInfo.Pr_reward3, pvpSeasonInfo.Pr_number3, pvpSeasonInfo.Pr_cost3),
                                                                new PVPSeasonReward(pvpSeasonInfo.Pr_reward4, pvpSeasonInfo.Pr_number4, pvpSeasonInfo.Pr_cost4),
                                                                new PVPSeasonReward(pvpSeasonInfo.Pr_reward5, pvpSeasonInfo.Pr_number5, pvpSeasonInfo.Pr_cost5),
                                                                new PVPSeasonReward(pvpSeasonInfo.Pr_reward6, pvpSeasonInfo.Pr_number6, pvpSeasonInfo.Pr_cost6),
                                                                new PVPSeasonReward(pvpSeasonInfo.Pr_reward7, pvpSeasonInfo.Pr_number7, pvpSeasonInfo.Pr_cost7),};
        for (int i = 0; i < 7; ++i)
        {
            // A league that already has an entry keeps the reward stored first, so later calls
            // only add leagues that are missing.
            if (!PVPSeasonRewards.ContainsKey((ePVPLEAGUE)i))
                PVPSeasonRewards.Add((ePVPLEAGUE)i, rewards[i]);
        }
        
        SeasonRewardCard                            = SingletonBehaviour<DBManager>.Instance.GetCharacter(pvpSeasonInfo.Pr_reward7);
        
        Debug.Log(string.Format("PVP Score is {0}", Singleton<PVPManager>.Instance.PVPScore));

        #region 슬롯 소트
        List8.Clear();
        List4.Clear();
        List2.Clear();
        // The three round lists are cleared first so each call rebuilds them from the new slots
        // instead of adding to the old ones.
        for (int i = 0; i < InfoMsg.slot.Length; ++i)
        {
            SlotList[i].sid					= InfoMsg.slot[i].sid;
            SlotList[i].card_id				= InfoMsg.slot[i].card_id;
            SlotList[i].final_league		= InfoMsg.slot[i].final_league;
            SlotList[i].slot_index			= InfoMsg.slot[i].slot_index;
            SlotList[i].special_enchant_lv	= InfoMsg.slot[i].special_enchant_lv;
            SlotList[i].overdrive_lv		= InfoMsg.slot[i].overdrive_lv;
			SlotList[i].nickname			= InfoMsg.slot[i].nickname;
			SlotList[i].country				= InfoMsg.slot[i].country;
			SlotList[i].ability				= InfoMsg.slot[i].ability;

            // For example, a slot with final_league 4 joins List8 and List4 but not List2. A slot
            // with final_league 16 joins none, unless it is the user's.
            if (SlotList[i].final_league <= 8 || SlotList[i].sid == SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.UserHandle)
            {
                List8.Add(i);
            }

            if (SlotList[i].final_league <= 4 || SlotList[i].sid == SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.UserHandle)
            {
                List4.Add(i);
            }
            
            if (SlotList[i].final_league <= 2 || SlotList[i].sid == SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.UserHandle)
            {
                List2.Add(i);
            }
        }
        #endregion
    }

    public void SetPVPLeagueTargetInfo(SC_GalaxyMatchTarget TargetInfoMsg)
    {
        ManagerList.Clear();

        TargetAceIndex = TargetInfoMsg.target_ace_index;
        // As in the arena manager, the message's card count must not go past the 11 team slots,
        // and slots past that count keep their old cards.
        for (int i = 0; i < TargetInfoMsg.Card.Length; i++)
        {
            TargetTeam[i] = new InvenCard(ref TargetInfoMsg.Card[i], eINVENCARD_OWN.RIVAL);
            Debug.Log(string.Format("MatchTargetInfo Index : {0}, ID : {1}", i, TargetInfoMsg.Card[i].basic_card.iId));
        }

        InvenCard managerInfo = null;
        for (int i = 0; i < TargetInfoMsg.manager.Length; ++i)
        {
            if (TargetInfoMsg.manager[i].iId == 0)
                continue;

            managerInfo = new InvenCard(ref TargetInfoMsg.manager[i], eINVENCARD_OWN.RIVAL);
            Debug.Log(string.Format("ArenaMatchTargetInfo Manager Index : {0}, ID : {1}", i, TargetInfoMsg.manager[i].iId));

            ManagerList.Add(managerInfo);
        }

        Debug.Log(string.Format("MatchTargetInfo Ace Index : {0}", TargetAceIndex));

        #region Front,Middle,Rear 포지션 설정
        InvenCard TargetAceInfo         = GetTargetAceInfo();

        eChPosition Position            = eChPosition.NONE;
        int nSetPosition                = 0;

        for (int i = 0; i < (int)eTEAM_DATA_SLOT_SIZE.DEFAULT_CARD_SLOT_SIZE; i++)
        {
            nSetPosition                = i % (int)eChPosition.MAX_COUNT;
            if ((nSetPosition) == 0)		// 0이 나오면 0 1 2
            {
                Position                = (eChPosition)((int)Position + 1);
            }

            if (TargetTeam[i].CharInfo == null ||
                TargetTeam[i].CharInfo.Ch_ID == 0)
            {
                // Empty or unset slots are filled with a generated card for the position, based on
                // the ace's level and first element, so the ace must be a valid card.
                TargetTeam[i]           = Singleton<TeamFormationManager>.Instance.CreateExceptitonExtra(Position, TargetAceInfo.Lv, TargetAceInfo.CharInfo.Ch_Elements[0]);
            }
        }
        #endregion
    }

    /// <summary>
    /// 현재 페이지의 랭킹 정보를 SlotInfo에 셋팅해 준다.
    /// </summary>
    /// <param name="RankMsg">현재 페이지의 랭킹 정보</param>
    public void SetCurrentPageRank(SC_GalaxyRank RankMsg)
    {
        UserRank = RankMsg.my_rank;
        // Up to five rankers are copied into the existing entries. If the message has fewer, the
        // remaining entries keep the previous page's data.
        for(int i = 0; i < RankMsg.ranker.Length; ++i)
        {
            PageRanker[i].rank = RankMsg.ranker[i].rank;
            PageRanker[i].score = RankMsg.ranker[i].score;
            PageRanker[i].nickname = RankMsg.ranker[i].nickname;
            PageRanker[i].ace_card = RankMsg.ranker[i].ace_card;
			PageRanker[i].country  = RankMsg.ranker[i].country;
        }
    }

    /// <summary>
    /// 자신의 슬롯에서 인덱스가 몇번인지를 알아낸다.
    /// </summary>
    /// <returns></returns>
    public int GetUserSlotIndex()
    {
        // Returns the first bracket slot whose sid matches the user handle. If none matches, it
        // logs an error and returns 1.
        for (int i = 0; i < SlotList.Length; ++i)
        {
            if (SlotList[i].sid == SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.UserHandle)
            {
                return i;
            }
        }

        Debug.LogError("GetMySlotIndex Call is Error");
        return 1;
    }

    public GalaxySlot GetUserSlotInfo()
    {
        return SlotList[GetUserSlotIndex()];
    }

    public int GetUserIndex()
    {
        // In the final, the user's raw slot index is used; in earlier stages the result is the
        // user's position inside that round's list.
        if (NowStage == (byte)eMatchStep.STEP_FINAL)
        {
            return GetUserSlotIndex();
        }
        else
        {
            int nMySlotIndex        = GetUserSlotIndex();
            List<int> SlotList      = GetSlotList(NowStage);
            
            for (int i = 0; i < SlotList.Count; ++i)
            {
                if (SlotList[i] == nMySlotIndex)
                {
                    return i;
                }
            }
        }

        Debug.LogError("GetUserIndex Call is Error");
        return 0;
    }

    /// <summary>
    /// 대진 매칭의 타겟 정보
    /// </summary>
    /// <returns></returns>
    public GalaxySlot GetMatchTargetSlotInfo()
    {
        int fIndex              = 0;
        int lIndex              = 0;

        fIndex                  = GetUserIndex();
        // Opponents are paired neighbours: an even position faces the next one and an odd position
        // faces the one before. Position 4 faces 5, and 7 faces 6.
        lIndex                  = fIndex % 2 == 0 ? fIndex + 1 : fIndex - 1;
        
        if (NowStage == (byte)eMatchStep.STEP_FINAL)
        {
            return SlotList[lIndex];
        }
        else
        {
            List<int> SlotList = GetSlotList(NowStage);
            // Outside the final, lIndex is a position within the round list and is mapped back to
            // a bracket slot. The local SlotList hides the field, so the bracket is reached
            // through this.SlotList.
            return this.SlotList[SlotList[lIndex]];
        }
    }

    /// <summary>
    /// 자신의 포지션에서 +-, 스테이지에 맞는 정보를 얻어온다.
    /// </summary>
    /// <param name="nStep"></param>
    /// <param name="nAddIndex"></param>
    public GalaxySlot GetSlotInfoByStep(int nStep, int nStartIndex, int nAddIndex)
    {
        // nStartIndex + nAddIndex must fall inside the bracket in the final, and inside the
        // round's list otherwise.
        if  (nStep == (byte)eMatchStep.STEP_FINAL)
            return this.SlotList[nStartIndex + nAddIndex];
            
        List<int> SlotList = GetSlotList(nStep);
        return this.SlotList[SlotList[nStartIndex + nAddIndex]];
    }

    public InvenCard GetTargetAceInfo()
    {
        return TargetTeam[TargetAceIndex];
    }

    /// <summary>
    /// 현재페이지까지의 리그 
    /// </summary>
    /// <param name="nStep"></param>
    /// <returns></returns>
    public List<int> GetSlotList(int nStep)
    {
        // The best-of-4 step uses List8 and the best-of-2 step uses List4. Every other step,
        // including the final, gets List2. The stored lists themselves are returned, so changing
        // them changes this manager's state.
        if (nStep == (byte)eMatchStep.STEP_BESTOF4_LEAGUE)
        {
            return List8;
        }
        else if (nStep == (byte)eMatchStep.STEP_BESTOF2_LEAGUE)
        {
            return List4;
        }
        return List2;
    }

    /// <summary>
    /// 해당 랭킹이 3등 이상인지 체크해 준다.
    /// </summary>
    /// <param name="nRankCode">랭킹 코드 값</param>
    /// <returns>Ture = 3등 이상, False 역은 성립 아님</returns>
    public bool IsHighRank(int nRank)
    {
        // True only for ranks S1, S2 and S3.
        switch (nRank)
        {
            case (int)eLEAGUE_RANK.S1:
            case (int)eLEAGUE_RANK.S2:
            case (int)eLEAGUE_RANK.S3:
                return true;
        }
        return false;
    }

    /// <summary>
    /// 리그 정보를 저장해 둔다.
    /// </summary>
    /// <param name="nLeague"></param>
    public void SaveLeague(int nLeague)
    {
        // Saved under the per-player key built from c_SaveLeague, which PrevEnterLeague reads
        // back.
        PlayerPrefs.SetInt(Singleton<OptionManager>.Instance.GetPlayerPrefsKey(c_SaveLeague), nLeague);
    }
    #endregion

    #region Trackers
    /// <summary>
    /// 매니저가 가진 스킬의 타입에 맞는 총합을 계산한다.
    /// </summary>
    /// <param name="eEffect"></param>
    /// <returns></returns>
    public int GetValuePVPTargetByAllManager(eSKEFFECT eEffect)
    {
        // 매니저가 가진 스킬의 타입에 맞는 총합을 계산한다.
        int nReqValue = 0;
        // Same summation as the arena manager, but over the league opponent's manager cards. Each
        // matching effect value is cut to an int before it is added, and an empty manager list
        // gives 0.
        foreach (InvenCard card in ManagerList)
        {
            Skill SkData = SingletonBehaviour<DBManager>.Instance.GetSkill(card.CharInfo.Skill_Talant_ID1);
            if (SkData != null)
            {
                for (int i = 0; i < SkData.SkEffectInfoList.Length; ++i)
                {
                    if (SkData.SkEffectInfoList[i].Sk_Effect == (int)eEffect)
                    {
                        nReqValue += (int)NumValCalculator.CalcSkillEffectValue(SkData, i, card.Lv, card.ManagerPassiveSkLv);
                    }
                }
            }
        }

        return nReqValue;
    }
    #endregion
}
