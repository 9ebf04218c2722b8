/*
 * Shows a detail popup for one card during a battle. SetBattleCardInfoPopup stores the card, its
 * character data and its active skill, then fills in the name, card art, rarity stars, weather
 * marker, stat labels and buff row once. After that, FixedUpdate re-reads the live card on every
 * physics tick to update the skill gauge, stats and buff icons, and it refreshes the expanded buff
 * list only while that panel is visible. BuffSkillEffectList is the state these parts share:
 * SetBuffList rebuilds it, and both the compact icon row and the expanded list read from it by
 * index. The click handlers open or close the expanded list, or close the whole popup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleCardInfoPopup : MonoBehaviour {
	public Transform 			ParentGameStat;
	public Transform			ParentActiveSkill;
	public Transform			ParentBuffGrid;
	private Card				m_CardInfo;
	private Character			m_CharacterInfo;
	private Skill				m_ActiveSkill;

	public UILabel				LabelName;
	public UISprite				SprActiveSkillIcon;
	public UILabel				LabelActiveDesc;
	public UILabel				LabelActiveCoolTime;
	public Transform			ParentSkillSpirits;
	public UISprite				SprFrame;
	public UISprite				SprBack;
	public UITexture			TexCard;
	public UILabel				LabelCost;
	public Transform			ParentRarityStar;
	public Transform			ParentSkillATB;
	public Transform			ParentMinuteHand;
	public UILabel				LabelActiveSkillATB;
	public UISprite				SprRoundBox;
	public MatchWeather			m_MatchWeather;
	public UISprite				SprWeatherImmunity;

	/// <summary>
	/// This is the full x scale of one skill spirit segment. A partly filled segment is scaled down
	/// in proportion to how full it is.
	/// </summary>
	private float MaxSpiritWidth = 38f;
	private float SprSpiritHeight= 10f;
	/// <summary>
	/// Awake sets this to minus half the star grid's cell width. Each extra star then shifts the
	/// row left by half a cell, which keeps it centred.
	/// </summary>
	private float m_WidthPerStar = 1.0f;

	public UnityEngine.Transform		ParentBuffSkillListPopup;
	public UnityEngine.Transform		ParentBuffSkillListPopupGrid;
	public UnityEngine.BoxCollider[]	arColliderLine = new UnityEngine.BoxCollider[2];
	/// <summary>
	/// The number of slots here caps how many buff icons can be drawn. Effects beyond the last slot
	/// stay in BuffSkillEffectList but get no icon.
	/// </summary>
	public BattleBuffSkillIcon[]		arBattleBuffSkillIconList = new BattleBuffSkillIcon[14];
	public BattleBuffSkillIcon2[]		arBattleBuffSkillIcon2List = new BattleBuffSkillIcon2[14];
	private List<SKCardEffect> 			BuffSkillEffectList = new List<SKCardEffect>();

	/// <summary>
	/// FixedUpdate reads the fields set here, so this has to run before the popup starts ticking.
	/// </summary>
	public void SetBattleCardInfoPopup(Card CardInfo) {
		m_CardInfo = CardInfo;
		m_CharacterInfo = m_CardInfo.data.CharInfo;
		m_ActiveSkill = CardInfo.data.ActiveSkill;

		SetName();
		SetActiveSkill(false);
		SetCard();
		SetCardGameStat();
		SetBuffList(false);

		// A newly shown card always starts with the expanded buff list closed, even if it was left
		// open for the previous card.
		ParentBuffSkillListPopup.gameObject.SetActive(false);
	}

	void Awake() {
		// For example, a cell width of 40 gives -20 per star.
		m_WidthPerStar = ParentRarityStar.GetComponent<UIGrid>().cellWidth / -2f;
	}

	void FixedUpdate() {
		SetActiveSkill(true);
		SetCardGameStat();
		SetBuffList(true);
		if (ParentBuffSkillListPopup.gameObject.activeSelf) {
			SetBuffListPopup(true);
		}
	}

	private void SetName() {
		LabelName.text = SingletonBehaviour<DBManager>.Instance.GetText(m_CharacterInfo.Ch_Name_ID_Symbol);
	}

	private void SetActiveSkill(bool bRealTime) {
		ParentActiveSkill.gameObject.SetActive(true);

		if (m_ActiveSkill == null) {
			ParentActiveSkill.gameObject.SetActive(false);
			return;
		}

		Singleton<ResourceManager>.Instance.SetSkillIconSpr(SprActiveSkillIcon, m_ActiveSkill.Sk_icon);
		LabelActiveDesc.text = m_ActiveSkill.GetDescStr (m_CardInfo.data.Lv, m_CardInfo.data.MainSkLv);
		LabelActiveCoolTime.text = string.Format (SingletonBehaviour<DBManager>.Instance.GetText("ui_talant_cooltime"), m_ActiveSkill.Sk_Cool);

		// The return value is used as a count of spirit segments and may be fractional.
		float NeedSkillSpirits = BattlePlayManager.Instance.GetRateNeedSkillSpirits (m_CardInfo);

		for (int i = 0; i < ParentSkillSpirits.childCount; i++) {
			// The children are looked up by the names "Spr0", "Spr1" and so on, so every child of
			// ParentSkillSpirits must follow that pattern.
			GameObject Spr = ParentSkillSpirits.Find ("Spr" + i).gameObject;
			// Take NeedSkillSpirits 2.4 as an example. Segments 0 and 1 are drawn at width 38 and
			// segment 2 at 0.4 × 38 = 15.2, and the rest are hidden. At exactly 2.0, segment 2
			// passes this test but gets 2 − 2 = 0 below, so the else branch hides it.
			bool SprSpiritBol = (i <= (int)NeedSkillSpirits ? true : false);
			Spr.SetActive (SprSpiritBol);

			if (SprSpiritBol && NeedSkillSpirits - i > 0f) {
				float scalex = System.Math.Min ((NeedSkillSpirits - i) * MaxSpiritWidth, MaxSpiritWidth);
				Spr.GetComponent<UISprite> ().transform.localScale = UnityEngine.Vector3.right * scalex + UnityEngine.Vector3.up * SprSpiritHeight;
				Spr.GetComponent<CSwitchOnOff2> ().enabled = true;
			} else {
				Spr.SetActive (false);
				Spr.GetComponent<CSwitchOnOff2> ().enabled = false;
			}
		}

		// Both values are cast to float, so a MaxSkillATB of zero does not throw here. The result
		// is only used inside the guard that follows.
		float ActiveSkillFillAmout = (float)m_CardInfo.SkillATB/(float)m_CardInfo.MaxSkillATB;

		if(m_CardInfo.MaxSkillATB > 0) {
			// Once the gauge is full, the countdown text and the clock hand are removed.
			if (ActiveSkillFillAmout >= 1.0f) {
				LabelActiveSkillATB.text = string.Empty;
				ParentSkillATB.gameObject.SetActive(false);
				ParentMinuteHand.gameObject.SetActive(false);
			} else {
				ParentSkillATB.gameObject.SetActive(true);
				ParentMinuteHand.gameObject.SetActive(true);
				string TimeUnit = string.Empty;
				string MinSec = BattlePlayManager.Instance.GetCoolTimeString (m_CardInfo.SkillATB, m_CardInfo.MaxSkillATB, ref TimeUnit).ToString ();
				LabelActiveSkillATB.text = MinSec + TimeUnit;
				// The hand turns clockwise with charge, so 0.25 charged rotates it −90 degrees.
				ParentMinuteHand.transform.localRotation = UnityEngine.Quaternion.Euler (0f, 0f, ActiveSkillFillAmout * -360.0f);
			}
			// The round box shows the part still left to charge: 0.25 charged gives a fill of
			// 0.75.
			float fillamount = 1.0f - ActiveSkillFillAmout;
			SprRoundBox.fillAmount = fillamount;
		}
	}

	private void SetCard() {
		SprFrame.spriteName = Singleton<ResourceManager>.Instance.GetCharCardFrameImgSprName(m_CharacterInfo.Ch_Element, m_CharacterInfo.Ch_Value, false);
		SprBack.spriteName = Singleton<ResourceManager>.Instance.GetCardFrameBackSpriteName(m_CharacterInfo.Ch_Element, m_CharacterInfo.Ch_Value, false, false);
		string TextureName = Singleton<ResourceManager>.Instance.GetCardImageCSName(m_CharacterInfo);
		SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(TexCard.gameObject, TextureName, typeof(UITexture), eASSETSHADER.NONE);
		LabelCost.text = m_CharacterInfo.Ch_Cost.ToString();
		// Special cards show their base Ch_Value as the star count and always use the star sprite
		// for evolution step 0.
		if (m_CharacterInfo.Ch_Sorttype_Enum == eChSortType.SPECIAL_CARD) {
			SetRarityStar(m_CharacterInfo.Ch_Value, 0);
		} else {
			SetRarityStar(m_CardInfo.data.TotalValue, m_CardInfo.data.CharInfo.GetCurEvolStep(false));	
		}
		
		bool bWeatherImmunity = Singleton<MatchManager>.Instance.IsWeatherImmunity(m_CharacterInfo, Singleton<BattleInfo>.Instance.Weather);
		if (bWeatherImmunity) {
			// The text key is built by appending Ch_Weather_immune1 to a fixed skill-name prefix.
			string skDesc = SingletonBehaviour<DBManager>.Instance.GetText(string.Format("sk_na_110000{0}", m_CharacterInfo.Ch_Weather_immune1));
			m_MatchWeather.SetWeatherImmunity(Singleton<BattleInfo>.Instance.Weather, skDesc, false, false);
			SprWeatherImmunity.gameObject.SetActive(true);
		} else {
			m_MatchWeather.SetWeather(Singleton<BattleInfo>.Instance.Weather, false, true, false);
			SprWeatherImmunity.gameObject.SetActive(false);
			m_MatchWeather.SetWeatherEffAlpha(Singleton<BattleInfo>.Instance.Weather);
		}
	}

	/// <summary>
	/// Each star child must have an integer as its name, because int.Parse throws otherwise. Stars
	/// whose number is below cnt are shown, so cnt 3 shows "0", "1" and "2".
	/// </summary>
	private void SetRarityStar(int cnt, int evolStep) {
		string starSpriteName = Singleton<ResourceManager>.Instance.GetFullSizeCardStarSprName(evolStep);
		Transform StarObj = ParentRarityStar.transform;
		for (int i = 0; i < StarObj.childCount; i++) {
			Transform star = StarObj.GetChild(i);
			int val = int.Parse(star.name);

			bool Enable = val<cnt;
			star.gameObject.SetActive(Enable);

			if(Enable) {
				star.Find("Bg").GetComponent<UISprite>().spriteName = starSpriteName;
				star.Find("Eff").GetComponent<UISpriteAnimationInstant>().Reset();
			}
		}
		// With cnt 3 and m_WidthPerStar −20, x becomes −40. A cnt of 0 leaves the row where it
		// was.
		if (cnt > 0) {
			Vector3 v3 = StarObj.localPosition;
			v3.x = m_WidthPerStar * (cnt-1);
			StarObj.localPosition = v3;
		}
	}
	
	/// <summary>
	/// Each stat is found by the exact name of its child object. The type of the argument picks the
	/// SetGameStat overload, and that overload decides the format.
	/// </summary>
	private void SetCardGameStat() {
		SetGameStat(ParentGameStat.Find("ActionSpeed"), m_CardInfo.ActionSpeed);
		SetGameStat(ParentGameStat.Find("Attack"), m_CardInfo.ATK);
		SetGameStat(ParentGameStat.Find("CounterResist"), m_CardInfo.RateCounterResist * 100f, true, true);
		SetGameStat(ParentGameStat.Find("Critical"), m_CardInfo.CriticalChance * 100f, true, true);
		// Critical damage is shown as a 50% base plus PlusCritical, so a PlusCritical of 0.25
		// displays as "75.0%".
		SetGameStat(ParentGameStat.Find("CriticalDamage"), (0.5f+m_CardInfo.PlusCritical) * 100f, true, true);
		SetGameStat(ParentGameStat.Find("CriticalResist"), m_CardInfo.RateCriticalResist * 100f, true, true);
		SetGameStat(ParentGameStat.Find("Defence"), m_CardInfo.DEF);
		// MaxHP is cut down to an int, so it prints with no decimals.
		SetGameStat(ParentGameStat.Find("HitPoint"), (int)m_CardInfo.MaxHP);
		SetGameStat(ParentGameStat.Find("Pass"), m_CardInfo.PASS);
		// Mental is shown with two decimals and no percent sign, passed in as a ready-made string.
		SetGameStat(ParentGameStat.Find("Recovery"), string.Format("{0:f2}", m_CardInfo.Mental));
		// CounterChance is scaled by 1000 rather than 100 and shown without a percent sign. A
		// value of 0.123 displays as "123".
		SetGameStat(ParentGameStat.Find("Reflexes"), (int)(m_CardInfo.CounterChance * 1000f), false);
		SetGameStat(ParentGameStat.Find("Steal"), m_CardInfo.STEAL);
		SetGameStat(ParentGameStat.Find("DecDamage"), m_CardInfo.GetRateDamage() * 100f, true, true);
		SetGameStat(ParentGameStat.Find("DecEnemyDEF"), m_CardInfo.RatePenetration * 100f, true, true);
	}

	/// <summary>
	/// With the default arguments a float stat becomes a one-decimal percentage, so 12.34 gives
	/// "12.3%". Passing bDecimal false gives "12%" instead.
	/// </summary>
	private void SetGameStat(Transform Parent, float fValue, bool bPercent = true, bool bDecimal = true) {
		UILabel ValLabel = Parent.Find("ValLabel").GetComponent<UILabel>();
		if (bDecimal) {
			ValLabel.text = string.Format((bPercent == true) ? "{0:f1}%" : "{0:f1}", fValue);
		}
		else {
			ValLabel.text = string.Format((bPercent == true) ? "{0:f0}%" : "{0:f0}", fValue);
		}
	}
    
    private void SetGameStat(Transform Parent, int nValue) {
		UILabel ValLabel = Parent.Find("ValLabel").GetComponent<UILabel>();
		ValLabel.text = nValue.ToString();
    }

	private void SetGameStat(Transform Parent, int nValue, bool bPercent) {
		UILabel ValLabel = Parent.Find("ValLabel").GetComponent<UILabel>();
		ValLabel.text = bPercent == true ? string.Format("{0}%", nValue) : nValue.ToString();
	}

	private void SetGameStat(Transform Parent, string strValue) {
		UILabel ValLabel = Parent.Find("ValLabel").GetComponent<UILabel>();
		ValLabel.text = strValue;
	}
	
	/// <summary>
	/// The list is cleared and rebuilt on every call. Icon slots are filled in list order: timed
	/// effects first, then round-tick effects, then action-count skills.
	/// </summary>
	private void SetBuffList(bool realtime) {
		BuffSkillEffectList.Clear();

		// Only effects whose condition list is currently valid are considered.
		foreach (SKCardEffect SkillEffectInfo in m_CardInfo.ListSKEffect.Where(prop=>prop.IsValidConditionList())){
			Skill SkillInfo = SingletonBehaviour<DBManager>.Instance.GetSkill(SkillEffectInfo.SkillId);
			if(SkillInfo == null){
				continue;
			}

			// 액티브가 아니면서 버프스킬도 아닌 효과는 표시 하지 않음
			if (SkillEffectInfo.SkillType != eSkType.active && SkillInfo.Sk_skill_buffeffect == 0) {
				continue;
			}

			// 날씨 효과는 버프로 표시 안됨.
			if(SkillEffectInfo.SkillType == eSkType.weather) {
				continue;
			}

			//발동시간은 이미 효과간 계산을 거쳤기 떄문에 0보다 크면 표시		
			if(SkillEffectInfo.LivedATB <= 0)
				continue;

			// Effects are matched by skill id against the ones already kept. The first effect seen
			// for a skill wins, and later effects of the same skill get no icon of their own.
			bool bDuplicateSkill = false;
			foreach (SKCardEffect BuffSkillEffectInfo in BuffSkillEffectList) {
				if(BuffSkillEffectInfo.SkillId == SkillInfo.Sk_ID) {
					bDuplicateSkill = true;
				}
			}

			if (bDuplicateSkill == false) {
				SetBuffIconObject(SkillEffectInfo,BuffSkillEffectList.Count, realtime);
				BuffSkillEffectList.Add(SkillEffectInfo);
			}
		}

		// Round-tick effects skip the LivedATB check. They are stored in the same SKCardEffect
		// list, which means SKCardRoundTickEffect is a kind of SKCardEffect.
		foreach (SKCardRoundTickEffect SkillEffectInfo in m_CardInfo.ListRoundTickEffect.Where(prop=>prop.IsValidConditionList()))
		{
			Skill SkillInfo = SingletonBehaviour<DBManager>.Instance.GetSkill(SkillEffectInfo.SkillId);
			if(SkillInfo == null){
				continue;
			}
			
			// 액티브가 아니면서 버프스킬도 아닌 효과는 표시 하지 않음
			if (SkillEffectInfo.SkillType != eSkType.active && SkillInfo.Sk_skill_buffeffect == 0) {
				continue;
			}

			// 날씨 효과는 버프로 표시 안됨.
			if(SkillEffectInfo.SkillType == eSkType.weather) {
				continue;
			}

			bool bDuplicateSkill = false;
			foreach (SKCardEffect BuffSkillEffectInfo in BuffSkillEffectList) {
				if(BuffSkillEffectInfo.SkillId == SkillInfo.Sk_ID) {
					bDuplicateSkill = true;
				}
			}
			
			if (bDuplicateSkill == false) {
				SetBuffIconObject( SkillEffectInfo, BuffSkillEffectList.Count, realtime);
				BuffSkillEffectList.Add(SkillEffectInfo);
			}
		}

		// For these skills, the filters test the database skill's own Sk_Type rather than an
		// effect's SkillType. Each skill that is kept is wrapped in a new SKCardEffect so that
		// both icon types can take it.
		foreach (ActiveCountExeSkill SkillInfo in m_CardInfo.ListActCountExeSkill)
		{
			Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill(SkillInfo.SkillId);
			if(skill == null){
				continue;
			}
			
			if (skill.Sk_Type != eSkType.active && skill.Sk_skill_buffeffect == 0) {
				continue;
			}

			if(skill.Sk_Type == eSkType.weather) {
				continue;
			}

			bool bDuplicateSkill = false;
			foreach (SKCardEffect BuffSkillEffectInfo in BuffSkillEffectList) {
				if(BuffSkillEffectInfo.SkillId == skill.Sk_ID) {
					bDuplicateSkill = true;
				}
			}
			
			if (bDuplicateSkill == false) {
				SKCardEffect CardEffect = new SKCardEffect(SkillInfo, m_CardInfo, skill);
				SetBuffIconObject(CardEffect,BuffSkillEffectList.Count, realtime);
				BuffSkillEffectList.Add(CardEffect);
			}
		}

		// Slots from the current count up to the end are hidden, so icons left over from a longer
		// previous list disappear.
		SetDisableBuffIcon(BuffSkillEffectList.Count);
		SetBuffCollider();
	}

	/// <summary>
	/// Fits one collider to each row of the buff grid. With maxPerLine 7 and 9 buffs, FullLineIndex
	/// is 8 / 7 = 1, so row 0 spans 7 cells and row 1 spans 2. With 0 buffs, integer division gives
	/// 0, and row 0 stays enabled with zero width.
	/// </summary>
	private void  SetBuffCollider() {
		UIGrid Grid = ParentBuffGrid.GetComponent<UIGrid>();
		int FullLineIndex = Mathf.Max (0, (BuffSkillEffectList.Count-1) / Grid.maxPerLine);
		for (int i = 0; i < arColliderLine.Length; i++) {
			int Cnt=0;
			if(i<=FullLineIndex) {
				Cnt = Mathf.Clamp(BuffSkillEffectList.Count-(Grid.maxPerLine*i), 0,Grid.maxPerLine);
			}
			arColliderLine[i].enabled = (i<=FullLineIndex);
			float FirstPos = UIUtil.GetFirstPositionByCenterAlign(0f,Grid.cellWidth,Grid.maxPerLine,0f) ;
			// This works out to half of (Cnt − 1) cells, so the centre falls midway between the
			// first and last used cell. For example, 2 cells put it half a cell right of FirstPos.
			float nextPos = Grid.cellWidth*Cnt*0.5f - Grid.cellWidth*0.5f;
			// A z of −2 places the collider in front of the icons.
			arColliderLine[i].center = UnityEngine.Vector3.right * ( FirstPos + nextPos) + UnityEngine.Vector3.forward*(-2f);
			arColliderLine[i].size = UnityEngine.Vector3.right * Grid.cellWidth * Cnt + UnityEngine.Vector3.up *Grid.cellHeight;
		}
	}

	private void SetBuffIconObject(SKCardEffect CardEffectInfo, int nIndex, bool realtime)
	{
		// Indices past the last slot are ignored, but the caller still adds the effect to the
		// list.
		if(arBattleBuffSkillIconList.Length <= nIndex)
			return;

		arBattleBuffSkillIconList[nIndex].gameObject.SetActive(true);
		arBattleBuffSkillIconList[nIndex].SetBattleBuffSkillIcon(CardEffectInfo, realtime);
	}

	private void SetDisableBuffIcon(int nCount)
	{
		for (int nIndex = nCount; nIndex < arBattleBuffSkillIconList.Length; nIndex++) {
			arBattleBuffSkillIconList[nIndex].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The expanded list shows the same effects, in the same order, as the compact row.
	/// </summary>
	private void SetBuffListPopup(bool realtime)
	{
		for (int i=0; i<BuffSkillEffectList.Count; ++i) {
			SetBuffIconObject2(m_CardInfo, BuffSkillEffectList[i], i, realtime);
		}

		SetDisableBuffIcon2(BuffSkillEffectList.Count);
	}

	private void SetBuffIconObject2(Card CardInfo, SKCardEffect CardEffectInfo, int nIndex, bool realtime) {
		if(arBattleBuffSkillIcon2List.Length <= nIndex)
			return;
		
		arBattleBuffSkillIcon2List[nIndex].gameObject.SetActive(true);
		arBattleBuffSkillIcon2List[nIndex].SetBattleBuffSkillIcon(CardInfo, CardEffectInfo, realtime);
	}
	
	private void SetDisableBuffIcon2(int nCount) {
		for (int nIndex = nCount; nIndex < arBattleBuffSkillIcon2List.Length; nIndex++) {
			arBattleBuffSkillIcon2List[nIndex].gameObject.SetActive(false);
		}
	}
	
	void BattleCardInfoBGClick()
	{
		PopupPanelManager.Instance.ShowBattleCardInfoPopup(false);
	}
	
	/// <summary>
	/// When there are no buffs, a tap closes the whole popup instead of opening an empty list.
	/// </summary>
	void BuffSkillListClick() {
		if (BuffSkillEffectList.Count == 0) {
			BattleCardInfoBGClick();
			return;
		}

		ParentBuffSkillListPopup.gameObject.SetActive(true);
		// This first fill passes false. From then on, FixedUpdate refreshes the list with true for
		// as long as the panel is active.
		SetBuffListPopup(false);
	}

	void BuffSkillListBGClick() {
		ParentBuffSkillListPopup.gameObject.SetActive(false);
	}
}
