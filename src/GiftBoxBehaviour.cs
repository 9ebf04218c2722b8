/*
 * Shows the gift box button in one of three states computed from CashPriceManager: no boxes left,
 * waiting on a cooldown with a countdown, or openable with effects playing and a remaining-of-10
 * count. While waiting, a coroutine re-evaluates the state every fixed-update step until it leaves
 * WAIT. Disabling the object stops the coroutine and enabling restarts it. A click in the NONE
 * state opens the buy dialog; any other state opens the open dialog.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary> 이미지 빈박스 이펙트 </summary>
public class GiftBoxBehaviour : MonoBehaviour 
{
	/// <summary>
	/// Used only as the denominator in the label, for example "3/10".
	/// </summary>
	private const int		MAX_GIFT_CNT = 10;
	/// <summary> 배경 </summary>
 	public UISprite			m_Background;
	/// <summary> 이펙트 </summary>
	public TweenAlpha		m_Eff;
	/// <summary> 정보 라벨 </summary>
	public UILabel			m_InfoLabel;

	/// <summary> 내부 상태 </summary>
	private eGiftBoxState	m_State;

	private enum eGiftBoxState
	{
		NONE,
		/// <summary> 시간 대기 </summary>
		WAIT,
		/// <summary> 열 수 있따 </summary>
		CAN_OPEN,
	}

	/// <summary> 리프레쉬 해준다. </summary>
	public void Refresh()
	{		
		StopAllCoroutines();
		// The object is hidden when gift box info is invalid, and no state is computed.
		gameObject.SetActive(Singleton<CashPriceManager>.Instance.IsGiftBoxInfoValid);
		if (!Singleton<CashPriceManager>.Instance.IsGiftBoxInfoValid)
			return;

		UpdateState();

		// StartCoroutine cannot run on an inactive object; OnEnable starts the countdown once the
		// object becomes active.
		if(m_State == eGiftBoxState.WAIT && gameObject.activeInHierarchy)
			StartCoroutine(UpdateTmRoutine());
	}

	public void OnDisable()
	{
		StopAllCoroutines();
	}

	public void OnEnable()
	{
		if (m_State == eGiftBoxState.WAIT)
			StartCoroutine(UpdateTmRoutine());
	}

	public void Stop()
	{
		StopAllCoroutines();
		gameObject.SetActive(false);
	}


	/// <summary> 시간 업데이트 코루틴 </summary>
	private IEnumerator UpdateTmRoutine()
	{
		while (true)
		{
			yield return new WaitForFixedUpdate();
			UpdateState();
			if (m_State != eGiftBoxState.WAIT) break;
		}
	}

	private void UpdateState()
	{
		TimeSpan tm = Singleton<CashPriceManager>.Instance.GiftBoxCooldownTm - DateTime.Now;
		// A count of zero or less gives NONE even while a cooldown is still running, because the
		// count is tested first.
		if (Singleton<CashPriceManager>.Instance.GiftBoxRemainCnt <= 0 || tm.TotalSeconds > 0)
		{
			m_Eff.enabled = false;
			m_Eff.gameObject.SetActive(false);
			m_Background.GetComponent<UISpriteAnimation>().enabled = false;
			m_Background.spriteName = "giftBox_normal";
			m_Background.MakePixelPerfect();

			if (Singleton<CashPriceManager>.Instance.GiftBoxRemainCnt <= 0)
			{
				m_InfoLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_giftbox_title");
				m_State = eGiftBoxState.NONE;
			}
			else
			{
				// For example, 1 hour 5 minutes 9 seconds remaining shows "1:05:09"; whole days
				// are not included in Hours.
				m_InfoLabel.text = string.Format("{0}:{1:d2}:{2:d2}", tm.Hours, tm.Minutes, tm.Seconds);
				m_State = eGiftBoxState.WAIT;
			}
		}
		else
		{
			m_Eff.gameObject.SetActive(true);
			m_Eff.Play(true);
			m_Eff.Reset();

			UISpriteAnimation ani = m_Background.GetComponent<UISpriteAnimation>();
			ani.enabled = true;
			ani.Reset();
			m_InfoLabel.text = string.Format("{0}/{1}", Singleton<CashPriceManager>.Instance.GiftBoxRemainCnt, MAX_GIFT_CNT);
			m_State = eGiftBoxState.CAN_OPEN;
		}
	}

	/// <summary> 클릭. </summary>
	private void OnClickGiftBox()
	{
		if (m_State == eGiftBoxState.NONE)
		{
			MsgBoxManager.Instance.MsgBoxBuyGiftBox.Open();
		}
		else
		{
			MsgBoxManager.Instance.MsgBoxOpenGiftBox.Open();
		}
	}

}
