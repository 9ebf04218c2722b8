/*
 * Keeps up to five decks keyed by deck number 1 to 5, creating each one empty on first request,
 * and sends them to the server. ReloadFromInven refreshes every stored deck from the inventory,
 * and HasCardAtAnyFormation searches all five. Save packs each stored deck, its capacity and the
 * deck-5 PVP support card into one update message per deck.
 */
using System.Collections.Generic;
using UnityEngine;

// 덱 관리자.
public class TeamFormationManager : Singleton<TeamFormationManager>
{
    public const string c_strSavePlayTeamIndex = "PlayTeamIdx";

    // 관리.
    public sbyte CurTeamIdx { get; set; }
    private Dictionary<sbyte, TeamFormation> m_FormationList = new Dictionary<sbyte, TeamFormation>();
    public Dictionary<sbyte, TeamFormation> FormationList { get { return m_FormationList; } }
    public TeamFormation CurTeamFormation { get { return GetFormation(CurTeamIdx); } }

    private TeamFormationManager()
    {
    }

    public void ReloadFromInven()
    {
        foreach (var kv in FormationList)
        {
            kv.Value.ReloadFromInven();
        }
    }
    // 얻기.
    public TeamFormation GetFormation(int teamIdx)
    {
        // Numbers outside 1-5 give null; a valid number not yet stored gets a new empty formation,
        // which is kept.
        if (teamIdx <= 0 || teamIdx > 5)
            return null;

        TeamFormation val;
        if (!FormationList.TryGetValue((sbyte) teamIdx, out val))
        {
            val = new TeamFormation();
            val.TeamIdx = (sbyte) teamIdx;
            FormationList.Add((sbyte) teamIdx, val);
        }

        return val;
    }

    // 포메이션에 선택한 선수가 있다면 true를 반환.
    public bool HasCardAtAnyFormation(InvenCard card)
    {
        // Calls GetFormation for all five numbers, so this creates any deck not yet stored.
        for (int i = 1; i <= 5; ++i)
        {
            var formation = GetFormation(i);
            if (formation.HasCard(card))
                return true;
        }

        return false;
    }

    // 외부 호출 메서드.

    // 저장하기.
    public void Save()
    {
        // Nothing is sent while the network is not activated.
        if (NetworkManager.Instance.IsActivated)
        {
            // The support card comes from deck 5's PVP slot. GetFormation(5) runs before the loop,
            // so deck 5 exists and is sent as well.
            var cardList = Singleton<TeamFormationManager>.Instance.GetFormation(5).GetLineInfo(eChPosition.PVP);
            foreach (var kv in FormationList)
            {
                CS_UpdateTeam p = new CS_UpdateTeam();
                kv.Value.ToServerData(out p.updated_team);
                // Only the deck equal to this manager's CurTeamIdx is flagged as the main team.
                p.isMainTeam = (byte)(kv.Value.TeamIdx == CurTeamIdx ? 1 : 0);
                // Every message carries the same support card handle, or 0 when the PVP slot is
                // empty.
                p.support_card_sid = cardList[0] != null ? cardList[0].Handle : 0; 
                p.ability = kv.Value.CalcTeamCapacity();
                NetworkManager.Instance.ReqSendMsg(p);
            }
            PVPManager.Instance.SupportCardID = cardList[0] != null ? cardList[0].Handle : 0;
        }
    }

    // 특수 카드(Exception 선수) 생성.
    public InvenCard CreateExceptitonExtra(eChPosition pos, ushort level, eChElement element)
    {
        // Builds the same kind of placeholder as TeamFormation.GetCardExceptionExtra does for an
        // empty slot.
        int chId = InvenCard.GetIDByPosition(pos, element);
        var card = new InvenCard(0, chId, level);
        return card;
    }

    // 위치 강화 여부 체크 & 포지션 버프 바인딩
    public void SetPositionBonus(InvenCard _InvenCard, eChPosition pos, int index)
    {
        _InvenCard.CheckPositionBonus(pos, index);
        _InvenCard.CalcGameStats();
    }
	
    // 획득 이벤트 - 획득한 카드 리스트 넣어주기 
    public int GetTeamCapacity(List<InvenCard>[] InvenCardList)
	{
		int capacity = 0;
		// Sums capacity over every card of every list in the array.
		for(int i = 0; i < InvenCardList.Length; i++)
		{
			for(int j = 0 ;j<InvenCardList[i].Count; j++)
			{
				InvenCard card = InvenCardList[i][j];
				capacity += UIUtil.GetCardCapacity(card);   
				
			}
		}
		
		return capacity;
		      
	}
}
