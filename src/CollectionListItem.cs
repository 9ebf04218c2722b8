using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 도감 그리드리스트의 아이템
/// </summary>
public class CollectionListItem : MonoBehaviour
{
	public UILabel m_TitleLabel;
	public UILabel m_CompleteLabel;
	public UILabel m_RewardValueLabel;
	public List<CollectionListCharacter> m_Characters;
	public GameObject m_RewardParentObj;
	public TweenAlphaGroup m_RewardBodyTw;
	public TweenAlphaGroup m_RewardTxtTw;
	public TweenAlphaGroup m_RewardCompleteEffTw;
	public GameObject m_GetCheckObj;
	public GameObject m_Endline2;

	/// <summary>
	/// 도감정보
	/// </summary>
	public Collection CollectionInfo { get; private set; }
	/// <summary>
	/// 리더슬롯 진화되었는지
	/// </summary>
	private bool m_IsLeaderEvolutioned;

	private bool m_IsInit;

	private static Color CompleteColor = new Color(0.7019608f, 0.99607843f, 0.003921569f);
	private static Color NotCompleteColor = new Color(0.99215686f, 0.9254902f, 0.56078434f);

	private void Init()
	{
		if (m_IsInit)
			return;

		// The two tweens restart each other when they finish, so the effect and the text alternate
		// in a loop for as long as both stay enabled.
		m_RewardCompleteEffTw.onFinished = delegate(UITweener tween)
		{
			m_RewardTxtTw.Play(true);
			m_RewardTxtTw.Reset();
		};

		m_RewardTxtTw.onFinished = delegate(UITweener tween)
		{
			m_RewardCompleteEffTw.Play(true);
			m_RewardCompleteEffTw.Reset();
		};

		m_IsInit = true;
	}

	/// <summary>
	/// 그리드 아이템 설정
	/// </summary>
	/// <param name="info"></param>
	/// <param name="state"></param>
	public void SetData(Collection info, BasicCollection state)
	{
		Init();

		CollectionInfo = info;

		// A missing server state counts as nothing collected and no reward taken; card holds one
		// byte per slot and every byte is 0.
		if (state == null)
		{
			state = new BasicCollection();
			state.id = info.Key;
			state.card = new byte[14];
		}

		m_TitleLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(info.Col_Team_Id_Symbol);
		// Slot 0 is read as the leader; its evolved state is passed on to the story popup.
		m_IsLeaderEvolutioned = state.card[0] == 2;

		bool complete = true;	// 도감이 완성되었는지 검사
		for (int i = 0; i < m_Characters.Count; ++i)
		{
			// Assumes ColPlayerInfoList and card have at least as many entries as m_Characters.
			m_Characters[i].SetData(ref info.ColPlayerInfoList[i], state.card[i]);

			// Empty slots (normal id 0) never block completion; only a filled slot at state 0
			// does.
			if (state.card[i] == 0 && info.ColPlayerInfoList[i].Col_Player_N != 0)
				complete = false;
		}

		// 보상치가 0이면 보상관련 내용 숨김.
		if (info.Col_Rewordrate <= 0)
		{
			m_CompleteLabel.text = string.Empty;
			m_RewardParentObj.SetActive(false);
			int lastIndex = 0;
			for (int i = 0; i < m_Characters.Count; ++i)
			{
				if (m_Characters[i].gameObject.activeSelf)
				{
					lastIndex = i;
					m_Characters[i].m_EvolutionLabel.transform.parent.gameObject.SetActive(false);
				}
			}

			// lastIndex is the last visible slot, so the extra end line appears only when 8 or
			// more slots are in use.
			if (lastIndex >= 7 && m_Endline2 != null)
				m_Endline2.SetActive(true);
		}
		else
		{
			m_RewardParentObj.SetActive(true);
			m_CompleteLabel.color = (complete) ? CompleteColor : NotCompleteColor;
			if (complete)
			{
				m_CompleteLabel.color = CompleteColor;
				// reward 0 on a complete set means not yet claimed, so it shows the achievement
				// text with the set title.
				m_CompleteLabel.text = state.reward == 0 ?
					string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_collection_achieve"),
					m_TitleLabel.text) : SingletonBehaviour<DBManager>.Instance.GetText("ui_collection_reward_gain");
			}
			else
			{
				m_CompleteLabel.color = NotCompleteColor;
				m_CompleteLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_collection_advertisement"),
					m_TitleLabel.text, info.Col_Rewordrate);
			}

