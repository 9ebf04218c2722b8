/*
 * Drives one manager slot card on the management screen. Refresh runs the one-time Init, sets the
 * lock from the player level, and then fills or clears the card from the slot data in
 * ManagementManager. UpdateCoolTime is called from outside and compares the slot's charge time
 * with the clock. It moves the slot between the up state (charging) and the down state (ready),
 * and plays effects only when the state actually changes. Clicks are passed by reflection to
 * m_ParentBehaviour with the slot's position and type.
 */
using UnityEngine;
using System;
using System.Reflection;

public class ManagerSlotBehaviour : MonoBehaviour
{
	public eChPosition m_Position;
	public eManagerType m_Type;

	public MonoBehaviour m_ParentBehaviour; //슬롯 선택 시 알려줄 상위 컴포넌트

	public GameObject m_CardObj; //카드 오브젝트(슬롯에 카드 있을 때 보임)
	public UITexture m_CardImgTexture; //캐릭터 이미지 텍스쳐
	public UISprite m_SprCardBg;
	public GameObject m_AddObj; //슬롯이 비었을때 보이는 + 표시
	public GameObject m_LockObj; //슬롯이 잠겼을 때 보이는 용도
	public UILabel m_LockRankValLabel; //슬롯 잠금 해제를 위한 요구수치
	public UISprite m_RightTopIcon; //우측상단 포지션 표시용 아이콘
	public GameObject m_TimeInfoObj; //남은 시간 표시용 오브젝트
	public UILabel m_TimeLabel; //남은 시간 표시용 라벨
	public UILabel m_TypeLabel; //스로우/서브 타입 라벨
	public UILabel m_SkillLabel; //장착중인 스킬명 표시용
	public GameObject m_ActiveCtrls; //좌측 하단 컨트롤 타임 표시용 라벨
	public UIButton m_UseBtn; //사용 버튼

	public InstantSpriteAnimationHelper m_UseEff;

	public UIDragPanelContents m_SlotBtn; //버튼 자체 클릭 버튼

	[HideInInspector]
	public UILabel m_TitleLabel; //슬롯 내에 위치한 타이틀 라벨

	/// <summary>
	/// Player level needed to use a SUB slot. Init sets it to 40, 70 or 100 by position and forces
	/// it to 0 for MAIN slots.
	/// </summary>
	private int m_UnlockRank = 0;
	
	private bool m_IsInit = false;

	/// <summary>
	/// True while the equipped card is still charging. The setter also hides m_ActiveCtrls and
	/// switches the skill label to the cool-time color, so change the state only through IsUp.
	/// </summary>
	private bool m_IsUp = false;
	private bool IsUp {
		get {
			return m_IsUp;
		}
		
		set {
			m_ActiveCtrls.SetActive(!value);
			m_SkillLabel.color = value? SkillFontColor_CoolTime : SkillFontColor_Active;

			m_IsUp = value;
		}
	}

	private static Color SkillFontColor_CoolTime = new Color(114 / 255.0f, 173 / 255.0f, 254 / 255.0f);
	private static Color SkillFontColor_Active = new Color(167 / 255.0f, 254 / 255.0f, 0 / 255.0f);

	void Init()
	{
		// Labels and unlock rank depend only on inspector fields, so they are built once even
		// though Refresh calls this every time.
		if (m_IsInit)
			return;
		
		//타이틀 서브 라벨
		string title = "ui_ch_pos_tr";
		if(m_Position == eChPosition.CT)
		{
			title = (m_Type == eManagerType.MAIN)? "ui_management_scouter_main" : "ui_management_scouter_sub";
		}
		else if(m_Position == eChPosition.SP)
		{
			title = (m_Type == eManagerType.MAIN)? "ui_management_sponsor_main" : "ui_management_sponsor_sub";
		}
		else if(m_Position == eChPosition.TR)
		{
			title = (m_Type == eManagerType.MAIN)? "ui_management_trainer_main" : "ui_management_trainer_sub";
		}
		
		if(m_TitleLabel != null)
			m_TitleLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(title);

		//슬롯 아이템의 우측 상단 아이콘
		m_RightTopIcon.spriteName = Singleton<ResourceManager>.Instance.GetManagerElementIconSprName(m_Position);

		switch(m_Position)
		{
		case eChPosition.SP:

			m_TypeLabel.text = SingletonBehaviour<DBManager>.Instance.GetText((m_Type == eManagerType.MAIN)? "ui_management_main_sponsor" : "ui_management_sub_sponsor"); // 서포터(메인/서브)
			m_UnlockRank = 40;
			
			break;
			
		case eChPosition.TR:
			
			m_TypeLabel.text = SingletonBehaviour<DBManager>.Instance.GetText((m_Type == eManagerType.MAIN)? "ui_management_main_trainer" : "ui_management_sub_trainer"); // 트레이너(메인/서브)
			m_UnlockRank = 70;
			
			break;
			
		case eChPosition.CT:
			
			m_TypeLabel.text = SingletonBehaviour<DBManager>.Instance.GetText((m_Type == eManagerType.MAIN)? "ui_management_main_scouter" : "ui_management_sub_scouter"); // 스카우터(메인/서브)
			m_UnlockRank = 100;
			
			break;
		}

		// The label is filled before the MAIN reset below, so MAIN slots still show a number but
		// never lock. Example: a SUB TR slot shows 70 and stays locked while the player level is
		// 69 or lower.
		m_LockRankValLabel.text = m_UnlockRank.ToString();

		if(m_Type == eManagerType.MAIN)
			m_UnlockRank = 0;
		
		m_IsInit = true; //Init에서 해 줄 수 있는 일은 모두 끝냄
	}

