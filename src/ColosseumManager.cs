using System;
using System.Collections.Generic;

/// <summary>
/// 콜로세움 정보관리 싱글톤
/// </summary>
public class ColosseumManager : Singleton<ColosseumManager>
{
	/// <summary>
	/// 투기장 Rank에 따른 Rate등급 처리
	/// </summary>
	public const int c_nRateRank	= 50;
	
	/// <summary>
	/// 보상 GP
	/// </summary>
	public const int c_nNORRewardGP		= 1;
	public const int c_nCHAMPRewardGP	= 3;

	/// <summary>
	/// 보상 유입가능한 소모 지적
	/// </summary>
	public const int c_nValidEnterLevel	= 8;

	/// <summary>
	/// 시즌 기간(일)
	/// </summary>
	private const int c_nRemainDays = 7;

	/// <summary>
	/// 상위 랭킹 목록
	/// </summary>
	public BasicColosseumRank[] arRankList = new BasicColosseumRank[5];

	/// <summary>
	/// 친구 랭킹 목록
	/// </summary>
	public List<BasicColosseumRank> arFriendRankList = new List<BasicColosseumRank>();

	/// <summary>
	/// 현재 랭크
	/// </summary>
	public int Rank { get; set; }

	/// <summary>
	/// 현재 승수
	/// </summary>
	public int Match { get; set; }

	/// <summary>
	/// 현재 점수(랭킹결정)
	/// </summary>
	public int Score { get; set; }

	/// <summary>
	/// 일반 보상 처리기준 매치수
	/// </summary>
	public int BattleMatchId { get; set; }

	/// <summary>
	/// 우승팀이었어?
	/// </summary>
	public bool BattleChamp { get; set; }

	/// <summary>
	/// 우승팀 보상 처리기준매치수
	/// </summary>
	public int BattleChampMatchId { get; set; }

	/// <summary>
	/// 우승팀 매치수
	/// </summary>
	public int ChampMatch { get; set; }

	/// <summary>
	/// 우승팀 매치 번호
	/// </summary>
	public int ChampMatchLv { get; set; }

	/// <summary>
	/// 최고 승수
	/// </summary>
	public int HighMatch { get; set; }

	/// <summary>
	/// 최고 점수
	/// </summary>
	public int HighScore { get; set; }

	/// <summary>
	/// 시즌(들어갈때 참조될 시즌)
	/// </summary>
	public int Season { get; set; }

	/// <summary>
	/// 최대 순위 정보수
	/// </summary>
	public int MaxList { get; set; }

	/// <summary>
	/// 시즌에 리셋할 수 있는 횟수
	/// </summary>
	public int FreeReset { get; set; }

	/// <summary>
	/// 콜로세움 승패 정보(보상 처리시 필요)
	/// </summary>
	public SC_ColosseumComplete CompleteMsg { get; set; }

	/// <summary>
	/// 보상 상태
	/// </summary>
	public int RewardType { get; set; }

	/// <summary>
	/// 친구 랭킹 숫자
	/// </summary>
	public int FriendCount { get; set; }

	/// <summary>
	/// 접속할 투기장 리미트타입
	/// </summary>
	public eCOLOSSEUM ChampType
	{
		// Any nonzero isChamp value from the server selects the special arena type.
		get { return (this.ChampMatch != 0) ? eCOLOSSEUM.CHAMPION : eCOLOSSEUM.NORMAL; }
	}

	/// <summary>
	/// 콜로세움 시즌이 끝나는 시간 정보
	/// </summary>
	public DateTime EndSeason { get; set; }

	/// <summary>
	/// 남은시간 Timespan(조회시에 참조하지 마세요)
	/// </summary>
	public TimeSpan DisTimeSpan { get; set; }

	/// <summary>
	/// 초기화시 결정됨(프로모션등 옵션 추가적으로 필요할 수도 있는지 확인 필요)
	/// </summary>
	public int TotalRemainMinutes { get; set; }

	/// <summary>
	/// 남은 시간 
	/// </summary>
	public int RemainMinutes { get; set; }

