/*
 * A modal popup for one card: its list cell with a level caption, four base stats with manager
 * bonuses, its name, a favourite toggle, a specialize-point notice and a main button supplied by
 * the caller. Open fades the background and slides the box in, and a screen cover blocks input
 * until the slide ends. Close plays both animations backwards and deactivates the popup when the
 * slide finishes, or at once on request. The favourite button sends a card-lock request; its reply
 * flips Favorite and refreshes this popup, the card's linked list cell and the card management
 * screen.
 */
using UnityEngine;

public class CardManagePopupUI : MonoBehaviour
{
		/// <summary>
		/// Target positions used only when ResetPos is called with cover mode on; otherwise both
		/// objects return to the origin.
		/// </summary>
		public Vector3 m_BgPosAtCoverCardList = new Vector3(0f, 0f, 0f);
		public Vector3 m_BoxPosAtCoverCardList = new Vector3(0f, 0f, 0f);
		public GameObject m_ScreenCoverObj;
		public GameObject m_BgObj;
		public GameObject m_BoxObj;
		public UIButton m_MainBtn;
		public CardListUIContent m_CardContent;	// 카드의 종합 능력치를 배치할 콘텐츠.
		public BasicStatDisplayBehaviour m_POWDisplayer
				, m_TECDisplayer
				, m_PHYDisplayer
				, m_SPDDisplayer;

		public UILabel m_NameLabel;
		public UILabel m_MainBtnLabel;
		public UISprite m_FavoriteBtnSpr;
		public GameObject m_NoticeSpecializePointObj;

		public bool CoverCardListMode { get; private set; }

		public bool IsOpened { get; private set; }

		public CardListUI m_CardListUI;
		public UILabel m_InformBtnLabel;
		public UILabel m_CancelBtnLabel;

		private bool m_IsInit = false;
		private Vector3 m_CardContentOriginPos;
		private InvenCard m_CardInfo;
		private System.Action m_OnClickMainBtnFunc;
		private System.Action m_OnCloseFunc;