	private void OnClickSlot()
	{
		// Clicks on a locked slot are ignored; the use button has no such check.
		if(m_LockObj.activeSelf == false)
		{
			SendClickMsgToParent("OnClickSlot");
		}
	}

	private void OnClickUseBtn()
	{
		SendClickMsgToParent("OnClickUseBtn");
	}

	private void SendClickMsgToParent(string funcName)
	{
		if(m_ParentBehaviour != null)
		{ 
			// The parent must declare OnClickSlot or OnClickUseBtn taking (eChPosition,
			// eManagerType). Any other signature matches nothing, and the click is dropped without
			// an error.
			MethodInfo mInfo = m_ParentBehaviour.GetType().GetMethod(funcName, BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance, null, new Type[]{typeof(eChPosition), typeof(eManagerType)}, null);
			
			if(mInfo != null)
				mInfo.Invoke(m_ParentBehaviour, new object[]{m_Position, m_Type});
		}
	}

	public void Refresh()
	{
		Init();
		
		// The lock must be set before SetCard, because Clear reads m_LockObj to decide whether the
		// + mark is shown.
		m_LockObj.SetActive((m_Type == eManagerType.SUB) && (SingletonBehaviour<PlayerAssetManager>.Instance.Level < m_UnlockRank));
		
		ManagerSlotInfo slotInfo = Singleton<ManagementManager>.Instance.GetSlot(m_Position, m_Type);
		
		// With no slot info, the previous card display is left as it is.
		if(slotInfo != null)
		{
			//슬롯에 카드 셋팅해줌
			SetCard(slotInfo.SlotCard);
		}
	}

	private void Clear()
	{
		m_CardObj.SetActive(false);
		m_TimeInfoObj.SetActive(false);
		
		m_AddObj.SetActive(!m_LockObj.activeSelf); //Lock 상태에서는 비활성화되어야 함
		// An empty slot goes to the down state directly, with no tween, effect or sound.
		SetSlotPos(false);
	}

	private void SetCard(InvenCard card)
	{
		if(card == null)
		{
			Clear();
			return;
		}
		

		m_AddObj.SetActive(false);
		m_CardObj.SetActive(true);

		m_CardImgTexture.enabled = false;

		SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(m_CardImgTexture.gameObject, Singleton<ResourceManager>.Instance.GetCardImageCSName(card.CharInfo), typeof(UITexture));
        Singleton<ResourceManager>.Instance.AdjustPositionFriendListCardImg(m_CardImgTexture.transform, card.CharInfo);
	
		//배경 프레임
		m_SprCardBg.spriteName = Singleton<ResourceManager>.Instance.GetCardFrameBackSpriteName(card.CharInfo.Ch_Element, card.CharInfo.Ch_Value, true, false);

		//남은 시간, 스킬이름
		m_TimeInfoObj.SetActive(true);
		m_SkillLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(SingletonBehaviour<DBManager>.Instance.GetSkill(card.CharInfo.Skill_Main_ID).Sk_na_id_Symbol);
		
		//당장의 남은시간에 따라 위치 결정함
		UpdateCoolTime(true);
	}

	private void SetSlotPos(bool bUp)
	{
		IsUp = bUp;
	}

	private void PlaySlotPosTween(bool bUp)
	{
		// Only a change of state plays effects, so repeated calls while the state holds do
		// nothing.
		if(bUp == IsUp)
			return;

		ManagerSlotInfo slot = Singleton<ManagementManager>.Instance.GetSlot(m_Position, m_Type);

		// Going up means the skill was just used: the use effect plays and the skill popup opens
		// for the slot's card.
		if(bUp)
		{
			m_UseEff.Play();
			if(slot != null && slot.SlotCard != null)
				MenuMain.instance.OpenManagerUseSkillPopup(slot.SlotCard.ID, slot.SlotCard.Lv, slot.SlotCard.CharInfo.Skill_Main_ID, slot.SlotCard.MainSkLv);
		}
		else
		{
			// Going down means the charge has finished, so the character's ready sound plays.
			CSoundManager.Instance.PlayCharReadySound(slot.SlotCard.ID, false);
		}
		
		IsUp = bUp;
	}
	
	public void UpdateCoolTime(bool bInit = false)
	{
		ManagerSlotInfo slot = Singleton<ManagementManager>.Instance.GetSlot(m_Position, m_Type);

		if(slot != null && slot.SlotCard != null)
		{
			// A positive span means the charge is still running. Example: a ChargeCompleteTime 90
			// s ahead gives TotalSeconds 90, so the slot goes up; once that time passes, the span
			// turns negative and the slot goes down.
			TimeSpan span = slot.ChargeCompleteTime - DateTime.Now;
			
			m_TimeLabel.text = UIUtil.ConvertToCoolTimeStr(ref span);
			// SetCard calls this with bInit true, so the state is set directly with no effect,
			// popup or sound.
			if(bInit)
			{
				//같은 슬롯 내에서 변환되는지 판단 (이 경우 TWEEN은 불필요)
				SetSlotPos((span.TotalSeconds > 0));
			}
			else
			{
				PlaySlotPosTween((span.TotalSeconds > 0)); //쿨타임이 끝났으면 다시 아래로 내림
			}
		}
	}

	public void Close()
	{
		// Only the card object is hidden; the lock, + mark and time objects keep their current
		// state.
		m_CardObj.SetActive(false);
	}
}
