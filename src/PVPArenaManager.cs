/*
 * Holds arena state: the win count, the buff end time, the candidate opponents read from the
 * network receive buffer, and the matched opponent's team and manager cards. SetPVPArenaInfo fills
 * the player list from a raw byte offset. SetPVPArenaTargetInfo fills TargetTeam, replacing empty
 * slots with cards generated from the ace card, so GetTargetAceInfo is meaningful only after it
 * has run. GetValuePVPTargetByAllManager sums skill effects over the manager cards stored by that
 * same call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 아레나 전투 매니저.
/// </summary>
public class PVPArenaManager : Singleton<PVPArenaManager>
{
    #region Properties

    /// <summary>
    /// 승수.
    /// </summary>
    public int Victories { get; set; }

    /// <summary>
    /// This is an absolute local time, built from the remaining buff seconds in the arena info
    /// message.
    /// </summary>
    public DateTime EndBuffTime { get; set; }

    public byte TargetAceIndex { get; set; }
    
    public List<BasicArenaPlayer> ArenaPlayerList = new List<BasicArenaPlayer>();
    /// <summary>
    /// The team has fixed space for 11 cards, so a message team longer than 11 entries cannot be
    /// stored.
    /// </summary>
    public InvenCard[] TargetTeam = new InvenCard[11];

    // 패시브 매니저 스킬들에 대한 정보
    public List<InvenCard> ManagerList = new List<InvenCard>();

    /// <summary>
    /// 매칭된 타겟 SID.
    /// </summary>
    public int ArenaMatchTargetSID { get; set; }

    public SC_ArenaMatchComplete ArenaMatchCompleteMsg { get; set; }

    /// <summary>
    /// PVP에서 1승시 적립되는 수치
    /// </summary>
    public const int c_nWinGP = 1;

    /// <summary>
    /// PVP에 입장하기 위해 필요한 정수.
    /// </summary>
    public const int c_nNeedEnterGlobe = 1;
    #endregion

    public void Initialize()
    {
        ArenaPlayerList.Clear();
        Victories = 0;
    }

    /// <summary>
    /// PVPArena의 정보를 세팅해 준다.
    /// </summary>
    /// <param name="msg"></param>
    public void SetPVPArenaInfo(SC_ArenaInfo msg, int attachedInfoStartOffset)
    {
        ArenaPlayerList.Clear();

        Victories = msg.con_win;
        EndBuffTime = DateTime.Now.AddSeconds(msg.remain_buff_time);

        // Player records follow the fixed message in RecvBuf, packed back to back from
        // attachedInfoStartOffset. Record i starts at offset + i × size: with a size of 40 and an
        // offset of 100, the third record (i = 2) starts at 180.
        int nSize = CNetConverter.GetSize<BasicArenaPlayer>();

        for (int i = 0; i < msg.target_count; ++i)
        {
            BasicArenaPlayer player = CNetConverter.ByteArrayToObject<BasicArenaPlayer>(SingletonBehaviour<NetworkManager>.Instance.RecvBuf, attachedInfoStartOffset + i * nSize);
            ArenaPlayerList.Add(player);
        }
    }

    public void SetPVPArenaTargetInfo(SC_ArenaTargetInfo ArenaTargetInfoMsg)
    {
        // Only the manager list is cleared; TargetTeam is overwritten slot by slot, and any slot
        // past the message's team length keeps its old card.
        ManagerList.Clear();

        TargetAceIndex = ArenaTargetInfoMsg.target_ace_index;
        for (int i = 0; i < ArenaTargetInfoMsg.target_team.Length; i++)
        {
            TargetTeam[i] = new InvenCard(ref ArenaTargetInfoMsg.target_team[i], eINVENCARD_OWN.RIVAL);
            Debug.Log(string.Format("ArenaMatchTargetInfo Index : {0}, ID : {1}", i, ArenaTargetInfoMsg.target_team[i].basic_card.iId));
        }


        InvenCard managerInfo = null;
        for (int i = 0; i < ArenaTargetInfoMsg.manager.Length; ++i)
        {
            // Manager entries with an id of 0 are empty and are skipped.
            if (ArenaTargetInfoMsg.manager[i].iId == 0)
                continue;

            managerInfo = new InvenCard(ref ArenaTargetInfoMsg.manager[i], eINVENCARD_OWN.RIVAL);
            Debug.Log(string.Format("ArenaMatchTargetInfo Manager Index : {0}, ID : {1}", i, ArenaTargetInfoMsg.manager[i].iId));

            ManagerList.Add(managerInfo);
        }

        Debug.Log(string.Format("MatchTargetInfo Ace Index : {0}", TargetAceIndex));

        #region Front,Middle,Rear 포지션 설정
        // The ace card must be valid, with its index inside the team and CharInfo set, because its
        // level and first element seed every replacement card.
        InvenCard TargetAceInfo		= GetTargetAceInfo();
        eChPosition Position		= eChPosition.NONE;
        int nSetPosition			= 0;

        for (int i = 0; i < (int)eTEAM_DATA_SLOT_SIZE.DEFAULT_CARD_SLOT_SIZE; i++)
        {
            // Position advances each time i reaches a multiple of MAX_COUNT, starting from NONE.
            // With a MAX_COUNT of 3, slots 0–2 get NONE+1, slots 3–5 get NONE+2, and so on.
            nSetPosition			= i % (int)eChPosition.MAX_COUNT;
            if ((nSetPosition) == 0)				// 0이 나오면 0 1 2
            {
                Position			= (eChPosition)((int)Position + 1);
            }

            // Slots with no character, or a Ch_ID of 0, are replaced by a generated card for that
            // position at the ace's level and first element.
            if (TargetTeam[i].CharInfo == null || 
				TargetTeam[i].CharInfo.Ch_ID == 0)
            {
                TargetTeam[i] = Singleton<TeamFormationManager>.Instance.CreateExceptitonExtra(Position, TargetAceInfo.Lv, TargetAceInfo.CharInfo.Ch_Elements[0]);
            }
        }
        #endregion
    }

    public InvenCard GetTargetAceInfo()
    {
        return TargetTeam[TargetAceIndex];
    }
    
    /// <summary>
    /// 매니저가 가진 스킬의 타입에 맞는 총합을 계산한다.
    /// </summary>
    /// <param name="eEffect"></param>
    /// <returns></returns>
    public int GetValuePVPTargetByAllManager(eSKEFFECT eEffect)
    {
        // 매니저가 가진 스킬의 타입에 맞는 총합을 계산한다.
        int nReqValue = 0;
        // For each manager card, every effect entry of its talent skill that matches the requested
        // type adds its value. Each value is cut to an int before it is added, so two entries
        // worth 12.7 give 24. Skills missing from the database add nothing, and an empty list
        // returns 0.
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
}
