/*
 * Sets up the event tutorial match. It builds the user's side from team formation 1 in a fixed
 * 3-3-3-1 layout plus one extra tutorial card, and builds the rival side from the match row's
 * per-slot character ids and levels. Both sides are handed to BattleInfo, and then the match-start
 * request is sent. Awake drives the whole flow, and CreateUserCards must run after the position
 * lists are filled, because it reads m_UserPosInvenCardList and m_AceCard.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class STEP_EVENTMATCH1 : TutorialState
{
	/// <summary>
	/// The character id and level of the card added to the user's side; that card's Ch_Position
	/// decides which group it joins.
	/// </summary>
	private const int c_nAddCharId = 10501; // 공격 시뮬
	private const int c_nAddCharLv = 1;
	/// <summary>
	/// Passed to GetCardExceptionExtra for every card taken from the formation.
	/// </summary>
	private const ushort c_nUserExtraLevel = 5;

	private TeamFormation m_TeamFormation = null;
	private InvenCard m_AceCard = null;
	private FormationType m_eFormationType;
	private Chapter m_Chapter = null;
	private Match m_Match = null;
	private int m_nChapterId = 0;
	private int m_nMatchId = 0;

	private ArrayList m_arUserCardList = null;
	private ArrayList m_arRivalCardList = null;

	/// <summary>
	/// One list per position group, with index equal to the position value minus 1; Awake replaces
	/// this array before filling it.
	/// </summary>
	private List<InvenCard>[] m_UserPosInvenCardList = new List<InvenCard>[4];	// 유저가 들고 있는 모든 카드

	void Awake()
	{
		// 첫 장면에서 레벨업 시 나오는 BG를 세팅한다.
		TutorialManager.Instance.SetPossibleBG(Vector3.zero, 0f, 0f);

		// Read from static fields on TutorialManager each time this step wakes.
		m_nChapterId = TutorialManager.st_nEventChapterId;
		m_nMatchId = TutorialManager.st_nEventMatchId;

		// 유저 팀 구성, 테스트용
		m_TeamFormation = TeamFormationManager.Instance.GetFormation(1);
		// 유저 에이스 카드
		m_AceCard = m_TeamFormation.Ace;

		m_Chapter = DBManager.Instance.GetGameChapter(m_nChapterId);
		m_Match = DBManager.Instance.GetGameMatch(m_nMatchId);

		// 유저
		m_UserPosInvenCardList = new List<InvenCard>[4];

		// Entry k is how many cards are taken for position k+1.
		int[] arFormationCardNum = new int[4] { 3, 3, 3, 1 };	// 3-3-3-1로 넘김

		for( int k=0; k<4; ++k )
		{
			m_UserPosInvenCardList[k] = new List<InvenCard>();

			for( int i=0; i<arFormationCardNum[k]; ++i )
			{
				// 튜토리얼 경우 주어진 scv 차트인펏의 캐릭터 정보를 사용
				m_UserPosInvenCardList[k].Add(m_TeamFormation.GetCardExceptionExtra((eChPosition)(k + 1), i, c_nUserExtraLevel));
			}
		}

		// Gets a fresh handle, with zero or null in every field past the level.
		InvenCard cardTutorial = new InvenCard(HandleGenerator.Instance.Gen(), c_nAddCharId, c_nAddCharLv, 0,
				0, 0, 0, 0, 0, 0, null, null, 0, 0, 0);

		// Position values start at 1, so a card with position 2 lands in list 1, which makes that
		// group four cards.
		int nAddCharPos = (int)cardTutorial.CharInfo.Ch_Position - 1;
		
		m_UserPosInvenCardList[nAddCharPos].Add(cardTutorial);

		// 유저 카드
		CreateUserCards();
	
		// 적
		CreateRivalCards();

		// 매치 시작
		CS_MatchStart recvMsg = new CS_MatchStart();
		recvMsg.match_id = m_Match.match_id;
		recvMsg.friend_sid = 0;
		recvMsg.team_id = 0;

		BattleInfo.Instance.SelectedTeamIdx = 1;

		// Sent only after both sides and the match data are registered with BattleInfo.
		NetworkManager.Instance.ReqSendMsg(recvMsg);

		TutorialManager.Instance.ClearCurrentObject();
		TutorialManager.Instance.DetachNGUIAnchor();
	}

	private void CreateUserCards()
	{
		m_arUserCardList = new ArrayList();

		for(int k=0; k<m_UserPosInvenCardList.Length; ++k)
		{
			for(int i=0; i<m_UserPosInvenCardList[k].Count; ++i)
			{
				Card card = new Card();

				card.data = m_UserPosInvenCardList[k][i];
				if(card.data == m_AceCard)
				{
					card.isAce = true;
				}
				// The group index doubles as the skill-effect slot, except for the last group,
				// which is set to DF.
				card.eSkillEffPos = (eSKILL_EFF_POS)k;
				if(k == 3)
				{
					card.eSkillEffPos = eSKILL_EFF_POS.DF;
				}
				m_arUserCardList.Add(card);
			}
		}

		// The first group holding four cards picks the formation; with the 3-3-3-1 base, that is
		// the group the extra card joined. If it joined the last group, no branch matches and the
		// field keeps the value it already has.
		if(m_UserPosInvenCardList[0].Count == 4)
		{
			m_eFormationType = FormationType.f334;
		}
		else if(m_UserPosInvenCardList[1].Count == 4)
		{
			m_eFormationType = FormationType.f343;
		}
		else if(m_UserPosInvenCardList[2].Count == 4)
		{
			m_eFormationType = FormationType.f433;
		}

		BattleInfo.Instance.SetPlayerCards( m_arUserCardList, m_eFormationType );
		
		BattleInfo.Instance.SetMatchData( eCONTENT.NORMAL, eCHAPTER.NORMAL, m_Chapter, m_Match, (eWEATHER)m_Match.match_weather, m_Match.match_background );
	}

	private void CreateRivalCards()
	{
		// Laid out as four groups of four: the f slots, the m slots, the d slots, then the g slot
		// padded with three zeros, so index / 4 is the group.
		int[] arMatchPlayer = new int[16]
		{
			m_Match.match_player_f1,
			m_Match.match_player_f2,
			m_Match.match_player_f3,
			m_Match.match_player_f4,

			m_Match.match_player_m1,
			m_Match.match_player_m2,
			m_Match.match_player_m3,
			m_Match.match_player_m4,

			m_Match.match_player_d1,
			m_Match.match_player_d2,
			m_Match.match_player_d3,
			m_Match.match_player_d4,
			
			m_Match.match_player_g,
			0,
			0,
			0,
		};

		// Uses the same slot order as arMatchPlayer, so index k gives the level of
		// arMatchPlayer[k].
		int[] arMatchPlayerLv = new int[16]
		{
			m_Match.match_player_f1_lv,
			m_Match.match_player_f2_lv,
			m_Match.match_player_f3_lv,
			m_Match.match_player_f4_lv,

			m_Match.match_player_m1_lv,
			m_Match.match_player_m2_lv,
			m_Match.match_player_m3_lv,
			m_Match.match_player_m4_lv,

			m_Match.match_player_d1_lv,
			m_Match.match_player_d2_lv,
			m_Match.match_player_d3_lv,
			m_Match.match_player_d4_lv,
			
			m_Match.match_player_g_lv,
			0,
			0,
			0,
		};

		// 직업별 숫자
		int[] arRivalCardsNum = new int[4];
		for(int k=0; k<4; ++k)
		{
			for( int i=0; i<4; ++i )
			{
				// A zero id marks an empty slot.
				if( arMatchPlayer[k * 4 + i] != 0 )
				{
					arRivalCardsNum[k]++;
				}
			}
		}

		// 대형설정
		FormationType eFormationType;
		// Unlike the user side, f433 is the fallback here when neither of the first two groups is
		// full.
		if(arRivalCardsNum[0] == 4)
		{
			eFormationType = FormationType.f334;
		}
		else if(arRivalCardsNum[1] == 4)
		{
			eFormationType = FormationType.f343;
		}
		else
		{
			eFormationType = FormationType.f433;
		}

		int[] arRivalCardInPosNum = new int[11];	// 연산을 용이하게 위해서 11

		// Seeds the per-group counters that the loop below counts down.
		arRivalCardsNum.CopyTo(arRivalCardInPosNum, 0);

		m_arRivalCardList = new ArrayList();
		for(int k=0, nPos=0; k<arMatchPlayer.Length; ++k )
		{
			// Empty slots are skipped and use up no position counter.
			if(arMatchPlayer[k] == 0)
				continue;

			Card card = new Card();
			InvenCard invenCard = new InvenCard(HandleGenerator.Instance.Gen(),
				arMatchPlayer[k],
				(ushort)arMatchPlayerLv[k],
				0,
				(ushort)0,
				(ushort)0,
				(ushort)0,
				(ushort)0,
				(ushort)0,
				(byte)0,
				(byte[])null,
				(long[])null,
				(byte)0,
				(byte)0,
				(ushort)0);

			card.data = invenCard;

			// Matched by character id rather than by slot, so every card with the ace's id is
			// flagged.
			if(arMatchPlayer[k] == m_Match.match_player_ace)
			{
				card.isAce = true;
			}

			if(arMatchPlayer[k] == m_Match.match_player_g)
			{
				card.IsGK = true;
			}

			// Cards arrive in group order, so each group's counter runs down to zero, and a card
			// that drives it negative belongs to the next group. With counts {3,4,3,1}, the fourth
			// card takes counter 0 to -1, so nPos becomes 1 and that counter goes from 4 to 3.
			arRivalCardInPosNum[nPos]--;
			if(arRivalCardInPosNum[nPos] < 0)
			{
				nPos++;
				arRivalCardInPosNum[nPos]--;
			}

			card.eSkillEffPos = (eSKILL_EFF_POS)nPos;
			// The last group maps to GK, which has no effect slot of its own, so it is shown as
			// DF.
			if(card.eSkillEffPos == eSKILL_EFF_POS.GK)
			{
				card.eSkillEffPos = eSKILL_EFF_POS.DF;
			}
			
			m_arRivalCardList.Add(card);
		}
	
		arRivalCardInPosNum = null;

		BattleInfo.Instance.SetRivalCards( m_arRivalCardList, eFormationType );
	}
}