		void OnEnable()
		{
				AppBackButtonManager.Instance.AddObject(this);
		}
		/// <summary>
		/// Deregistering here stops a lock reply that arrives after the popup is hidden from
		/// reaching it.
		/// </summary>
		void OnDisable()
		{
				AppBackButtonManager.Instance.RemoveObject(this);

				SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_CARD_LOCK, this);
		}

		void Start()
		{
				m_InformBtnLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_button_info");
				m_CancelBtnLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_button_cancel");
		}

		/// <summary>
		/// The tween's end point is also rewritten so that the opening slide lands on the newly
		/// chosen position.
		/// </summary>
		public void ResetPos(bool bCoverCardListMode = false)
		{
				m_BgObj.transform.localPosition = bCoverCardListMode ? m_BgPosAtCoverCardList : new Vector3(0f, 0f, 0f);
				m_BoxObj.transform.localPosition = bCoverCardListMode ? m_BoxPosAtCoverCardList : new Vector3(0f, 0f, 0f);
				m_BoxObj.GetComponent<TweenPosition>().to = m_BoxObj.transform.localPosition;
				CoverCardListMode = bCoverCardListMode;
		}

		/// <summary>
		/// Captures the card content's original position once, before Open can shift it for manager
		/// cards.
		/// </summary>
		private void Init()
		{
				if (!m_IsInit)
				{
						m_InformBtnLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_button_info");
						m_CancelBtnLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_button_cancel");

						m_CardContentOriginPos = m_CardContent.transform.localPosition;
						m_IsInit = true;
				}
		}

		public void Open(InvenCard card, string mainBtnStr, System.Action onClickMainBtnFunc, bool isMainBtnEnable = true, System.Action onCloseFunc = null)
		{
				Init();

				// A null card returns after Init and leaves the popup closed.
				if (card == null) return;

				IsOpened = true;

				m_ScreenCoverObj.SetActive(true);

				TweenAlpha tweenAlpha = m_BgObj.GetComponent<TweenAlpha>();
				tweenAlpha.alpha = tweenAlpha.from;
				tweenAlpha.Play(true);
				tweenAlpha.Reset();

				TweenPosition tweenPos = m_BoxObj.GetComponent<TweenPosition>();
				// The input cover is lifted only when the box has arrived.
				tweenPos.onFinished = (tw) =>
				{
						m_ScreenCoverObj.SetActive(false);
				};
				// Setting the start height equal to the end height means the slide moves the box
				// along x only.
				tweenPos.from.y = tweenPos.to.y;
				tweenPos.position = tweenPos.from;
				tweenPos.Play(true);
				tweenPos.Reset();

				CSoundManager.Instance.PlaySound("snd_info_open");


				m_CardInfo = card;
				m_CardContent.CardInfo = card;
				m_CardContent.PrintCategory(CardListUI.eSortCategory.LV); // 레벨 문구 출력.

				// Base Stat.
				m_POWDisplayer.Display(card.POW, card.POWPlusCnt, card, NumValCalculator.CalcPOW, Singleton<ManagementManager>.Instance.GetIncValueByManager(card, eSKEFFECT.SK_Eff_IncAllPow));
				m_TECDisplayer.Display(card.TEC, card.TECPlusCnt, card, NumValCalculator.CalcTEC, Singleton<ManagementManager>.Instance.GetIncValueByManager(card, eSKEFFECT.SK_Eff_IncAllTec));
				m_PHYDisplayer.Display(card.PHY, card.PHYPlusCnt, card, NumValCalculator.CalcPHY, Singleton<ManagementManager>.Instance.GetIncValueByManager(card, eSKEFFECT.SK_Eff_IncAllPhy));
				m_SPDDisplayer.Display(card.SPD, card.SPDPlusCnt, card, NumValCalculator.CalcSPD, Singleton<ManagementManager>.Instance.GetIncValueByManager(card, eSKEFFECT.SK_Eff_IncAllSpd));

				// Manager cards hide the stat panel and centre the card content at x = 0, keeping
				// its original y and z.
				m_POWDisplayer.transform.parent.gameObject.SetActive(!card.CharInfo.Ch_Position.IsManager());
				m_CardContent.transform.localPosition = card.CharInfo.Ch_Position.IsManager() ? new Vector3(0, m_CardContentOriginPos.y, m_CardContentOriginPos.z): m_CardContentOriginPos;

				RefreshFavoriteBtnSpr();

				m_NameLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(card.CharInfo.Ch_Name_ID_Symbol);
				m_MainBtnLabel.text = mainBtnStr;
				m_OnClickMainBtnFunc = onClickMainBtnFunc;
				m_OnCloseFunc = onCloseFunc;
				gameObject.SetActive(true);
				m_MainBtn.SetEnableWithLabel(isMainBtnEnable, true);

				PrintRemainSpecializePoint();
		}

		private void RefreshFavoriteBtnSpr()
		{
				m_FavoriteBtnSpr.spriteName = m_CardInfo.Favorite != 0 ? "icon_like_on" : "icon_like_off";
		}

		private void PrintRemainSpecializePoint()
		{
				if (m_NoticeSpecializePointObj != null)
				{
						if (m_CardInfo == null || m_CardInfo.Handle == 0 || m_CardInfo.CharInfo.Ch_Position.IsManager())
						{
								m_NoticeSpecializePointObj.gameObject.SetActive(false);
								return;
						}

						int remainPoint = m_CardInfo.CurRemainSpecializePoint;
						if (remainPoint > 0)
						{
								m_NoticeSpecializePointObj.gameObject.SetActive(true);
								m_NoticeSpecializePointObj.GetComponentInChildren<UILabel>().text = remainPoint.ToString();
						}
						else
						{
								m_NoticeSpecializePointObj.gameObject.SetActive(false);
						}
				}
		}

		/// <summary>
		/// The close callback runs right away, not when the closing animation ends.
		/// </summary>
		public void Close(bool bCallOnCloseFunc = true, bool bImmediately = false)
		{
				IsOpened = false;

				if(bImmediately) gameObject.SetActive(false);
				else
				{
						m_ScreenCoverObj.SetActive(true);

						TweenAlpha tweenAlpha = m_BgObj.GetComponent<TweenAlpha>();
						tweenAlpha.Play(false);

						TweenPosition tweenPos = m_BoxObj.GetComponent<TweenPosition>();
						tweenPos.onFinished = (tw) =>
						{
								gameObject.SetActive(false);
								m_ScreenCoverObj.SetActive(false);
						};
						tweenPos.Play(false);

						CSoundManager.Instance.PlaySound("snd_info_close");
				}

				if (m_OnCloseFunc != null && bCallOnCloseFunc == true)
				{
						m_OnCloseFunc();
				}
		}

		void OnClickCloseBtn()
		{
				Close();
		}

		/// <summary>
		/// Close(false) skips the close callback, so only the main-button callback runs.
		/// </summary>
		void OnClickMainBtn()
		{
				Close(false);

				if (m_OnClickMainBtnFunc != null)
						m_OnClickMainBtnFunc();
		}

		void OnClickFavoriteBtn()
		{
				SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_CARD_LOCK, this);
				CS_CardLock sendMsg = new CS_CardLock();
				sendMsg.card_sid = m_CardInfo.Handle;
				// Requests the opposite of the current state: Favorite 1 asks for false, any other
				// value asks for true.
				sendMsg.iFavorite = (m_CardInfo.Favorite == 1) ? false : true;
				SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(sendMsg);
		}

		void OnRecv_SC_CardLock(SC_CardLock msg)
		{
				SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_CARD_LOCK, this);

				if (msg.result != 0) return;

				// Toggles the flag between 0 and 1 only after the server reports result 0.
				m_CardInfo.Favorite ^= 1;
				RefreshFavoriteBtnSpr();

				// 카드 리스트가 열려있다면 열린 상태가 바귈 수 있으니, 콘텐츠에 대해서도 새로고침 시켜줌
				if (m_CardListUI != null && m_CardInfo.CardListRenderData.TargetContent != null)
				{
						m_CardInfo.CardListRenderData.TargetContent.RefreshFavoriteIcon();
				}

				if (CardManageMain.Instance != null) CardManageMain.Instance.OnRefreshFavorite();
		}

		/// <summary>
		/// Closes the popup, including its close callback, then opens the card info popup for the
		/// same card with this popup's card list.
		/// </summary>
		void OnClickInformBtn()
		{
				Close();

				// CardInfoPopup 열기 부터 하고,...
				CardInfoPopup popup = MsgBoxManager.Instance.CardInfoPopup;
				CardListUI cardListUI = m_CardListUI;
				popup.Open(m_CardInfo, false, true, cardListUI);
		}

		public void AppBackButtonClick()
		{
				Close();
		}
}