			m_RewardValueLabel.text = info.Col_Rewordrate.ToString();

			// 보상의 상태에 따른 표시
			SetRewardState(complete, state.reward == 1);
		}
	}

	/// <summary>
	/// 보상치 상태에 따른 ui 표시
	/// </summary>
	/// <param name="bComplete"></param>
	/// <param name="isGetted"></param>
	private void SetRewardState(bool bComplete, bool isGetted)
	{
		// 처음 초기화
		m_RewardBodyTw.enabled = false;
		// Turned off first so a looping tween from an earlier SetData cannot overwrite the alphas
		// set below.
		m_RewardTxtTw.enabled = false;
		m_RewardCompleteEffTw.enabled = false;

		// 보상수령완료 했나?
		if (bComplete)
		{
			// 수령 했는가?
			if (isGetted)
			{
				// 보상을 수령했음
				// 보상이펙트 연출이 없음
				// 보상치 전체 보임
				// 체크표시 보임
				m_RewardCompleteEffTw.gameObject.SetActive(false);
				m_RewardBodyTw.alpha = 1f;
				m_RewardTxtTw.alpha = 1f;
				m_GetCheckObj.SetActive(true);
			}
			else
			{
				// 보상을 수령하지 않았음
				// 보상이펙트 연출이 있음
				// 보상치 전체 숨김
				// 체크표시 숨김
				m_RewardCompleteEffTw.gameObject.SetActive(true);
				// Starts the effect/text loop set up in Init; the text starts hidden and fades in
				// when the effect finishes.
				m_RewardCompleteEffTw.Play(true);
				m_RewardCompleteEffTw.Reset();

				m_RewardTxtTw.alpha = 0f;
				m_GetCheckObj.SetActive(false);
			}
		}
		else
		{
			// 보상수령은 안됨
			// 보상치는 확인 가능
			// 보상이펙트 연출이 없음

			// 수령했는가?
			if (isGetted)
			{
				// 보상을 수령했음
				// 보상이펙트 연출이 없음
				// 보상치 전체 보임
				// 체크표시 보임
				m_RewardCompleteEffTw.gameObject.SetActive(false);
				m_RewardBodyTw.alpha = 1f;
				m_RewardTxtTw.alpha = 1f;
				m_GetCheckObj.SetActive(true);
			}
			else
			{
				// 보상을 수령하지 않았음
				// 보상이펙트 연출이 없음
				// 보상치만 전체 보임
				// 체크표시 숨김
				m_RewardCompleteEffTw.gameObject.SetActive(false);
				m_RewardBodyTw.alpha = 0.3f;
				m_RewardTxtTw.alpha = 0.3f;
				m_GetCheckObj.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 보상받기 버튼
	/// </summary>
	private void OnClickGetBtn()
	{
		CS_CollectionReward packet = new CS_CollectionReward();
		packet.id = CollectionInfo.Key;
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(packet);
	}

	/// <summary>
	/// 스토리 버튼
	/// </summary>
	private void OnClickStoryBtn()
	{
		if (MenuMain.instance == null || MenuMain.instance.CollectionPanel.gameObject.activeSelf == false)
			return;

		MenuMain.instance.CollectionPanel.OpenCollectionPopup(CollectionInfo, m_IsLeaderEvolutioned);
	}
}
