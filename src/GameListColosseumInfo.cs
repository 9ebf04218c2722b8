/*
 * Runs a colosseum screen that shows the current arena match, a paged ranking list, season
 * progress and a header of player currencies, all read from singleton managers. ShowColosseumInfo
 * resets the paging state and chooses the tab-button set by server region. It then plays the slide
 * tweens and fills the battle, ranking, season and title-bar areas in turn. CurPage, TabPage and
 * CurMaxList are shared by the tab and page button handlers, the page arithmetic and the row
 * renderers. The high and global tabs fetch each page from the server and redraw only when
 * OnRecv_SC_ColosseumChangeRankPage copies the reply into ColosseumManager.arRankList, while the
 * friend tab draws from the local arFriendRankList. Every network request registers its receiver
 * before sending, and each reply handler deregisters it first.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class GameListColosseumInfo : MonoBehaviour {

	/// <summary>
	/// Rows per ranking page; the page-count arithmetic in GetTotalPage and UpdatePageLabel divides
	/// by this, and the friend renderer multiplies the page index by it.
	/// </summary>
	private const int c_nMaxCountOnePage = 5;
	private const int c_nMaxPage = 20;
	/// <summary>
	/// Cap on how many ranks are paged through, applied in GetTotalRankCount. A player ranked above
	/// it gets their own row appended on the last high-rank page.
	/// </summary>
	private const int c_nExceptionShowRank = 100;
	/// <summary>
	/// Written straight into the rank label's x and y localScale in SetSeasonInfo, so ranks that
	/// IsRateHighRank accepts draw larger than the c_nNorFontSize ones.
	/// </summary>
	private const int c_nHighFontSize = 30;
	private const int c_nNorFontSize = 24;

	public Transform ParentBattleInfo;
	public Transform ParentRanking;
	public Transform ParentKrBtnsRank;
	public Transform ParentGlobalBtnsRank;
	public Transform ParentSeasonInfo;
	public Transform ParentTitleBar;
	public GameObject SprChampionBG;
	/// <summary>
	/// Previous-season reward button tween; SetRewardStateType plays it when RewardType is 1, and
	/// otherwise disables it and leaves it at half alpha.
	/// </summary>
	public TweenAlphaGroup BtnPrevSeasonRewardTw;

	// Ranking
	private int CurPage;
	/// <summary>
	/// Selected ranking tab: 0 is high rank, 1 is friends, 2 is global. ShowColosseumInfo starts on
	/// 2 for global servers and on 0 otherwise.
	/// </summary>
	private int TabPage;
	/// <summary>
	/// Size of the ranked list currently shown; it is seeded from ColosseumManager.MaxList and
	/// overwritten by every page reply, and GetTotalRankCount uses it for tabs 0 and 2.
	/// </summary>
	private int CurMaxList;

	//선택한 Tab버튼의 Background
	private GameObject BtnHighRankBackground;
	/// <summary>
	/// Highlight objects of the tab buttons, rebound on every ShowColosseumInfo from whichever
	/// button set is active. The global one stays null on non-global servers, so SetRankBtn
	/// null-checks it.
	/// </summary>
	private GameObject BtnFriendRankBackground;
	private GameObject BtnGlobalRankBackground;

	// 나의 이름 색.
	private static Color c_MyNameLabelColor = new Color(((float)0xfe / (float)0xff), ((float)0xee / (float)0xff), ((float)0x63 / (float)0xff));

	/// <summary>
	/// Opens only the title bar, replaying its slide tween with the Play-then-Reset pair used
	/// throughout this class, and hides the champion background until the flag tween calls
	/// SetChampionBG.
	/// </summary>
	public void Show() {
		ParentTitleBar.gameObject.SetActive(true);
		ParentTitleBar.GetComponent<TweenPosition>().Play(true);
		ParentTitleBar.GetComponent<TweenPosition>().Reset();
		SprChampionBG.gameObject.SetActive(false);
		SetTitleBarInfo();
	}

	/// <summary>
	/// Rewrites the header from PlayerAssetManager every time it is called, so callers use it to
	/// refresh after currencies change; spirit appears as a current value plus a separate "/max"
	/// label.
	/// </summary>
	private void SetTitleBarInfo()
	{
		// 기력.
		Transform bp = ParentTitleBar.Find("BP");
		UILabel LabelBP = bp.Find("Label").GetComponent<UILabel>();
		LabelBP.text = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Spirit.ToString();
		UILabel LabelBPTotal = bp.Find("LabelTotal").GetComponent<UILabel>();
		LabelBPTotal.text = "/" + SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxSpirit.ToString();

		// 진주.
		Transform cash = ParentTitleBar.Find("CRY");
		UILabel LabelCash = cash.Find("Label").GetComponent<UILabel>();
		// Cash and gold are shown with comma grouping, while spirit values use plain ToString.
		LabelCash.text = UIUtil.ConvertToNumStrWithComma(SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Cash);

		// 골드.
		Transform gp = ParentTitleBar.Find("GP");
		UILabel LabelGP = gp.Find("Label").GetComponent<UILabel>();
		LabelGP.text = UIUtil.ConvertToNumStrWithComma(SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.GP);
	}

	/// <summary>
	/// Entry point for the full screen, also reused after a reset reply. Paging state and the tab
	/// background references must be set before SetRankingInfo, because SetRankBtn and
	/// UpdateRankPage read them.
	/// </summary>
	public void ShowColosseumInfo()
	{
		CurPage = 0;
		// Global servers open on the global tab, which requests HIGH pages; other servers open on
		// the high-rank tab.
		TabPage = Singleton<OptionManager>.Instance.IsGlobalServer ? 2 : 0;
		// Seeds the list size so the page arithmetic works before any page reply has arrived.
		CurMaxList = Singleton<ColosseumManager>.Instance.MaxList;

		// Region 따라서 TabButton Show/Hide
		if (Singleton<OptionManager>.Instance.IsGlobalServer)
		{
			// GlobalBtns On
			ParentGlobalBtnsRank.gameObject.SetActive(true);
			ParentKrBtnsRank.gameObject.SetActive(false);
			//선택한 Tab 버튼 Background
			BtnHighRankBackground = ParentGlobalBtnsRank.Find("BtnHighRank").Find("Background").gameObject;
			BtnFriendRankBackground = ParentGlobalBtnsRank.Find("BtnFriendRank").Find("Background").gameObject;
			BtnGlobalRankBackground = ParentGlobalBtnsRank.Find("BtnGlobalRank").Find("Background").gameObject;
		}
		else
		{
			// KrBtns On
			ParentGlobalBtnsRank.gameObject.SetActive(false);
			ParentKrBtnsRank.gameObject.SetActive(true);
			//선택한 Tab 버튼 Background
			BtnHighRankBackground = ParentKrBtnsRank.Find("BtnHighRank").Find("Background").gameObject;
			BtnFriendRankBackground = ParentKrBtnsRank.Find("BtnFriendRank").Find("Background").gameObject;
			// The non-global button set has no global tab, so this stays null and SetRankBtn skips
			// it.
			BtnGlobalRankBackground = null;
		}

		//Show 대항전 정보 화면
		ParentBattleInfo.gameObject.SetActive(true);
		ParentRanking.gameObject.SetActive(true);
		ParentSeasonInfo.gameObject.SetActive(true);

		// Tweens start before the content is filled; the GroupFlag tween's finish callback later
		// decides whether the champion background shows.
		SetShowSlideAnim();

		SetBattleInfo();
		SetRankingInfo();
		SetSeasonInfo();

		SetTitleBarInfo();

		// Clears the match manager's starting chapter id whenever this screen is filled.
		Singleton<MatchManager>.Instance.m_PlayStartChapterId = 0;
	}



	/// <summary>
	/// Hides the three content panels and resets paging. The title bar and the tab background
	/// references are left as they are until the next ShowColosseumInfo.
	/// </summary>
	public void UnShow()
	{
		CurPage = 0;
		TabPage = 0;

		//UnShow 대항전 정보 화면
		ParentBattleInfo.gameObject.SetActive(false);
		ParentRanking.gameObject.SetActive(false);
		ParentSeasonInfo.gameObject.SetActive(false);
	}

	/// <summary>
	/// Restarts the slide-in tween of each ParentBattleInfo child that has one, plus the ranking
	/// and season panels.
	/// </summary>
	private void SetShowSlideAnim()
	{
		//Animation 정보 초기화
		foreach (Transform child in ParentBattleInfo)
		{
			TweenPosition tw = child.GetComponent<TweenPosition>();
			if (tw != null)
			{
				tw.Play(true);
				tw.Reset();
				// Only the flag group gets the finish callback, so the champion background appears
				// after the flag has slid in. Assigning with = rather than += keeps repeated shows
				// from stacking callbacks.
				if (child.name == "GroupFlag")
				{
					tw.onFinished = SetChampionBG;
				}
			}
		}

		ParentRanking.GetComponent<TweenPosition>().Play(true);
		ParentRanking.GetComponent<TweenPosition>().Reset();

		ParentSeasonInfo.GetComponent<TweenPosition>().Play(true);
		ParentSeasonInfo.GetComponent<TweenPosition>().Reset();
	}

	/// <summary>
	/// Fills the current-match area: it picks the flag variant for ChampType, shows round, team
	/// value and enemy ace, then switches to the end state when the last match is reached.
	/// </summary>
	private void SetBattleInfo()
	{
		//Initialize UI
		Transform ParentFlag = ParentBattleInfo.Find("GroupFlag");
		// Hides every flag variant by enum name, so the GroupFlag children must be named exactly
		// as each eCOLOSSEUM value below MAX.
		for (int i = 0; i < (int)eCOLOSSEUM.MAX; i++)
		{
			ParentFlag.Find(((eCOLOSSEUM)i).ToString()).gameObject.SetActive(false);
		}

		//Show Flag
		Transform CurTypeParent = ParentFlag.Find(Singleton<ColosseumManager>.Instance.ChampType.ToString());
		// Only the flag matching the current ChampType is turned back on.
		CurTypeParent.gameObject.SetActive(true);

		//CGameMatch Info 
		Match CGame = SingletonBehaviour<DBManager>.Instance.GetGameMatch(Singleton<ColosseumManager>.Instance.Match);
		CMatch CMatchData = CGame as CMatch;

		//번호에 맞춰 Update
		if (Singleton<ColosseumManager>.Instance.ChampType == eCOLOSSEUM.CHAMPION)
		{
			//Get RGameInfoCell
			RMatch RGame = SingletonBehaviour<DBManager>.Instance.GetGameMatch(Singleton<ColosseumManager>.Instance.ChampMatch) as RMatch;

			//Set Round Num
			UILabel LabelRound = ParentFlag.Find("LabelRound").GetComponent<UILabel>();
			// Round text formats the localized pattern with the CMatch's match_number.
			LabelRound.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_arena_order_game"), CMatchData.match_number);


			//Set TeamValue
			UILabel LabelTeamValue = ParentFlag.Find("LabelTeamValue").GetComponent<UILabel>();
			// Champion matches take the team value from the champion match with every card forced
			// to ChampMatchLv. For example, ChampMatchLv 5 rates all cards at level 5.
			int value = GetCMatchTeamCapacity(RGame, Singleton<ColosseumManager>.Instance.ChampMatchLv);
			LabelTeamValue.text = value.ToString();

			//Set Enemy Img
			Character EnemySide = SingletonBehaviour<DBManager>.Instance.GetCharacter(RGame.match_player_ace);
			UISprite SprEnemy = ParentFlag.Find("SprEnemy").GetComponent<UISprite>();
			ResourceManager.Instance.SetCharThumbnailImgSpr(SprEnemy, EnemySide);
		}
		else if (Singleton<ColosseumManager>.Instance.ChampType == eCOLOSSEUM.NORMAL)
		{
			//Set Round Num
			UILabel LabelRound = ParentFlag.Find("LabelRound").GetComponent<UILabel>();
			LabelRound.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_arena_order_game"), CMatchData.match_number);

			//Set TeamValue
			UILabel LabelTeamValue = ParentFlag.Find("LabelTeamValue").GetComponent<UILabel>();
			// Normal matches call without a level, so each card is rated at its own level from the
			// match row.
			int value = GetCMatchTeamCapacity(CMatchData);
			LabelTeamValue.text = value.ToString();

			//Set Enemy Img
			Character EnemySide = SingletonBehaviour<DBManager>.Instance.GetCharacter(CMatchData.match_player_ace);
			UISprite SprEnemy = ParentFlag.Find("SprEnemy").GetComponent<UISprite>();
			ResourceManager.Instance.SetCharThumbnailImgSpr(SprEnemy, EnemySide);
		}

		//Set LVChampion
		UILabel LabelChampLevel = ParentFlag.Find("LabelChampLevel").GetComponent<UILabel>();
		// The champion-level label is filled for both match types.
		LabelChampLevel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_arena_next_challenge_champion_lv"), Singleton<ColosseumManager>.Instance.ChampMatchLv);

		//BtnBattle Start Info
		Transform BtnBattle = ParentBattleInfo.Find("GroupBtn");
		UILabel LabelBP = BtnBattle.Find("BtnBattleStart").Find("LabelBP").GetComponent<UILabel>();
		// The battle button shows the BP the current match requires.
		LabelBP.text = CMatchData.match_req_bp.ToString();

		//BtnBattle불가능 할때 때리면 안 됨

		//마지막 판 이후 화면
		bool isEnd = IsEnd(CMatchData.match_number);
		// At the last match the end group replaces the decoration and the flag.
		ParentBattleInfo.Find("GroupEnd").gameObject.SetActive(isEnd);
		ParentBattleInfo.Find("GroupDeco").gameObject.SetActive(!isEnd);
		ParentBattleInfo.Find("GroupFlag").gameObject.SetActive(!isEnd);
		// The button is put back to enabled first, because this method reruns through RefreshInfo
		// and ShowColosseumInfo and would otherwise keep an earlier end state.
		BtnBattle.GetComponent<UIPanel>().alpha = 1.0f;
		BtnBattle.Find("BtnBattleStart").GetComponent<BoxCollider>().enabled = true;

		if (isEnd)
		{
			// In the end state the button is dimmed and its collider turned off, so taps on it are
			// ignored.
			BtnBattle.GetComponent<UIPanel>().alpha = 0.6f;
			BtnBattle.Find("BtnBattleStart").GetComponent<BoxCollider>().enabled = false;
			ParentBattleInfo.Find("GroupEnd").GetComponent<TweenAlpha>().Play(true);
			ParentBattleInfo.Find("GroupEnd").GetComponent<TweenAlpha>().Reset();
		}
	}

	/// <summary>
	/// True only when the match number equals the DB's CMatch count exactly.
	/// </summary>
	private bool IsEnd(int MatchNumber)
	{
		return (MatchNumber == SingletonBehaviour<DBManager>.Instance.MaxCMatchCount);
	}

	/// <summary>
	/// Highlights the selected tab and then renders the current page; it is also called from
	/// RefreshInfo.
	/// </summary>
	private void SetRankingInfo()
	{
		//Rank버튼 set
		SetRankBtn(TabPage);
		//Rank Set
		UpdateRankPage(CurPage);
	}

	/// <summary>
	/// Fills the season panel: season number, name, rank with optional percentile, ace card, match
	/// and score stats, the reward button and the time slider.
	/// </summary>
	private void SetSeasonInfo()
	{
		//시즌
		UILabel LabelSeason = ParentSeasonInfo.Find("LabelSeason").GetComponent<UILabel>();
		LabelSeason.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_arena_season_number"), Singleton<ColosseumManager>.Instance.Season);
		UILabel LabelName = ParentSeasonInfo.Find("LabelName").GetComponent<UILabel>();
		// Global의 경우에는 HandleName표시안함!
		LabelName.text = Util.GetStringTrimNull(SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.NickName);
		// The nickname label shows only on non-global servers, and the global rank label only on
		// global servers.
		LabelName.gameObject.SetActive(!Singleton<OptionManager>.Instance.IsGlobalServer);

		//GlobalServer 팀명 비활성화
		UILabel LabelGlobalRank = ParentSeasonInfo.Find("LabelGlobalRank").GetComponent<UILabel>();
		LabelGlobalRank.gameObject.SetActive(Singleton<OptionManager>.Instance.IsGlobalServer);
		//Rank
		UILabel LabelRank = ParentSeasonInfo.Find("LabelRank").GetComponent<UILabel>();
		UILabel LabelRateRank = ParentSeasonInfo.Find("LabelRank1").GetComponent<UILabel>();
		// Ranks that IsRateHighRank accepts show a larger rank label with no percentile, and all
		// other ranks get the smaller label plus a percentile label.
		if (Singleton<ColosseumManager>.Instance.IsRateHighRank(Singleton<ColosseumManager>.Instance.Rank))
		{
			LabelRank.transform.localScale = new Vector3(c_nHighFontSize, c_nHighFontSize, 1);
			LabelRank.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_arena_ranking"), Singleton<ColosseumManager>.Instance.Rank);
			LabelRateRank.gameObject.SetActive(false);
		}
		else
		{
			LabelRank.transform.localScale = new Vector3(c_nNorFontSize, c_nNorFontSize, 1);
			LabelRank.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_arena_ranking"), Singleton<ColosseumManager>.Instance.Rank);
			LabelRateRank.gameObject.SetActive(true);
			// 51위 - 2000위 백분율 계산.
			// 50위 넘는 랭킹에 한해서 상위 몇%인지 표시를 해준다.

			// 상위 몇 % 인지 => ((나의 순위 - 50 - 1) / (랭킹 최대치 - 50)) * 100
			float rate = ((Singleton<ColosseumManager>.Instance.Rank - 50 - 1) / (float)(Singleton<ColosseumManager>.Instance.MaxList - 50)) * 100.0f;

			// Position 계산 => LabelRank(Prefix) + '(' + ")"
			float x = LabelRank.relativeSize.x * LabelRank.transform.localScale.x + LabelRank.transform.localPosition.x;
			LabelRateRank.transform.localPosition = new Vector3(x, LabelRank.transform.localPosition.y, LabelRank.transform.localPosition.z);

			// 순위 백분율 출력.
			LabelRateRank.text = string.Format("({0:0.000}%)", rate);
		}

		ColosseumManager col = Singleton<ColosseumManager>.Instance;

		UILabel LabelBestValue;
		UILabel LabelScoreValue;
		//대전 정보
		Match CGame = SingletonBehaviour<DBManager>.Instance.GetGameMatch(col.Match);
		CMatch CMatchData = CGame as CMatch;

		//Main 캐릭터 정보
		int MainTeam = PlayerPrefs.GetInt(Singleton<OptionManager>.Instance.GetPlayerPrefsKey("PlayTeamIdx"));
		if (MainTeam == 0)
		{
			// Match List Show 화면에 진입하면서 기본장착팀이 실제 서버와 달라졌을시 간혹 IDX가 0으로 넘어 오는 경우가 있어서 0팀으로 Formation정보를 요청할시 에러가 난다. 
			// Formation을 1번이라도 Update했고 Team변경을 적용시키지 않았다면 이 문제가 생긴다. 
			MainTeam = 1;
		}
		// The ace of the main team's formation supplies the card thumbnail.
		TeamFormation cFormation = Singleton<TeamFormationManager>.Instance.GetFormation(MainTeam);

		//Card
		UISprite SprCard = ParentSeasonInfo.Find("SprCard").GetComponent<UISprite>();
		ResourceManager.Instance.SetCharThumbnailImgSpr(SprCard, cFormation.Ace, true);

		//GroupBattle
		Transform ParentGroupBattle = ParentSeasonInfo.Find("GroupBattle");
		LabelBestValue = ParentGroupBattle.Find("LabelCountValue").GetComponent<UILabel>();
		// Shows completed matches, which is the current match number minus one clamped at zero, so
		// match 1 shows 0.
		LabelBestValue.text = Mathf.Max(0, CMatchData.match_number - 1).ToString();

		LabelBestValue = ParentGroupBattle.Find("LabelBestValue").GetComponent<UILabel>();
		// Best match, current score and best score are all clamped so negative values display as
		// 0.
		LabelBestValue.text = Mathf.Max(0, col.HighMatch).ToString();

		//GroupScore
		Transform ParentGroupScore = ParentSeasonInfo.Find("GroupScore");
		LabelScoreValue = ParentGroupScore.Find("LabelScoreValue").GetComponent<UILabel>();
		LabelScoreValue.text = Mathf.Max(0, col.Score).ToString();
		LabelBestValue = ParentGroupScore.Find("LabelBestValue").GetComponent<UILabel>();
		LabelBestValue.text = Mathf.Max(0, col.HighScore).ToString();

		//Reward(Prev로 이전 시즌 보상)
		SetRewardStateType();
		// Reward button state and the season time slider are refreshed together with the rest of
		// the panel.
		SetRemainDate();
	}

	/// <summary>
	/// RewardType 1 animates the reward button; any other value stops the tween and dims the button
	/// to 0.5 alpha. It is also called after a reward reply.
	/// </summary>
	void SetRewardStateType()
	{
		if (Singleton<ColosseumManager>.Instance.RewardType == 1)
		{
			BtnPrevSeasonRewardTw.Play(true);
			BtnPrevSeasonRewardTw.Reset();
		}
		else
		{
			BtnPrevSeasonRewardTw.enabled = false;
			BtnPrevSeasonRewardTw.alpha = 0.5f;
		}
	}

	void SetRemainDate()
	{
		//시즌 종료일
		float fRatio = (float)(Singleton<ColosseumManager>.Instance.RemainMinutes) / (float)Singleton<ColosseumManager>.Instance.TotalRemainMinutes;

		Transform ParentSliderTime = ParentSeasonInfo.Find("SliderTime");
		UISlider SliderTime = ParentSliderTime.GetComponent<UISlider>();
		SliderTime.sliderValue = 1.0f - fRatio;

		UILabel LabelTime = ParentSliderTime.Find("LabelTime").GetComponent<UILabel>();
		LabelTime.text = UIUtil.ConvertToRemainTime("ui_arena_season_end_time", Singleton<ColosseumManager>.Instance.RemainMinutes);
	}

	/// <summary>
	/// Activates exactly one tab highlight for tab 0, 1 or 2; any other value leaves the highlights
	/// untouched.
	/// </summary>
	private void SetRankBtn(int nTabPage)
	{
		if (nTabPage == 0)
		{
			BtnHighRankBackground.SetActive(true);
			BtnFriendRankBackground.SetActive(false);
			if (BtnGlobalRankBackground != null) BtnGlobalRankBackground.SetActive(false);
		}
		else if (nTabPage == 1)
		{
			BtnHighRankBackground.SetActive(false);
			BtnFriendRankBackground.SetActive(true);
			if (BtnGlobalRankBackground != null) BtnGlobalRankBackground.SetActive(false);
		}
		else if (nTabPage == 2)
		{
			BtnHighRankBackground.SetActive(false);
			BtnFriendRankBackground.SetActive(false);
			if (BtnGlobalRankBackground != null) BtnGlobalRankBackground.SetActive(true);
		}
	}

	/// <summary>
	/// Fills one reused ranking row from a list entry. All three style groups are hidden first
	/// because the same row may have shown another style on an earlier page or tab.
	/// </summary>
	private void SetRankItem(Transform ParentRankItem, BasicColosseumRank ColoRank, int nRank, int index)
	{
		ParentRankItem.Find("High").gameObject.SetActive(false);
		ParentRankItem.Find("Normal").gameObject.SetActive(false);
		ParentRankItem.Find("Mine").gameObject.SetActive(false);

		// High ranks use the child "Rank{index}" under High, where index comes from the caller:
		// the row slot on the high list, or the friend-list position on the friend list.
		if (Singleton<ColosseumManager>.Instance.IsHighRank(nRank))
		{
			//High Rank
			Transform ParentHigh = ParentRankItem.Find("High");

			ParentHigh.gameObject.SetActive(true);

			// Hides every High child so only the one picked below stays visible.
			foreach (Transform child in ParentHigh)
			{
				child.gameObject.SetActive(false);
			}

			Transform ParentHighItem = ParentHigh.Find(string.Format("Rank{0}", index));

			ParentHighItem.gameObject.SetActive(true);

			UILabel LabelRank = ParentHighItem.Find("LabelRank").GetComponent<UILabel>();
			LabelRank.text = nRank.ToString();
		}
		else
		{
			//Normal Rank
			Transform ParentNormal = ParentRankItem.Find("Normal");
			ParentNormal.gameObject.SetActive(true);

			//Normal Rank Text
			UILabel LabelRank = ParentNormal.Find("LabelRank").GetComponent<UILabel>();
			// Normal ranks use the localized rank pattern instead of a bare number.
			LabelRank.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_arena_ranking"), nRank);
		}

		//Card
		Character character = SingletonBehaviour<DBManager>.Instance.GetCharacter(ColoRank.card_id);
		UISprite SprCard = ParentRankItem.Find("SprCard").GetComponent<UISprite>();
		// When the card id has no character, the sprite keeps whatever image it last had.
		if (character != null)
		{
			ResourceManager.Instance.SetCharThumbnailImgSpr(SprCard, character);
		}

		// CGame
		UILabel LabelBattle = ParentRankItem.Find("LabelBattle").GetComponent<UILabel>();
		LabelBattle.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_arena_ranking_game"), ColoRank.match);

		UISprite SprCountryIcon = ParentRankItem.Find("CountryIconParent").Find("CountryIcon").GetComponent<UISprite>();
		string strCountry = Util.GetStringTrimNull(ColoRank.country);
		// The country icon shows only on a global server when the trimmed country string is not
		// empty.
		SprCountryIcon.gameObject.SetActive(Singleton<OptionManager>.Instance.IsGlobalServer && !string.IsNullOrEmpty(strCountry));// 한국 서버에서는 여기로 들어오면 안 됨.
		if (SprCountryIcon.gameObject.activeSelf)
		{
			SprCountryIcon.spriteName = Singleton<ResourceManager>.Instance.GetCountryIconSprName(strCountry);
			SprCountryIcon.MakePixelPerfect();
		}

		//Name, Score
		UILabel LabelName = ParentRankItem.Find("LabelName").GetComponent<UILabel>();
		LabelName.text = Util.GetStringTrimNull(ColoRank.strNickName);
		// Resets to white because the same row may have been drawn as the player's own row in the
		// highlight colour.
		LabelName.color = Color.white;
		UILabel LabelPoint = ParentRankItem.Find("LabelPoint").GetComponent<UILabel>();
		LabelPoint.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_arena_ranking_score"), ColoRank.score);

	}

	/// <summary>
	/// Draws the player's own row in the same layout with the Mine group on; name, card, best match
	/// and best score come from the local player and ColosseumManager instead of a list entry.
	/// </summary>
	private void SetRankItemMe(Transform ParentRankItem, int index, int Rank)
	{
		ParentRankItem.Find("High").gameObject.SetActive(false);
		ParentRankItem.Find("Normal").gameObject.SetActive(false);
		ParentRankItem.Find("Mine").gameObject.SetActive(true);

		if (Singleton<ColosseumManager>.Instance.IsHighRank(Rank))
		{
			//High Rank
			Transform ParentHigh = ParentRankItem.Find("High");

			ParentHigh.gameObject.SetActive(true);

			foreach (Transform child in ParentHigh)
			{
				child.gameObject.SetActive(false);
			}

			// The High child is chosen by rank minus one, so rank 3 uses "Rank2".
			Transform ParentHighItem = ParentHigh.Find(string.Format("Rank{0}", Rank - 1));

			ParentHighItem.gameObject.SetActive(true);

			UILabel LabelRank = ParentHighItem.Find("LabelRank").GetComponent<UILabel>();
			LabelRank.text = Rank.ToString();
		}
		else
		{
			//Normal Rank
			Transform ParentNormal = ParentRankItem.Find("Normal");
			ParentNormal.gameObject.SetActive(true);

			//Normal Rank Text
			UILabel LabelRank = ParentNormal.Find("LabelRank").GetComponent<UILabel>();
			LabelRank.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_arena_ranking"), Rank);
		}

		//Card Set
		//최고 대전 카드
		Match CGame = SingletonBehaviour<DBManager>.Instance.GetGameMatch(Singleton<ColosseumManager>.Instance.HighMatch);
		CMatch CMatchData = CGame as CMatch;

		//Main 캐릭터 정보
		int MainTeam = PlayerPrefs.GetInt(Singleton<OptionManager>.Instance.GetPlayerPrefsKey("PlayTeamIdx"));
		if (MainTeam == 0)
		{
			MainTeam = 1;
		}

		TeamFormation cFormation = Singleton<TeamFormationManager>.Instance.GetFormation(MainTeam);

		//Card
		UISprite SprCard = ParentRankItem.Find("SprCard").GetComponent<UISprite>();
		// The own row shows the main formation's ace as its card.
		ResourceManager.Instance.SetCharThumbnailImgSpr(SprCard, cFormation.Ace, true);

		// CGame
		UILabel LabelBattle = ParentRankItem.Find("LabelBattle").GetComponent<UILabel>();
		LabelBattle.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_arena_ranking_game"), Mathf.Max(0, Singleton<ColosseumManager>.Instance.HighMatch));

		// NationalTeamIcon
		UISprite SprCountryIcon = ParentRankItem.Find("CountryIconParent").Find("CountryIcon").GetComponent<UISprite>();
		// The player's country comes from NetworkManager rather than from a list entry.
		string strCountry = SingletonBehaviour<NetworkManager>.Instance.Country;
		SprCountryIcon.gameObject.SetActive(Singleton<OptionManager>.Instance.IsGlobalServer && !string.IsNullOrEmpty(strCountry));// 한국 서버에서는 여기로 들어오면 안 됨.
		if (SprCountryIcon.gameObject.activeSelf)
		{
			SprCountryIcon.spriteName = Singleton<ResourceManager>.Instance.GetCountryIconSprName(strCountry);
			SprCountryIcon.MakePixelPerfect();
		}

		//Name, Score
		UILabel LabelName = ParentRankItem.Find("LabelName").GetComponent<UILabel>();
		LabelName.text = Util.GetStringTrimNull(SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.NickName);
		// The own name uses the static highlight colour; SetRankItem resets rows to white.
		LabelName.color = c_MyNameLabelColor;
		UILabel LabelPoint = ParentRankItem.Find("LabelPoint").GetComponent<UILabel>();
		// The own row shows the best score and not the current score.
		LabelPoint.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_arena_ranking_score"), Mathf.Max(0, Singleton<ColosseumManager>.Instance.HighScore));
	}

	// 전체 랭킹 카운트 획득.
	private int GetTotalRankCount()
	{
		// Tabs 0 and 2 count CurMaxList and the friend tab counts FriendCount, both capped at 100.
		// For example, CurMaxList 2000 gives 100.
		int iCount = 0;

		// 특위.
		if (TabPage == 0 || TabPage == 2)
		{
			iCount = Mathf.Min(CurMaxList, c_nExceptionShowRank);
		}
		else
		{
			iCount = Mathf.Min(Singleton<ColosseumManager>.Instance.FriendCount, c_nExceptionShowRank);
		}

		return iCount;
	}

	// 전체 페이지 카운트 획득.
	private int GetTotalPage()
	{
		// Returns the zero-based index of the last page. A count of 100 gives 99 / 5 = 19, so 20
		// pages. Counts 1 through 5 give 0, and 6 gives 1. A count of 0 gives -1 / 5, which
		// truncates to 0.
		int iPage = 0;

		// 전체 랭킹 출력 수가 0일 경우에는 전체 페이지는 0이다.
		if (GetTotalRankCount() - 1 == 0)
		{
			iPage = 0;
		}
		else
		{
			// 랭킹은 1위부터 시작하기 때문에 짝수로 딱 떨어지는 순위가 아니면 INT범위에서 전체순위 출력 수를 하나 뺀다.
			iPage = Mathf.Max(0, (GetTotalRankCount() - 1) / c_nMaxCountOnePage);
		}

		return iPage;
	}

	/// <summary>
	/// Ignores a click on the tab that is already selected. Otherwise it resets to page 0,
	/// registers the reply receiver before sending, and updates the highlight at once, while the
	/// rows change only when the reply arrives.
	/// </summary>
	private void HighRankBtnClick()
	{
		if (TabPage == 0)
		{
			return;
		}

		CurPage = 0;
		TabPage = 0;

		SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_COLOSSEUM_CHANGE_RANK_PAGE, this);

		CS_ColosseumChangeRankPage req = new CS_ColosseumChangeRankPage();

		req.page = CurPage;
		// On global servers the high-rank tab asks for the USER list type; elsewhere it asks for
		// HIGH.
		req.type = Singleton<OptionManager>.Instance.IsGlobalServer ? (byte)eColosseumChangeType.USER : (byte)eColosseumChangeType.HIGH;

		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);

		SetRankBtn(TabPage);
	}

	/// <summary>
	/// The friend tab needs no request and renders from local data straight away.
	/// </summary>
	private void FriendRankBtnClick()
	{
		if (TabPage == 1)
		{
			return;
		}

		CurPage = 0;
		TabPage = 1;

		// Local데이터 랜더.
		UpdateRankPage(CurPage);

		SetRankBtn(TabPage);
	}

	/// <summary>
	/// The global tab always requests the HIGH list type, whatever the region.
	/// </summary>
	private void GlobalRankBtnClick()
	{
		if (TabPage == 2)
		{
			return;
		}

		CurPage = 0;
		TabPage = 2;

		SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_COLOSSEUM_CHANGE_RANK_PAGE, this);
		CS_ColosseumChangeRankPage req = new CS_ColosseumChangeRankPage();
		req.page = CurPage;
		req.type = (byte)eColosseumChangeType.HIGH;
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);

		SetRankBtn(TabPage);
	}

	/// <summary>
	/// Decrements first and clamps at page 0 without sending anything. For server tabs the page
	/// shown is then the one the reply echoes back in msg.page.
	/// </summary>
	private void LeftPageBtnClick()
	{
		CurPage--;

		if (CurPage < 0)
		{
			CurPage = 0;
			return;
		}

		if (TabPage == 0 || TabPage == 2)
		{
			SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_COLOSSEUM_CHANGE_RANK_PAGE, this);
			CS_ColosseumChangeRankPage req = new CS_ColosseumChangeRankPage();
			req.page = CurPage;
			// Same tab-to-type mapping as the tab buttons: tab 0 requests USER on global servers
			// and HIGH elsewhere, and tab 2 always requests HIGH.
			req.type = (byte)((TabPage == 0) ? (Singleton<OptionManager>.Instance.IsGlobalServer ? (byte)eColosseumChangeType.USER : (byte)eColosseumChangeType.HIGH) : (byte)eColosseumChangeType.HIGH);
			SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
		}
		else
		{
			UpdateRankPage(CurPage);
		}
	}

	/// <summary>
	/// Increments and clamps at GetTotalPage without a request. For example, with 100 ranks, page
	/// 19 is the last one that sends.
	/// </summary>
	private void RightPageBtnClick()
	{
		CurPage++;

		int nTotalPage = GetTotalPage();
		if (CurPage > nTotalPage)
		{
			CurPage = nTotalPage;
			return;
		}


		if (TabPage == 0 || TabPage == 2)
		{
			SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_COLOSSEUM_CHANGE_RANK_PAGE, this);
			CS_ColosseumChangeRankPage req = new CS_ColosseumChangeRankPage();
			req.page = CurPage;
			req.type = (byte)((TabPage == 0) ? (Singleton<OptionManager>.Instance.IsGlobalServer ? (byte)eColosseumChangeType.USER : (byte)eColosseumChangeType.HIGH) : (byte)eColosseumChangeType.HIGH);
			SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
		}
		else
		{
			UpdateRankPage(CurPage);
		}
	}


	/// <summary>
	/// Shows one-based page numbers. The total is computed with the same arithmetic as
	/// GetTotalPage, so 100 ranks shows "1" of "20" on the first page.
	/// </summary>
	private void UpdatePageLabel()
	{
		UILabel LabelPage = ParentRanking.Find("LabelPageCur").GetComponent<UILabel>();

		LabelPage.text = (CurPage + 1).ToString();

		int iTotalPage = 0;

		// 전체 랭킹 출력 수가 0일 경우에는 전체 페이지는 0이다.
		if (GetTotalRankCount() - 1 == 0)
		{
			iTotalPage = 0;
		}
		else
		{
			// 랭킹은 1위부터 시작하기 때문에 짝수로 딱 떨어지는 순위가 아니면 INT범위에서 전체순위 출력 수를 하나 뺀다.
			iTotalPage = Mathf.Max(0, (GetTotalRankCount() - 1) / c_nMaxCountOnePage);
		}

		LabelPage = ParentRanking.Find("LabelPageTotal").GetComponent<UILabel>();

		LabelPage.text = (iTotalPage + 1).ToString();
	}

	// 현재 페이지 출력(실제 페이지보다 1작게 출력해야 함.)
	private void UpdateRankPage(int nPage)
	{
		//Para 페이지로 Update
		if (TabPage == 0 || TabPage == 2)
		{
			UpdateHighRankPage(nPage);
		}
		else if (TabPage == 1)
		{
			UpdateFriendRankPage(nPage);
		}

		//UI Label갱신
		UpdatePageLabel();
	}

	// 특위 러인크 출력.
	private void UpdateHighRankPage(int nPage)
	{
		bool bIsInsertMe = false;

		// 글로벌 서버 전용 코드.
		bool bOverSeas = (Singleton<OptionManager>.Instance.IsGlobalServer && TabPage == 0);

		Transform RankingItms = ParentRanking.Find("RankingItems");
		for (int j = 0; j < RankingItms.childCount; j++)
		{
			Transform RankItem = RankingItms.Find(string.Format("Item{0}", j)).Find("ColosseumRankItem");

			RankItem.gameObject.SetActive(true);

			BasicColosseumRank ColoRank = Singleton<ColosseumManager>.Instance.arRankList[j];

			// 100위 까지만 나와도 된다는 정책이지만 글로벌 서버용 코드이기 때문에 특위 리스트 출력 중에 글로벌 예외 처리를 진행. 
			// 글로벌 서버용 코드. 특위 리스트의 마지막 리스트 다음에나 내 정보를 추가.
			if (!bOverSeas && CurPage == GetTotalPage() && !bIsInsertMe && Singleton<ColosseumManager>.Instance.Rank > c_nExceptionShowRank)
			{
				// 나의 콜로세움 정보가 없다면 나의 정보를 1개 출력.
				// j == 4(5위)부터는 완전히 나의 콜로세움 정보라는 것이 판명된 것.
				if (ColoRank.sid == 0 || j == 4)
				{
					SetRankItemMe(RankItem, j, Singleton<ColosseumManager>.Instance.Rank);
					bIsInsertMe = true;

					continue;
				}
			}

			// 내 정보와 겹치지 않는 순위까지만 리스트에 출력.
			if (!bIsInsertMe && ColoRank.sid != 0)
			{
				// 나의 Sid와 일치하는지 판단.
				if (ColoRank.sid == SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.UserHandle)
				{
					SetRankItemMe(RankItem, j, ColoRank.rank);
				}
				else
				{
					SetRankItem(RankItem, ColoRank, ColoRank.rank, j);
				}
			}
			// 비어있는 데이터 항목도 Active 제어.
			else
			{
				// Entries with sid 0 mark unused slots, so those rows are hidden.
				RankItem.gameObject.SetActive(false);
			}
		}
	}

	// 친구 랭크 출력
	private void UpdateFriendRankPage(int nPage)
	{
		bool bIsSetMe = false;

		Transform RankingItms = ParentRanking.Find("RankingItems");
		// Start index into the friend list for this page before the shift below; for example, page
		// 2 starts at 10.
		int nShowRankCount = nPage * c_nMaxCountOnePage;
		int nFriendRankCount = Singleton<ColosseumManager>.Instance.arFriendRankList.Count;
		int nMyFriendRank = Singleton<ColosseumManager>.Instance.GetMyFriendRank();

		int nFriendIdx = 0;

		// Page 0 begins with the player's own row, so it holds only four friends. When the player
		// ranks below fifth among friends, later pages up to the one holding the player's own entry
		// are shifted back one to cover the friend pushed off page 0.
		if (nPage != 0 && nMyFriendRank > 4 && nMyFriendRank >= nShowRankCount)
		{
			// 0번 페이지가 아닐 때.

			// 나의 순위가 4번 째(5등) 보다 컸을 때.
			// 1페이지부터 나의 정보가 포함된 데이터 리스트가 구성된다.
			// 나의 순위에 따른 친구 랭킹 리스트 기준 Index 하향 조절.
			nShowRankCount--;
		}

		for (int i = 0; i < RankingItms.childCount; i++)
		{
			Transform RankItem = RankingItms.Find(string.Format("Item{0}", i)).Find("ColosseumRankItem");

			RankItem.gameObject.SetActive(true);

			//0번째 페이지의 0번째 슬롯은 나의 정보
			if (nShowRankCount == 0 && i == 0 && !bIsSetMe)
			{
				// GetMyFriendRank is zero-based, so one is added for display.
				SetRankItemMe(RankItem, i, nMyFriendRank + 1);	// 친구 수에 포함된 나의 순위는 내림차순(인덱스이므로 1 더해줌).
				bIsSetMe = true;
			}
			else
			{
				// 1번째 페이지부터 여기로 진입.

				// sid가 0일 경우에는 전체 쉴드의 길이에 영향을 받기 때문에 명시적으로 값을 집어 넣어준다.
				BasicColosseumRank ColoRank = new BasicColosseumRank();
				if (nFriendIdx + nShowRankCount < nFriendRankCount)
				{
					ColoRank = Singleton<ColosseumManager>.Instance.arFriendRankList[nFriendIdx + nShowRankCount];
				}

				if (ColoRank.sid != 0)
				{
					if (ColoRank.sid == SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.UserHandle)
					{
						//나의 정보가 낄 곳을 찾음! RankingItem 1칸 증가 대신 친구 목록 1칸 포기
						i--;
						nFriendIdx++;
					}
					else
					{
						//nFriendIdx는 0부터 시작 : nShowRankCount는 보이는 최초 리스트의 인덱스
						SetRankItem(RankItem, ColoRank, nFriendIdx + nShowRankCount + 1, nFriendIdx + nShowRankCount);
						nFriendIdx++;
					}
				}
				else
				{
					RankItem.gameObject.SetActive(false);
				}
			}
		}
	}

	// 지난 시즌 보상 받기
	private void PrevSeasonRewardBtnClick()
	{
		// Registers for the reward reply before sending the empty reward request.
		SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_COLOSSEUM_REWARD, this);

		CS_ColosseumReward req = new CS_ColosseumReward();

		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
	}

	/// <summary>
	/// Deregisters first, then stores the reward type. The two early-return notice cases leave the
	/// button display as it was until the next SetSeasonInfo.
	/// </summary>
	private void OnRecv_SC_ColosseumReward(SC_ColosseumReward msg)
	{
		SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_COLOSSEUM_REWARD, this);

		Singleton<ColosseumManager>.Instance.RewardType = msg.reward_type;

		// A BP reward with value 0 is reported as a failed reward notice, and no reward box is
		// shown.
		if (msg.type == (int)eRewardType.BP && msg.value == 0)
		{
			// 보상 재화 BP구나..
			if (MenuMain.instance != null)
			{
				//브론즈 리그에 배치되지 않았다는 팝업 출력. 만약 보상 수령 응답 결과가 0이라면 브론즈 응답 결과가 0이면 주지 않을 BP 보상.
				MsgBoxManager.Instance.MsgBoxNotice.Open(null, string.Empty, "ui_arena_reward_fail", null, null, false);
			}
			return;
		}


		// 콜로세움 보상 결과를 수령하지 못한 상태
		if (msg.type == -1)
		{
			if (MenuMain.instance != null)
			{
				MsgBoxManager.Instance.MsgBoxNotice.Open(null, string.Empty, "ui_arena_reward_standby", null, null, false);
			}
			return;
		}

		// msg.type is one above eMissionRewardType, so type 1 maps to enum value 0.
		eMissionRewardType tmp = (eMissionRewardType)(msg.type - 1);

		//RewardBox
		if (MenuMain.instance != null)
		{
			var msgBox = MsgBoxManager.Instance.MsgBoxReward;
			string strSub = SingletonBehaviour<DBManager>.Instance.GetText("ui_notice_vipstone_receive");
			// The reward box shows that type and amount with a localized subtitle.
			msgBox.OpenMissionReward(tmp, msg.value, null, strSub);
		}
		// Redraws the reward button for the newly stored RewardType.
		SetRewardStateType();
	}

	// Reset Season
	private void ResetBtnClick()
	{
		// Both prompts confirm to OkColosseumInfoReset, and only the text differs on whether free
		// resets remain. Nothing opens when MenuMain has no instance.
		if (MenuMain.instance != null)
		{
			//무료 갱신일 경우
			if (Singleton<ColosseumManager>.Instance.FreeReset > 0)
			{
				MsgBoxManager.Instance.MsgBoxYN.Open(new System.Action(OkColosseumInfoReset), string.Empty, "ui_arena_reset_popup_free");
			}
			else
			{
				//유료 갱신일 경우.
				MsgBoxManager.Instance.MsgBoxYN.Open(new System.Action(OkColosseumInfoReset), string.Empty, "ui_arena_reset_popup_pay");
			}
		}
	}

	//Reset Yes
	private void OkColosseumInfoReset()
	{
		// Registers for the reset reply before sending the request.
		SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_COLOSSEUM_RESET, this);

		CS_ColosseumReset req = new CS_ColosseumReset();

		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);

	}

	//CMatchGameInfo Team Capacity
	private int GetCMatchTeamCapacity(Match MatchData, int nLevel = 0)
	{
		// Thirteen card ids from the match row, followed by three zero slots that the loop skips.
		int[] Pivv;
		int[] Pivl;
		// Skill levels given to each card; they stay {1, 0, 0, 0} unless match_skill_lv is
		// positive, in which case every byte becomes that level, such as {3, 3, 3, 3} for level 3.
		byte[] Piva = { 1, 0, 0, 0 };


		Pivv = new int[]{
			MatchData.match_player_f1
			, MatchData.match_player_f2
			, MatchData.match_player_f3
			, MatchData.match_player_f4
			, MatchData.match_player_m1
			, MatchData.match_player_m2
			, MatchData.match_player_m3
			, MatchData.match_player_m4
			, MatchData.match_player_d1
			, MatchData.match_player_d2
			, MatchData.match_player_d3
			, MatchData.match_player_d4
			, MatchData.match_player_g
			, 0, 0, 0
		};

		// Levels parallel to Pivv, index for index.
		Pivl = new int[]{
			MatchData.match_player_f1_lv
			, MatchData.match_player_f2_lv
			, MatchData.match_player_f3_lv
			, MatchData.match_player_f4_lv
			, MatchData.match_player_m1_lv
			, MatchData.match_player_m2_lv
			, MatchData.match_player_m3_lv
			, MatchData.match_player_m4_lv
			, MatchData.match_player_d1_lv
			, MatchData.match_player_d2_lv
			, MatchData.match_player_d3_lv
			, MatchData.match_player_d4_lv
			, MatchData.match_player_g_lv
			, 0, 0, 0
		};

		if (MatchData != null)
		{
			if (MatchData.match_skill_lv > 0)
			{
				for (int i = 0; i < Piva.Length; i++)
				{
					Piva[i] = (byte)MatchData.match_skill_lv;
				}
			}
		}

		// One InvenCard is reused and overwritten by SetData for every card id.
		InvenCard MatchInfo = new InvenCard();

		int nCapacity = 0;

		for (int i = 0; i < Pivv.Length; i++)
		{
			//0일 시 제외
			if (Pivv[i] == 0)
			{
				continue;
			}

			//Level값이 들어 있을 시 0아니면 Level값기준 데이터 생성
			MatchInfo.SetData(Pivv[i], (ushort)((nLevel != 0) ? (ushort)nLevel : (ushort)Pivl[i]), 0, 0, 0, 0, 0, 0, 0, Piva);

			//MatchInfo 에서 Capacity 획득
			nCapacity += UIUtil.GetCardCapacity(MatchInfo);
		}

		MatchInfo = null;

		return nCapacity;
	}

	//Recieve Rank
	private void OnRecv_SC_ColosseumChangeRankPage(SC_ColosseumChangeRankPage msg)
	{
		// Deregisters, then copies each received entry field by field into the existing arRankList
		// entries, including country and nickname through ArrayMemCopy into their arrays. Entries
		// past msg.Rank.Length keep their earlier data.
		SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_COLOSSEUM_CHANGE_RANK_PAGE, this);

		for (int i = 0; i < msg.Rank.Length; i++)
		{
			Singleton<ColosseumManager>.Instance.arRankList[i].card_id = msg.Rank[i].card_id;
			Singleton<ColosseumManager>.Instance.arRankList[i].match = msg.Rank[i].match;
			Singleton<ColosseumManager>.Instance.arRankList[i].rank = msg.Rank[i].rank;
			Singleton<ColosseumManager>.Instance.arRankList[i].score = msg.Rank[i].score;
			Singleton<ColosseumManager>.Instance.arRankList[i].sid = msg.Rank[i].sid;
			CNetConverter.ArrayMemCopy(msg.Rank[i].country, Singleton<ColosseumManager>.Instance.arRankList[i].country);
			CNetConverter.ArrayMemCopy(msg.Rank[i].strNickName, Singleton<ColosseumManager>.Instance.arRankList[i].strNickName);
		}

		// Only HIGH replies update the manager's stored list size, but every reply sets CurMaxList
		// and the current page before redrawing.
		if (msg.type == (int)eColosseumChangeType.HIGH)
		{
			Singleton<ColosseumManager>.Instance.MaxList = msg.max_list;
		}

		CurMaxList = msg.max_list;
		CurPage = msg.page;

		UpdateRankPage(CurPage);
	}

	//Recieve Reset
	private void OnRecv_SC_ColosseumReset(SC_ColosseumReset msg)
	{
		// Deregisters, then shows a notice depending on the result: an OK result also calls
		// RefreshInfo when the notice closes.
		SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_COLOSSEUM_RESET, this);

		if (MenuMain.instance != null)
		{
			if (msg.result == (int)eResult.OK)
			{
				MsgBoxManager.Instance.MsgBoxNotice.Open(new System.Action(RefreshInfo), string.Empty, "ui_arena_reset_complete");
			}
			else if (msg.result == (int)eResult.FAIL)//유료 갱신 실패 Notice 창 Message 설정
			{
				MsgBoxManager.Instance.MsgBoxNotice.Open(null, string.Empty, "ui_arena_reset_fail");
			}
		}

		// Runs whatever the result, so the tab and page return to their defaults and the slide
		// tweens replay.
		ShowColosseumInfo();
	}

	/// <summary>
	/// Refills all four areas without resetting the tab, the page or the tweens.
	/// </summary>
	private void RefreshInfo()
	{
		SetBattleInfo();
		SetRankingInfo();
		SetSeasonInfo();
		SetTitleBarInfo();
	}

	//Champion이면 배경 출력.
	void SetChampionBG(UITweener tween)
	{
		// Called when the flag tween finishes; the background fades in only for champion matches
		// and stays hidden otherwise.
		if (Singleton<ColosseumManager>.Instance.ChampType == eCOLOSSEUM.CHAMPION)
		{
			SprChampionBG.gameObject.SetActive(true);

			TweenAlpha SprTwn = SprChampionBG.GetComponent<TweenAlpha>();
			SprTwn.Play(true);
			SprTwn.Reset();
		}
		else
		{
			SprChampionBG.gameObject.SetActive(false);
		}
	}

	void RestoreLPBtnClick()
	{
		// Opens the shop purchase popup for the BP category.
		MsgBoxManager.Instance.MsgBoxYN_Shop.OpenBuyOther(eShopCategory.BP);
	}
}