	/// <summary>
	/// 콜로세움 패킷 정보 수신처리
	/// </summary>
	/// <param name="InfoMsg">패킷메시지</param>
	/// <param name="attachedInfoStartOffset"></param>
	public void SetColosseumInfo(SC_ColosseumInfo InfoMsg, int attachedInfoStartOffset)
	{
		arFriendRankList.Clear();

		Rank		= InfoMsg.now_rank;
		Match		= InfoMsg.now_match;
		Score		= InfoMsg.now_score;
		ChampMatch	= InfoMsg.isChamp;
		ChampMatchLv = InfoMsg.champ_lv;
		
		HighMatch	= InfoMsg.high_match;
		HighScore	= InfoMsg.high_score;
		Season		= InfoMsg.season;

		MaxList		= InfoMsg.max_list;
		FreeReset	= InfoMsg.free_reset;
		
		// Copies the top-rank array from the packet into the fixed five-entry arRankList.
		CNetConverter.ArrayMemCopy(InfoMsg.Rank, arRankList);

		RewardType		= InfoMsg.reward_type;

		FriendCount		= InfoMsg.friend_rank_count;
		int infoSize	= CNetConverter.GetSize<BasicColosseumRank>();

		// Friend entries come after the packet in the receive buffer, packed one after another;
		// entry 2 starts at the offset plus 2 * infoSize.
		for (int idx = 0; idx < FriendCount; idx++)
		{
			BasicColosseumRank FriendRank = CNetConverter.ByteArrayToObject<BasicColosseumRank>(SingletonBehaviour<NetworkManager>.Instance.RecvBuf, attachedInfoStartOffset + (idx * infoSize));
			arFriendRankList.Add(FriendRank);
		}
		arFriendRankList.Sort(SortFriendRank);

		// Always 7 days, 10080 minutes, whatever EndSeason holds.
		TotalRemainMinutes	= c_nRemainDays * 24 * 60;
		SetRemainMinutes();
	}

	/// <summary>
	/// 친구들간의 콜로세움 랭킹 정렬함수, 승수 내림차순, 점수 내림차순
	/// </summary>
	private int SortFriendRank(BasicColosseumRank RankA, BasicColosseumRank RankB)
	{
		// 내림차순
		if (RankA.match > RankB.match)
		{
			return -1;
		}
		else if (RankA.match < RankB.match)
		{
			return 1;
		}
		else
		{
			// 내림차순
			if(RankA.score > RankB.score)
			{
				return -1;
			}
			else if(RankA.score < RankB.score)
			{
				return 1;
			}
		}
		return 0;
	}

	/// <summary>
	/// 시즌 종료까지 남은시간 Set
	/// </summary>
	public void SetRemainMinutes()
	{
		// Uses local time; once the season has ended RemainMinutes turns negative. EndSeason must
		// be set before this runs.
		DisTimeSpan		= EndSeason - DateTime.Now;
		// The cast drops the fraction, so 90.9 minutes left gives 90.
		RemainMinutes	= (int)DisTimeSpan.TotalMinutes;
	}

	/// <summary>
	/// 최상위 3명 안에 있냐
	/// </summary>
	/// <param name="nRank"></param>
	/// <returns></returns>
	public bool IsHighRank(int nRank)
	{
		switch(nRank)
		{
			case 1:
			case 2:
			case 3:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// 최우수 50위 안에 든다
	/// </summary>
	/// <param name="nRank"></param>
	/// <returns></returns>
	public bool IsRateHighRank(int nRank)
	{
		// Any rank of 50 or lower counts, zero and negative values included.
		return nRank <= c_nRateRank;
	}

	/// <summary>
	/// 내 친구들 랭킹 순위
	/// </summary>
	/// <returns></returns>
	public int GetMyFriendRank()
	{
		for(int i = 0; i < arFriendRankList.Count; ++i)
		{
			// 본인 세션이랑 일치하는가
			if(arFriendRankList[i].sid == SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.UserHandle)
			{
				// Returns a zero-based position within the sorted friend list.
				return i;
			}
		}
		// Not finding the player also returns 0, the same as being first.
		return 0;
	}
}
