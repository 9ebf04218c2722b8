/*
 * Builds the names and paths of UI art (sprites, atlases, textures, fonts) from character-card
 * data and game enums, and applies some of them straight to NGUI UISprite targets. The setters
 * switch a sprite's atlas only when the current one is missing or named differently, then set the
 * sprite name. Enum-to-text lookups go through DBManager using four tables the constructor fills.
 * Other methods map elements, rewards, missions and weather to colors, turn a team's total
 * capacity into a rank, and pick the home heroine image by local time. Most methods are stateless
 * string builders; the heroine methods share ManagementManager's MainHeroinBodySelenaInfo, which
 * SetHeroinBodySelenaInfo assigns and the getters read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ResourceManager : Singleton<ResourceManager>
{
	#region rank setting
	/// <summary>
	/// Lower bounds for GetTeamRank, from highest to lowest; each is inclusive, so a capacity of
	/// exactly 8000 is rank S.
	/// </summary>
	public const float c_nRankSSS = 12000;
	public const float c_nRankSS = 10000;
	public const float c_nRankS = 8000;
	public const float c_nRankAAA = 6500;
	public const float c_nRankAA = 5000;
	public const float c_nRankA = 3500;
	public const float c_nRankB = 2000;
	public const float c_nRankC = 1000;
	public const float c_nRankD = 1;
	#endregion


	#region 카드 썸네일/이미지 크기 정보
	public const float THUMBNAIL_IMG_WIDTH = 104f;	// 0.1진척
	public const float THUMBNAIL_IMG_HEIGHT = 104f;	// 0.1진척
	public const float DEFAULT_SCREEN_WIDTH = 1138f;
	#endregion

	/// <summary>
	/// Enum-to-text-key tables filled once in the constructor; the GetCh*Text methods index them,
	/// so any enum value not added there throws KeyNotFoundException on lookup.
	/// </summary>
	Dictionary<eChType, Symbol> m_ChTypeTextDic = new Dictionary<eChType, Symbol>();
	Dictionary<eChElement, Symbol> m_ChElementTextDic = new Dictionary<eChElement, Symbol>();
	Dictionary<eChPosition, Symbol> m_ChPositionTextDic = new Dictionary<eChPosition, Symbol>();
	Dictionary<eChGender, Symbol> m_ChGenderTextDic = new Dictionary<eChGender, Symbol>();


	private ResourceManager()
	{
		// Every key is added once; adding the same key twice would make Dictionary.Add throw and
		// stop construction.
		m_ChTypeTextDic.Add(eChType.ATK, new Symbol("ui_ch_type_atk"));
		m_ChTypeTextDic.Add(eChType.PHY, new Symbol("ui_ch_type_phy"));
		m_ChTypeTextDic.Add(eChType.BAL, new Symbol("ui_ch_type_bal"));
		m_ChTypeTextDic.Add(eChType.INT, new Symbol("ui_ch_type_int"));
		m_ChTypeTextDic.Add(eChType.SPD, new Symbol("ui_ch_type_spd"));
		m_ChTypeTextDic.Add(eChType.ABI, new Symbol("ui_ch_type_abi"));
		m_ChTypeTextDic.Add(eChType.SUP, new Symbol("ui_ch_type_sup"));

		m_ChElementTextDic.Add(eChElement.fire, new Symbol("ui_ch_reg_red"));
		m_ChElementTextDic.Add(eChElement.wind, new Symbol("ui_ch_reg_green"));
		m_ChElementTextDic.Add(eChElement.electric, new Symbol("ui_ch_reg_lightning"));
		m_ChElementTextDic.Add(eChElement.light, new Symbol("ui_ch_reg_shine"));
		m_ChElementTextDic.Add(eChElement.darkness, new Symbol("ui_ch_reg_darkness"));

		m_ChPositionTextDic.Add(eChPosition.FW, new Symbol("ui_ch_pos_fw"));
		m_ChPositionTextDic.Add(eChPosition.MF, new Symbol("ui_ch_pos_mf"));
		m_ChPositionTextDic.Add(eChPosition.DF, new Symbol("ui_ch_pos_df"));
		m_ChPositionTextDic.Add(eChPosition.GK, new Symbol("ui_ch_pos_gk"));
		m_ChPositionTextDic.Add(eChPosition.SP, new Symbol("ui_ch_pos_sp"));
		m_ChPositionTextDic.Add(eChPosition.TR, new Symbol("ui_ch_pos_tr"));
		m_ChPositionTextDic.Add(eChPosition.CT, new Symbol("ui_ch_pos_ct"));

		m_ChGenderTextDic.Add(eChGender.man, new Symbol("ui_ch_man"));
		m_ChGenderTextDic.Add(eChGender.woman, new Symbol("ui_ch_female"));
	}

	#region 카드 종류별 이미지/스프라이트 받아오기

	/// <summary>
	/// 카드 전신 이미지 리턴
	/// </summary>
	/// <param name="id">캐릭터 이미지 ID</param>
	/// <returns></returns>
	public Texture2D LoadCharCardImg( int id )
	{
		// Path is "Cards/{id}_CS", e.g. id 1203 loads "Cards/1203_CS"; Resources.Load gives null
		// when nothing is there, and the cast then returns null.
		return (Texture2D)Resources.Load(string.Format("Cards/{0}_CS", id));
	}

	/// <summary>
	/// 카드 뒷면 이미지 리턴
	/// </summary>
	/// <param name="element">전개</param>
	/// <param name="rarity">특성레벨</param>
	/// <returns></returns>
	public Texture2D LoadCharCardBackImg(eChElement element, int rarity, bool isManager = false)
	{
		// Builds the path step by step, e.g. fire at rarity 5 gives "Cards/Frame/back_fire2", and
		// a manager card at rarity 3 gives "Cards/Frame/back_manager".
		StringBuilder sb = new StringBuilder("Cards/Frame/");

		if ( isManager )
		{
			sb.Append( "back_manager" );

			if (rarity >= 5)
				sb.Append( "2" );
		}
		else
		{
			sb.Append( "back_" );
			// Enum ToString gives the member name, so the resource file names must match the
			// eChElement member names exactly.
			sb.Append(element.ToString());

			if (rarity >= 5)
				sb.Append("2");
		}

		return (Texture2D)Resources.Load( sb.ToString() );
	}

	/// <summary>
	/// 뒤쪽 카드 프레임에 표시될 이미지파일명 밑 아틀라스의 스프라이트명\n
	/// 0.1진척 : 인스펙터에서 스프라이트명으로 직접 입력하던 것을 코드에서 넣는 것으로 변경
	/// </summary>
	/// <param name="element"></param>
	/// <param name="rarity"></param>
	/// <returns></returns>
	public string GetCardFrameBackSpriteName(eChElement element, int rarity, bool isManager = false, bool hasEffLayer = false)
	{
		// Manager cards end in "_Gold" from rarity 5 up and "_Silver" below that. Other cards end
		// in "2" only at rarity 5 or more with no effect layer, so wind at rarity 6 with
		// hasEffLayer true gives "back_wind1".
		StringBuilder sb = new StringBuilder("back_");

		if ( isManager )
		{
			sb.Append( "manager" );
			if(rarity >= 5)
				sb.Append( "_Gold" );
			else
				sb.Append( "_Silver" );
		}
		else
		{
			sb.Append( element.ToString() );
			if (!hasEffLayer && rarity >= 5)
				sb.Append( "2" );
			else
				sb.Append( "1" );
		}

		return sb.ToString();
	}

	/// <summary>
	/// 카드 프레임 이미지 리턴
	/// </summary>
	/// <param name="element">전개</param>
	/// <returns></returns>
	public Texture2D LoadCharCardFrameImg(eChElement element, bool isManager = false)
	{	
		// Manager cards share one frame ("Cards/Frame/cap3_manager"); every other card uses its
		// element's frame.
		return (Texture2D)Resources.Load("Cards/Frame/cap3_" + ( isManager ? "manager" : element.ToString() ) );
	}

	/// <summary>
	/// 카드 프레임 이미지 밑 카드 이펙트의 스프라이트명
	/// </summary>
	/// <param name="element"></param>
	/// <returns></returns>
	public string GetCharCardFrameImgSprName(eChElement element, int rarity, bool isManager = false)
	{
		// Rarity only matters for manager cards (gold at 5 or more, silver below); element frames
		// do not change with rarity, e.g. "cap4_fire".
		StringBuilder sb = new StringBuilder("cap4_");
		
		if ( isManager )
		{
			sb.Append( "manager" );
			if(rarity >= 5)
				sb.Append( "_gold" );
			else
				sb.Append( "_silver" );
		}
		else
		{
			sb.Append( element.ToString() );
		}

		return sb.ToString();
	}

	/// <summary>
	/// 카드 썸네일 스프라이트명 리턴
	/// </summary>
	/// <param name="id">카드 IconImageID</param>
	public string GetCharThumbnailImgSprName( int id )
	{
		// This "_CI" suffix is the sprite name looked up in the season thumbnail atlases.
		return id.ToString() + "_CI";
	}

	/// <summary>
	/// 전투화면 출력용 캐릭터 카드 썸네일 스프라이트명 리턴
	/// </summary>
	/// <param name="charInfo"></param>
	/// <param name="upgValueCnt">업그레이드 능력치 상승량</param>
	/// <returns></returns>
	public string GetBattleCharThumbnailImgSprName(Character charInfo, int upgValueCnt)
	{
		// Returns a comma-joined "sprite,value,evolStep" string rather than a plain sprite name.
		// Example: image 1203, Ch_Value 4, two upgrades and evolution step 1 give "1203_CI,6,1"; a
		// special card with the same data gives "1203_CI,4,1".
		int iconThumbType = 0;
		//특수카드타입은 강화효과를 적용하지 않음
		if (charInfo.Ch_Sorttype_Enum == eChSortType.SPECIAL_CARD)
		{
			iconThumbType = charInfo.Ch_Value;
		}
		else
		{
			iconThumbType = charInfo.Ch_Value + upgValueCnt;
		}

		return string.Format("{0},{1},{2}", GetCharThumbnailImgSprName(charInfo.Ch_Image_ID), iconThumbType, charInfo.GetCurEvolStep(false));
	}

	/// <summary>
	/// 카드 썸네일명이 들어있는 아틀라스 명 리턴
	/// </summary>
	/// <param name="seasonNum">카드 시즌번호</param>
	/// <returns></returns>
	public string GetThumbnailAtlasName(int seasonNum)
	{
		return "ThumbnailSeason" + seasonNum;
	}
	#endregion


	/// <summary>
	/// 카드종류에 맞게 어떤 스프라이트명을 넣어줄 것인가 정한 후 SetThumbnailAtlTargetSprite를 호출하여 스프라이트를 넣어준다.
	/// </summary>
	/// <param name="target"></param>
	/// <param name="card"></param>
	public void SetCharThumbnailImgSpr(UISprite target, InvenCard card, bool bAttachRarityStars = true, Transform starParent = null)
	{
		// Owned cards pass their own upgrade count on to the main overload.
		SetCharThumbnailImgSpr(target, card.CharInfo, card.UpgradedValueCnt, bAttachRarityStars, starParent);
	}

	/// <summary>
	/// A character with no upgrade count (not an owned card): shown as not upgraded.
	/// </summary>
	public void SetCharThumbnailImgSpr(UISprite target, Character charInfo, bool bAttachRarityStars = true, Transform starParent = null)
	{
		SetCharThumbnailImgSpr(target, charInfo, 0, bAttachRarityStars, starParent);
	}

	/// <summary>
	/// SetCharThumbnailImgSpr의 실제 구현부로, Invenard 대신 Character, upgValueCnt를 직접 받도록 그대로 옮겨심음
	/// </summary>
	/// <param name="target"></param>
	/// <param name="charInfo"></param>
	/// <param name="upgValueCnt"></param>
	/// <param name="bAttachRarityStars"></param>
	/// <param name="starParent"></param>
	public void SetCharThumbnailImgSpr(UISprite target, Character charInfo, int upgValueCnt, bool bAttachRarityStars = true, Transform starParent = null)
	{
		// A null character leaves the sprite untouched; target itself must not be null, since its
		// atlas is read right away.
		if (charInfo == null)
			return;

		string atlasName = GetThumbnailAtlasName(charInfo.Ch_Season);

		// Assigns the atlas only when none is set or its name is not "ThumbnailSeason{season}", so
		// repeated calls for the same season just change the sprite name.
		if (target.atlas == null || target.atlas.name.Equals(atlasName) == false)
		{
			target.atlas = ThumbnailAtlasManager.Instance.GetThumbnailAtlas(charInfo.Ch_Season);
		}

		string imgName = GetCharThumbnailImgSprName(charInfo.Ch_Image_ID);
		target.spriteName = imgName;

		if (bAttachRarityStars)
		{
			// Stars go on starParent when one is given, otherwise on the sprite's parent; that
			// transform gets a RarityStarsHelper added the first time one is missing, and later
			// calls reuse it.
			Transform containerTr = (starParent == null ? target.transform.parent : starParent);
			RarityStarsHelper starHelper = containerTr.GetComponent<RarityStarsHelper>();
			
			if (starHelper == null)
				starHelper = containerTr.gameObject.AddComponent<RarityStarsHelper>();
			
			starHelper.BackGroundObj = target.gameObject;
			
			// Special cards show their base value with evolution step 0; other cards add the
			// upgrade count and use the current evolution step, matching
			// GetBattleCharThumbnailImgSprName.
			if (charInfo.Ch_Sorttype_Enum == eChSortType.SPECIAL_CARD)
			{
				starHelper.SetValue(charInfo.Ch_Value, 0);
			}
			else
			{
				starHelper.SetValue(charInfo.Ch_Value + upgValueCnt, charInfo.GetCurEvolStep(false));
			}
		}
	}

	/// <summary>
	/// 0.1 부터 적용된 신규형식 카드 썸네일 내 Rarity별 크기에 따른 별개수(큰 크기,직사각형을 '해당하는 진화등급'별로 쓴다는 것이 특징) 스프라이트명
	/// </summary>
	/// <param name="isBig"></param>
	/// <param name="evolStep"></param>
	/// <returns></returns>
	public string GetThumbnailStarSprName(bool isBig, int evolStep)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("thumb_star_");
		// Steps 0, 1 and 2 add gold, red and rainbow; any other step adds no color, so step 3
		// small gives "thumb_star__s".
		switch (evolStep)
		{
		case 0:
			sb.Append("gold");
			break;
		case 1:
			sb.Append("red");
			break;
		case 2:
			sb.Append("rainbow");
			break;
		}
		// Size suffix: "_L" when big, "_s" otherwise; e.g. step 1 big gives "thumb_star_red_L".
		sb.Append(isBig ? "_L" : "_s");
		return sb.ToString();
	}

	/// <summary>
	/// 0.1 부터 적용된 신규형식 카드(100*68(프로그레시브 바 X))크기 별개수 스프라이트명(이쪽은 1개 그림에 답답이처럼 진화등급에 따라 뒤에 하나씩 더 붙는 식)
	/// </summary>
	/// <param name="evolStep"></param>
	/// <returns></returns>
	public string GetFullSizeCardStarSprName(int evolStep)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("star");
		// Step 0 or any unlisted step keeps the plain "star"; step 2 gives "star_rainbow".
		switch (evolStep)
		{
		case 1:
			sb.Append("_red");
			break;
		case 2:
			sb.Append("_rainbow");
			break;
		}
		return sb.ToString();
	}

	/// <summary>
	/// BossPointBtn.cs에서 BP 이미지 출력하는 함수에서 추출
	/// </summary>
	/// <param name="target"></param>
	/// <param name="id"></param>
	public void SetBossPointIconSpr(UISprite target, int? id = null)
	{
		// With no id given, it uses the player's current boss point icon, so id.Value below always
		// has a value.
		if (id == null)
			id = PlayerAssetManager.Instance.BossPointIcon;

		if (target.atlas == null || target.atlas.name.Equals("BossIcon") == false)
		{
			target.atlas = ThumbnailAtlasManager.Instance.GetBossIconAtlas();
		}

		// e.g. id 7 gives "Trans_Ev_Icon_7" in the boss icon atlas.
		target.spriteName = string.Format("Trans_Ev_Icon_{0}", id.Value);
	}

	#region 테스트완료
	/// <summary>
	/// 스킬 아이콘 이미지 변경(target은 UI컴포넌트인 UISprite만 받을 수 있음)
	/// </summary>
	/// <param name="target"></param>
	/// <param name="iconName"></param>
	public void SetSkillIconSpr(UISprite target, string iconName)
	{
		//같은 아틀라스라면(아틀라스 이름까지 비교하여) 스프라이트명만 바꿔줌
		if (target.atlas == null || target.atlas.name.Equals("SkillIcon") == false)
		{
			// Only loads the atlas when it changes; the sprite name is applied either way, with no
			// check that the atlas contains it.
			target.atlas = ThumbnailAtlasManager.Instance.GetSkillIconAtlas();
		}
		
		target.spriteName = iconName;
	}
	#endregion


	#region NGUI용 스프라이트명 리턴
	/// <summary>
	/// 타입에 맞는 가로 텍스트 이미지 스프라이트의 이름 리턴
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public string GetChTypeIconSprName(eChType type)
	{
		// Appends the enum's integer to a fixed "0", e.g. a value of 3 gives "CV_type03" and a
		// value of 12 gives "CV_type012".
		return "CV_type0" + (int)type;
	}
	
	/// <summary>
	/// 성별에 맞는 가로 텍스트 이미지 스프라이트의 이름 리턴
	/// </summary>
	/// <param name="gender"></param>
	/// <returns></returns>
	public string GetChGenderIconSprName(eChGender gender)
	{
		return "CV_gender0" + (int)gender;
	}

	/// <summary>
	/// 전개,포지션에 맞는 이미지 스프라이트명 리턴
	/// </summary>
	/// <param name="element">전개</param>
	/// <param name="position">포지션</param>
	/// <returns></returns>
	public string GetChElementPositionSmallSprName(eChElement element, eChPosition position)
	{
		// Uses enum names, e.g. fire and FW give "fire_FWs".
		return string.Format("{0}_{1}s", element, position);
	}

	/// <summary>
	/// 전개,포지션에 맞는 이미지 스프라이트명 리턴
	/// </summary>
	/// <param name="element">전개</param>
	/// <param name="position">포지션</param>
	/// <returns></returns>
	public string GetChElementPositionSprName(eChElement element, eChPosition position, bool isManager = false)
	{		
		// Managers drop the element and keep only the position (e.g. "SP"); others get
		// "element_position" such as "fire_FW".
		return string.Format( isManager ? "{1}" : "{0}_{1}", element, position);
	}

	/// <summary>
	/// 소속팀 엠블럼 이미지 스프라이트명 리턴
	/// </summary>
	/// <param name="teamID">소속팀 값</param>
	/// <returns></returns>
	public string GetChTeamEmblemSprName(eChTeamID teamID)
	{
		// Built from the enum name, unlike GetChTeamText, which uses the enum's integer value.
		return string.Format("emblem_{0}", teamID.ToString() );
	}
	#endregion


	
	#region 연상텍스트
	public string GetChTypeText(eChType type)
	{
		// Passes the stored Symbol to DBManager.Instance.GetText and returns its string.
		return DBManager.Instance.GetText(m_ChTypeTextDic[type]);
	}

	public string GetChElementText(eChElement element)
	{
		return DBManager.Instance.GetText(m_ChElementTextDic[element]);
	}	
	
	public string GetChPositionText(eChPosition position)
	{
		return DBManager.Instance.GetText(m_ChPositionTextDic[position]);
	}
	
	public string GetChGenderText(eChGender gender)
	{
		return DBManager.Instance.GetText(m_ChGenderTextDic[gender]);
	}	

	//ui_ch_affiliation : 소속
	public string GetChTeamText(eChTeamID teamID)
	{
		// Text key uses the team's integer value, e.g. a team with value 2 gives
		// "ui_ch_affiliation_2".
		return DBManager.Instance.GetText( string.Format("ui_ch_affiliation_{0}", (int)teamID ) );
	}
	#endregion


	public string GetRarityTxtSprName( int rarity )
	{
		string txt = null;

		// Only rarities 1 to 7 have a label; any other value returns null.
		switch( rarity )
		{
		case 1:	txt = "type_common2";		break;
		case 2:	txt = "type_uncommon2";		break;
		case 3:	txt = "type_rare2";			break;
		case 4:	txt = "type_superR2";		break;
		case 5:	txt = "type_superUR2";		break;
		case 6:	txt = "type_ultimaeR2";		break;
		case 7:	txt = "type_legend2";		break;
		}

		return txt;
	}

	public string GetManagerBigIconSprName(eChPosition pos)
	{
		string sprName = null;
		// Only the three manager positions (SP, TR, CT) have a background; every other position
		// gives null.
		switch(pos) {
		case eChPosition.SP:	sprName = "Main1_cardBg_sponsor";	break;
		case eChPosition.TR:	sprName = "Main1_cardBg_trainer";	break;
		case eChPosition.CT:	sprName = "Main1_cardBg_scouter";	break;
		default:				sprName = null;						break;
		}
		return sprName;
	}

	public string GetManagerIconSprName(eChPosition pos)
	{
		string sprName = null;
		switch(pos) {
		case eChPosition.SP:	sprName = "Main1_cardIcon_sponsor";	break;
		case eChPosition.TR:	sprName = "Main1_cardIcon_trainer";	break;
		case eChPosition.CT:	sprName = "Main1_cardIcon_scouter";	break;
		default:				sprName = null;						break;
		}
		return sprName;
	}

	public string GetFriendElementIconSprName( eChElement element )
	{
		return string.Format("propertyCon_M_{0}", element.ToString());
	}

	public string GetElementIconSprName( eChElement element )
	{
		return string.Format("propertyCon_{0}", element.ToString());
	}

	public string GetManagerElementIconSprName( eChPosition position )
	{
		// Same sprite names as GetManagerIconSprName, but unmatched positions return string.Empty
		// instead of null.
		switch (position)
		{
			case eChPosition.CT:
				return "Main1_cardIcon_scouter";
			case eChPosition.SP:
				return "Main1_cardIcon_sponsor";
			case eChPosition.TR:
				return "Main1_cardIcon_trainer";
		}
		return string.Empty;
	}

	public string GetFriendElementFrameSprName( eChElement element )
	{
		return string.Format("cardM_frame_{0}", element.ToString());
	}

	public string GetManagerElementFrameSprName()
	{
		return "cardM_frame_nothing";
	}

	public string GetHelpCardTypeSprName(eHELPCARD? HelpCard)
	{
		// A missing value, or a value other than FRIEND or HERO, gives string.Empty.
		if( !HelpCard.HasValue == true )
			return string.Empty;

		if( HelpCard.HasValue == true )
		{
			switch (HelpCard.Value) 
			{
				case eHELPCARD.FRIEND:
					return "txtimg_friend";
				case eHELPCARD.HERO:
					return "txtimg_hero";
			}
		}
		return string.Empty;
	}

	#region 영입확률
	public eTEAMRANK GetTeamRank(int nTotalCapacity)
	{
		// Starts at D, so a capacity below 1 (including 0 or negative) is also D. The checks run
		// from highest to lowest, so the first bound reached wins: 7000 gives AAA, since it is at
		// least 6500 but below 8000.
		eTEAMRANK eRank = eTEAMRANK.D;
		if(nTotalCapacity >= c_nRankSSS)	eRank = eTEAMRANK.SSS;
		else if(nTotalCapacity >= c_nRankSS)	eRank = eTEAMRANK.SS;
		else if(nTotalCapacity >= c_nRankS)		eRank = eTEAMRANK.S;
		else if(nTotalCapacity >= c_nRankAAA)	eRank = eTEAMRANK.AAA;
		else if(nTotalCapacity >= c_nRankAA)	eRank = eTEAMRANK.AA;
		else if(nTotalCapacity >= c_nRankA)		eRank = eTEAMRANK.A;
		else if(nTotalCapacity >= c_nRankB)		eRank = eTEAMRANK.B;
		else if(nTotalCapacity >= c_nRankC)		eRank = eTEAMRANK.C;
		else if(nTotalCapacity >= c_nRankD)		eRank = eTEAMRANK.D;

		return eRank;
	}

	public void SetSprTeamCapacity(UISprite SprTeamCapacity, int nTotalCapacity)
	{
		eTEAMRANK eRank = GetTeamRank(nTotalCapacity);
		// The rank name is lowercased, e.g. AAA becomes "RankMark_aaa".
		SprTeamCapacity.spriteName = "RankMark_" + eRank.ToString().ToLower();
	}
	#endregion
	
	#region 팀마크
	public string GetTeamMarkName(int nTeamId)
	{	// 아틀라스에 있는 기존 이미지 갖다 씀
		// Only these team ids have an emblem; any other id returns string.Empty.
		switch(nTeamId)
		{
			case 1:	return "emblem_tiger";
			case 2:	return "emblem_champions";
			case 11:	return "emblem_metro";
			case 12:	return "emblem_minerva";
			case 21:	return "emblem_cartina";
			case 22:	return "emblem_nadir";
			case 31:	return "emblem_heavens";
			case 32:	return "emblem_yggdrasil";
			case 41:	return "emblem_krusen";
			case 42:	return "emblem_hellion";
		}
		return string.Empty;
	}
	#endregion

	public void SetSpriteOriginScale(UISprite SprImg)
	{
		// The sprite must have an atlas. If the name is not in it, the scale stays as it was.
		UIAtlas.Sprite Sprite = SprImg.atlas.GetSprite(SprImg.spriteName);
		if(Sprite != null)
		{
			// Sets scale to (inner width, inner height, 1), so an NGUI sprite is drawn at its
			// pixel size; e.g. an inner rect of 120x80 gives scale (120, 80, 1).
			SprImg.transform.localScale = Vector3.right * Sprite.inner.width + Vector3.up * Sprite.inner.height + Vector3.forward;
		}
	}

	public UIFont GetElementNumFont(eChElement element)
	{
		string strPath = string.Format("ElementFont/{0}NumFont", element.ToString());
		// e.g. "ElementFont/fireNumFont"; `as` gives null when the asset is missing or is not a
		// UIFont.
		return Resources.Load(strPath, typeof(UIFont)) as UIFont;
	}

	public Color GetMatchTextColor(eChElement element)
	{
		// Each channel is written as a 0-255 value divided by 255; any element not listed falls
		// back to white.
		switch(element)
		{
			case eChElement.fire:
				return new Color(255.0f / 255.0f, 216.0f / 255.0f, 170.0f / 255.0f);
			case eChElement.electric:
				return new Color(174.0f / 255.0f, 225.0f / 255.0f, 255.0f / 255.0f);
			case eChElement.wind:
				return new Color(234.0f / 255.0f, 255.0f / 255.0f, 1.0f / 255.0f);
			case eChElement.light:
				return new Color(255.0f / 255.0f, 254.0f / 255.0f, 135.0f / 255.0f);
			case eChElement.darkness:
				return new Color(228.0f / 255.0f, 170.0f / 255.0f, 255.0f / 255.0f);
		}
		return Color.white;
	}

	public Color GetMatchTextEffColor(eChElement element)
	{
		switch(element)
		{
			case eChElement.fire:
				return new Color(144.0f / 255.0f, 5.0f / 255.0f, 5.0f / 255.0f);
			case eChElement.electric:
				return new Color(6.0f / 255.0f, 58.0f / 255.0f, 165.0f / 255.0f);
			case eChElement.wind:
				return new Color(55.0f / 255.0f, 113.0f / 255.0f, 4.0f / 255.0f);
			case eChElement.light:
				return new Color(133.0f / 255.0f, 81.0f / 255.0f, 15.0f / 255.0f);
			case eChElement.darkness:
				return new Color(51.0f / 255.0f, 35.0f / 255.0f, 175.0f / 255.0f);
		}
		return Color.white;
	}

	public Color GetElementColor( eChElement element )
	{
		switch(element)
		{
		case eChElement.fire:
			return new Color(1.0f,		106.0f / 255.0f, 41.0f / 255.0f);
		case eChElement.electric:
			return new Color(124.0f / 255.0f, 201.0f / 255.0f, 1.0f);
		case eChElement.wind:
			return new Color(206.0f / 255.0f, 243.0f / 255.0f, 35.0f / 255.0f);
		case eChElement.light:
			return new Color(1.0f,		238.0f / 255.0f, 95.0f / 255.0f);
		case eChElement.darkness:
			return new Color(164.0f / 255.0f, 124.0f / 255.0f, 1.0f);
		}
		return Color.white;
	}

	public Color GetRewardColor(eMissionRewardType RewardType)
	{
		// Unlisted reward types fall back to black, and CARDBOX and ITEMBOX share the same fill
		// color.
		switch(RewardType)
		{
		case eMissionRewardType.CARD:
			return new Color(1.0f, 1.0f, 1.0f);
		case eMissionRewardType.EXP:
			return new Color(0.0f, 0.0f, 0.0f);
		case eMissionRewardType.BP:
			return new Color(0.0f, 0.0f, 0.0f);
		case eMissionRewardType.CRY:
			return new Color(1.0f, 1.0f, 1.0f);
		case eMissionRewardType.FP:
			return new Color(185.0f / 255.0f, 254.0f / 255.0f, 0.0f);
		case eMissionRewardType.GOLD:
			return new Color(217.0f / 255.0f, 181.0f / 255.0f, 41.0f / 255.0f);
		case eMissionRewardType.GP:
			return new Color(128.0f / 255.0f, 182.0f / 255.0f, 252.0f / 255.0f);
		case eMissionRewardType.CARDBOX:
			return new Color(254.0f / 255.0f, 248.0f / 255.0f, 107.0f / 255.0f);
		case eMissionRewardType.ITEMBOX:
			return new Color(254.0f / 255.0f, 248.0f / 255.0f, 107.0f / 255.0f);
		}
		return new Color(0.0f, 0.0f, 0.0f);
	}

	public Color GetRewardOutLineColor(eMissionRewardType RewardType)
	{
		// Only the two box rewards get their own outline; every other type gets black.
		switch(RewardType)
		{
		case eMissionRewardType.CARDBOX:
			return new Color(138.0f / 255.0f, 0.0f, 227.0f / 255.0f);
		case eMissionRewardType.ITEMBOX:
			return new Color(188.0f / 255.0f, 13.0f / 255.0f, 0.0f);
		}
		return new Color(0.0f, 0.0f, 0.0f);
	}

	public Color GetMissionBGColor(eMission type)
	{
		// Unlisted mission types get white for both fill and outline.
		switch (type)
		{
			case eMission.CMISSION:
				return new Color(164.0f / 255.0f, 249.0f / 255.0f, 0.0f);
			case eMission.SMISSION:
				return new Color(0.0f, 216.0f / 255.0f, 1.0f);
			case eMission.SMISSION_SEASON:
				return new Color(1.0f, 0.0f, 0.0f);
		}
		return new Color(1.0f, 1.0f, 1.0f);
	}

	public Color GetMissionOutLineColor(eMission type)
	{
		switch (type)
		{
			case eMission.CMISSION:
				return new Color(82.0f / 255.0f, 124.0f / 255.0f, 0.0f);
			case eMission.SMISSION:
				return new Color(111.0f / 255.0f, 130.0f / 255.0f, 1.0f);
			case eMission.SMISSION_SEASON:
				return new Color(139.0f / 255.0f, 0.0f, 0.0f);
		}
		return new Color(1.0f, 1.0f, 1.0f);
	}

	public Color GetBuffTypeOutLineColor(bool bBuff)
	{
		// True selects the buff palette, false the debuff palette; GetBuffTypeTextColor uses the
		// same split.
		if(bBuff == true)
			return new Color(0.0f, 75.0f / 255.0f, 158.0f / 255.0f);
		return new Color(142.0f / 255.0f, 34.0f / 255.0f, 0.0f);
	}

	public Color GetBuffTypeTextColor(bool bBuff)
	{
		if(bBuff == true)
			return new Color(88.0f / 255.0f, 221.0f / 255.0f, 1.0f);
		return new Color(1.0f, 86.0f / 255.0f, 28.0f / 255.0f);
	}

	public string GetGKElementIconName(eChElement element)
	{
		// Unlisted elements return string.Empty.
		switch(element)
		{
		case eChElement.fire:
			return "cardFrame_goalKeeper_red";
		case eChElement.electric:
			return "cardFrame_goalKeeper_blue";
		case eChElement.wind:
			return "cardFrame_goalKeeper_green";
		case eChElement.light:
			return "cardFrame_goalKeeper_yellow";
		case eChElement.darkness:
			return "cardFrame_goalKeeper_violet";
		}
		return string.Empty;
	}

	public string GetCashSprName(int idx)
	{
		// "d2" pads to at least two digits: 3 gives "shop_crystal03" and 12 gives
		// "shop_crystal12"; GetGoldSprName works the same way.
		return string.Format("shop_crystal{0:d2}", idx);
	}

	public string GetGoldSprName(int idx)
	{
		return string.Format("shop_gold{0:d2}", idx);
	}

	public string GetBuffIconName(eSKEFFECT effectType)
	{
		// Whether an effect counts as a buff is decided by BattleSkillManager, not here.
		return BattleSkillManager.Instance.IsSkillEffectBuff(effectType) ? "skillcon_buff" : "skillcon_debuff";
	}

	public string GetBoxBackSprName(int rarity)
	{
		string back = null;
		// Rarities 1-2 share box 1, 3 and 4 get boxes 2 and 3, and 5-8 share box 4; any other
		// rarity returns null.
		switch(rarity)
		{
		case  1: // 일반Ｃ
		case  2: // 일반Ｕ
			back = "gotchaBox_1";
			break;
		case  3: // 일반Ｒ
			back = "gotchaBox_2";
			break;
		case  4: // 레어Ｓ
			back = "gotchaBox_3";
			break;
		case  5: // 레어ＳＵＲ
		case  6: // 레어ＳＳＲ
		case  7: // 레어ＵＲ
		case  8: // 레어ＵＲ
			back = "gotchaBox_4";
			break;
		}
		return back;
	}

	/// <summary>
	/// 획득한 카드의 등급에 따른 가챠 중지 이미지
	/// </summary>
	public string GetGachaStopBallSprName(int rarity, out int outStep)
	{
		// outStep is cleared first so it is set on every path; an unlisted rarity returns null
		// with step 0.
		outStep = 0;
		string stopBall = null;
		switch(rarity)
		{
		case  1: // 일반Ｃ
		case  2: // 일반Ｕ
				// The step matches the ball number, so rarity 4 gives step 3 and "stopball_3".
				outStep = 1;
				stopBall = "stopball_1";  // H
				break;
		case  3: // 일반Ｒ
			outStep = 2;
			stopBall = "stopball_2"; // E
				break;
		case  4: // 레어Ｓ
				outStep = 3;
				stopBall = "stopball_3"; // L
				break;
		case  5: // 레어ＳＳＲSSRST
		case  6: // 레어ＳＳＲ
		case  7: // 레어ＵＲUL
		case  8: // 레어ＵＲ
				outStep = 4;
				stopBall = "stopball_4"; // G
				break;
		}
		return stopBall;
	}

	public string GetAppInviteMsg()
	{
		// The localized template is expected to hold a {0} slot, which gets the player's nickname.
		return string.Format(DBManager.Instance.GetText("kakaotalk_message"), PlayerAssetManager.Instance.NickName);
	}

	public string GetCardImageCSName(Character CharacterInfo)
	{
		// Same "_CS" suffix as the path in LoadCharCardImg; GetCardImageCOName uses "_CO".
		return CharacterInfo.Ch_Image_ID + "_CS"; 
	}

	public string GetCardImageCOName(Character CharacterInfo)
	{
		return CharacterInfo.Ch_Image_ID + "_CO";
	}
	
	public string GetLoadingTip(int idx)
	{
		// "d4" pads to four digits, e.g. 7 becomes "lt_tip_0007".
		return DBManager.Instance.GetText(string.Format("lt_tip_{0:d4}", idx));
	}

	/// <summary>
	/// NGUI로 그린 일러스트의 왼쪽/오른쪽 측면을 약간 비틀어 준다.
	/// </summary>
	/// <param name="imgTr">일러스트 Transform</param>
	/// <param name="charInfo">캐릭터 DB 정보</param>
	public void AdjustPositionFriendListCardImg(Transform imgTr, Character charInfo)
	{
		Vector3 pos = imgTr.localPosition;
		// Offset is one eighth of the x scale, e.g. scale 400 gives 50. L moves the image +50 on
		// x, R moves it -50, and any other rotation centers it at 0; y and z stay as they are.
		float moveOffset = imgTr.localScale.x * 0.125f;
		switch(charInfo.Ch_Rotation)
		{
		case eChRotation.L:
			pos.x = moveOffset;
			break;
		case eChRotation.R:
			pos.x = -moveOffset;
			break;
		default:
			pos.x = 0f;
			break;
		}
		imgTr.localPosition = pos;
	}

	public string GetChainEffIconSprName(eCnEffect effType, bool bCompleted, bool bSmall = true)
	{
		string iconTypeStr = string.Empty;
		switch (effType)
		{
		case eCnEffect.AFF: iconTypeStr = "love";	 break;
		case eCnEffect.FRI: iconTypeStr = "friend";	 break;
		case eCnEffect.RIV: iconTypeStr = "rival";	 break;
		case eCnEffect.FOE: iconTypeStr = "rlove";	 break;
		}
		// e.g. FRI, completed, small gives "chemiCon_friendOn_m"; an effect type not listed leaves
		// the type part empty, giving "chemiCon_On_m".
		return string.Format("chemiCon_{0}{1}{2}", iconTypeStr, (bCompleted ? "On" : "Off"), (bSmall ? "_m" : string.Empty) );
	}

	#region 홈배경에 쓸 주인공 정보

	public bool IsNight()
	{
		int hour = System.DateTime.Now.Hour;
		// Uses local device time: hours 19-23 and 0-5 count as night, so 05:59 is night and 06:00
		// is day.
		return (hour >= 19 || hour <= 5) ? true : false;
	}

	public void SetHeroinBodySelenaInfo()
	{
		// Falls back from the main heroine to the main base heroine, then to the initial base
		// heroine, so a value is always assigned, even if that last call returns null.
		Selena mainHeroineSelena = ManagementManager.Instance.GetMainHeroineSelenaInfo();
		if(mainHeroineSelena == null)
			mainHeroineSelena = ManagementManager.Instance.GetMainBaseHeroineSelenaInfo();

		if (mainHeroineSelena != null ) 
		{
			ManagementManager.Instance.MainHeroinBodySelenaInfo = mainHeroineSelena;
		}
		else
		{
			ManagementManager.Instance.MainHeroinBodySelenaInfo = ManagementManager.Instance.GetInitMainBaseHeroineSelenaInfo();
		}
	}

	/// <summary>
	/// Reads MainHeroinBodySelenaInfo, so it must already be set (e.g. by SetHeroinBodySelenaInfo)
	/// or this throws; IsBaseHeroinBodySelenaInfo has the same need.
	/// </summary>
	public string GetHeroineBodySprName()
	{
		//밤일때
		if(IsNight() == true)
			return ManagementManager.Instance.MainHeroinBodySelenaInfo.Sn_Image_pm;

		return ManagementManager.Instance.MainHeroinBodySelenaInfo.Sn_Image_am;
	}

	public bool IsBaseHeroinBodySelenaInfo()
	{
		// An Sn_id of 0 marks the base heroine.
		return ManagementManager.Instance.MainHeroinBodySelenaInfo.Sn_id == 0 ? true : false;
	}

	#endregion
	  
	public string GetCountryIconSprName(string countryCode)
	{
		// The country code is used as given, with no case change or check, e.g. "KR" gives
		// "flag_icon_KR".
		return string.Format("flag_icon_{0}", countryCode);
	}

	public Color GetWeatherColor( eWEATHER eWeather )
	{
		// Red and blue are written as 0-255 values over 255 while green is a ready-made 0-1
		// fraction; unlisted weather gives white.
		switch( eWeather )
		{
			case eWEATHER.NONE :
				return new Color( 100.0f / 255.0f, 0.754717f, 22.0f / 255.0f );
			case eWEATHER.HOT :
				return new Color( 255.0f / 255.0f, 0.7358491f, 0.0f / 255.0f );
			case eWEATHER.RAIN :
				return new Color( 76.0f / 255.0f, 0.5566038f, 212.0f / 255.0f );
			case eWEATHER.GRAVITY :
				return new Color( 124.0f / 255.0f, 0.2735849f, 199.0f / 255.0f );
			case eWEATHER.WIND :
				return new Color( 181.0f / 255.0f, 0.08018868f, 9.0f / 255.0f );
			case eWEATHER.GRAVE :
				return new Color( 59.0f / 255.0f, 0.2783019f, 59.0f / 255.0f );
		}
		return new Color( 1.0f, 1.0f, 1.0f );
	}

	public string GetBattleBackgroundName(string background)
	{
		return "battle_" + background;
	}

	public string GetBackgroundName(eChTeamID eTeamID)
	{
		// champions maps to the "saint" background and etc to "spaceTime"; any team not listed
		// falls back to the tiger background.
		switch( eTeamID )
		{
			case eChTeamID.tiger :		return "match_artBg_tiger";
			case eChTeamID.champions :	return "match_artBg_saint";
			case eChTeamID.etc :		return "match_artBg_spaceTime";
			case eChTeamID.metro :		return "match_artBg_metro";
			case eChTeamID.minerva :	return "match_artBg_minerva";
			case eChTeamID.cartina :	return "match_artBg_cartina";
			case eChTeamID.nadir :		return "match_artBg_nadir";
			case eChTeamID.heavens :	return "match_artBg_heavens";
			case eChTeamID.yggdrasil :	return "match_artBg_yggdrasil";
			case eChTeamID.krusen :		return "match_artBg_krusen";
			case eChTeamID.hellion :	return "match_artBg_hellion";
		}
		return "match_artBg_tiger";
	}
}
