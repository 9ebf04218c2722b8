/*
 * Plays a three-choice affection event for one of the user's cards. SetTeamAffectionPopup loads
 * event text and card image, fills three buttons and reveals them after 1 s. A choice fades the
 * other buttons and the question, may open a talk window, and starts DelayLoveResultEffect. The
 * server result arrives in OnRecv_SC_LoveResult; either that handler or the coroutine adds the
 * earned points to stored affection and starts the effect, and EndShowTeamAffection lets that
 * happen once. The effect callbacks animate the point label and EndFunc, which fills the hearts
 * and destroys the popup after 1.5 s.
 */
using UnityEngine;
using System.Collections;

public class BattleTeamAffectionPopup : MonoBehaviour
{
	/// <summary>
	/// Distinct powers of two (1, 2, 4), passed as each button's second argument.
	/// </summary>
	private const int Select0 = 1;
	private const int Select1 = 2;
	private const int Select2 = 4;

	public CBattleTeamAffectionBtn[] arBtns = new CBattleTeamAffectionBtn[3];
	public UILabel LabelState;
	public UITexture TexCard;
	public TeamAffectionEffect m_TaEffect;
	public Transform ParentResult;
	public UILabel LabelResultEffect;
	public UILabel LabelResultPoint;
	public GameObject PrefabTalkWindow;
	public UILabel LabelSuccess;
	public UILabel LabelFail;
	private UILabel LabelPoint;
	/// <summary>
	/// Index 1 is the centre target in NumPointCallBack and index 2 the exit target in EndMoveOut.
	/// </summary>
	private float[] arPosY = { -95, -40, 30 };

	private int m_nTeamAffectionPoint		= 0;
	private int TeamAffectionCardId		= 0;
	private int TeamAffectionId			= 0;

	/// <summary>
	/// Stays null until the result message arrives; DelayLoveResultEffect waits on it.
	/// </summary>
	private SC_LoveResult m_LoveResult	= null;
	private bool SendResult				= false;
	private bool TalkWindow				= false;
	/// <summary>
	/// Set only by DelayLoveResultEffect; while a talk window is used, the message handler leaves
	/// showing to that coroutine.
	/// </summary>
	private bool EndTalkWindow			= false;
	private bool EndShowTeamAffection	= false;
	private GameObject TalkWindowObject	= null;
	private System.Action TalkAction		= null;

	void OnEnable()
	{
		AppBackButtonManager.Instance.AddObject(this);

		LabelSuccess.gameObject.SetActive(false);
		LabelFail.gameObject.SetActive(false);
	}

	void OnDisable()
	{
		AppBackButtonManager.Instance.RemoveObject(this);
		
		// Closing the popup resets team-affection state and the back-button Waiting flag.
		PlayerAssetManager.Instance.InitTeamAffection();

		AppBackButtonManager.Instance.Waiting = false;
	}

	public void SetTeamAffectionPopup(int CardId, int _TeamAffectionId)
	{
		TeamAffectionCardId = CardId;
		TeamAffectionId = _TeamAffectionId;

		TaEvent Ta = DBManager.Instance.GetTaEvent(TeamAffectionId);
		if (Ta == null) { gameObject.SetActive(false); return; }

		// The talk window is used only when no image id in the event is 0; for images {3, 0, 5} it
		// is off.
		TalkWindow = true;
		foreach (int ImageEvent in Ta.ar_Ta_Images)
		{
			if (ImageEvent == 0) TalkWindow = false;
		}

		// Cards are matched by Ch_Number and must not be help cards; no match closes the popup.
		Card CardInfo = GetTeamEventCardInfo(CardId);
		if (CardInfo == null) { gameObject.SetActive(false); return; }

		string strPath = Singleton<ResourceManager>.Instance.GetCardImageCOName(CardInfo.data.CharInfo);
		AssetBundleManager.Instance.ExecutePlayTextureAssetLoad(TexCard.gameObject, strPath, typeof(UITexture));
		
		LabelState.text = DBManager.Instance.GetText(Ta.Ta_Q_TextId_Symbol);
		// Needs at least three entries in ar_Ta_TextId_Symbols and arBtns.
		arBtns[0].SetTeamAffectionBtn(CardInfo.data.CharInfo.Ch_ID, Select0, 0, Ta.ar_Ta_TextId_Symbols[0], this, this);
		arBtns[1].SetTeamAffectionBtn(CardInfo.data.CharInfo.Ch_ID, Select1, 1, Ta.ar_Ta_TextId_Symbols[1], this, this);
		arBtns[2].SetTeamAffectionBtn(CardInfo.data.CharInfo.Ch_ID, Select2, 2, Ta.ar_Ta_TextId_Symbols[2], this, this);

		// Buttons are hidden here and shown by EnableBtns after 1 s with a scale tween;
		// EndTweenScale enables each collider only when its tween ends.
		for (int i=0; i<arBtns.Length; i++)
			arBtns[i].gameObject.SetActive(false);
		StartCoroutine(EnableBtns());
	}

	IEnumerator EnableBtns()
	{
		yield return new WaitForSeconds(1.0f);

		for (int i=0; i<arBtns.Length; i++)
		{
			arBtns[i].gameObject.SetActive(true);
			arBtns[i].GetComponent<TweenScale>().enabled = true;
			arBtns[i].GetComponent<TweenScale>().Reset();
			arBtns[i].GetComponent<TweenScale>().onFinished = EndTweenScale;
		}
	}

	private void EndTweenScale(UITweener tween)
	{
		tween.GetComponent<BoxCollider>().enabled = true;
	}

	/// <summary>
	/// UIButtonMessage is disabled on every button so no second choice can be sent; unselected
	/// buttons fade to 0 over 0.4 s and the chosen one gets a flashing colour and scale effect.
	/// </summary>
	public void SendTeamAffectionResult(CBattleTeamAffectionBtn SelectBtn, int SelectIndex)
	{
		foreach (CBattleTeamAffectionBtn Btn in arBtns)
		{
			Btn.GetComponent<UIButtonMessage>().enabled = false;

			if (SelectBtn != Btn)
			{
				TweenAlpha AlphaBtn = TweenAlpha.Begin(Btn.gameObject, 0.4f, 0.0f);
			}
			else
			{
				CPanelSwitchOnOffAlpha PanelEffect = Btn.gameObject.AddComponent<CPanelSwitchOnOffAlpha>();
				PanelEffect.SetSwitchOnOff(0.0f, (int)AppDefine.eSWITCH_BITAND.BITAND_COLOR | (int)AppDefine.eSWITCH_BITAND.BITAND_SCALE_UP, 0.5f, 0.08f);
				PanelEffect.Destory = false;
			}
		}

		TweenAlpha AlphaState = TweenAlpha.Begin(LabelState.gameObject, 0.4f, 0.0f);
		AlphaState.onFinished = (tween) => { EndTwAlphaLabelState(tween, SelectIndex); };
	}

	private void EndTwAlphaLabelState(UITweener tween, int SelectIndex)
	{
		// The talk window is created at most once, after the question label has faded.
		if (TalkWindow)
		{
			if (TalkWindowObject == null)
				CreateTalkWindowObject(SelectIndex);
		}

		StartCoroutine(DelayLoveResultEffect());
	}

	/// <summary>
	/// Shows the result no sooner than 1.2 s and not before the message arrives; if the handler
	/// already showed it, the coroutine stops.
	/// </summary>
	IEnumerator DelayLoveResultEffect()
	{
		yield return new WaitForSeconds(1.2f);

		while (m_LoveResult == null)
		{
			yield return null;
		}

		if (EndShowTeamAffection) yield break;

		UpdateTeamAffectionInfo();
		ShowTeamAffectionEffect();

		EndTalkWindow = true;
		EndShowTeamAffection = true;
	}

	private void CreateTalkWindowObject(int SelectIndex)
	{
		TalkWindowObject = Instantiate(PrefabTalkWindow) as GameObject;
		TalkWindowObject.transform.parent = transform;
		TalkWindowObject.transform.localScale = Vector3.one;
		TalkWindowObject.transform.localPosition = Vector3.back * 10.0f;

		TalkWindowObject.GetComponent<CBattleTeamAffectionTalkWindow>().SetTalkWindow(TeamAffectionId, SelectIndex);
	}

	private void OnRecv_SC_LoveResult(SC_LoveResult msg)
	{
		m_LoveResult = msg;

		// Error code 1 closes the popup and shows a notice before any shown-state flag is touched.
		if (m_LoveResult.error_code == 1)	//라이프 부족시...
		{
			gameObject.SetActive(false);

            PopupPanelManager.Instance.MsgBoxNotice.Open(null, string.Empty, "ui_battleresult_love_error", null);
			return;
		}

		if (TalkWindow && EndTalkWindow == false) return;

		if (EndShowTeamAffection) return;

		UpdateTeamAffectionInfo();
		ShowTeamAffectionEffect();
		
		EndShowTeamAffection = true;
	}

	private void UpdateTeamAffectionInfo()
	{
		Debug.Log("UpdateTeamAffectionInfo");

		// Adds earn_point to the card's existing love, or creates a new entry keyed by card_tid.
		BasicTeamAffection _Unit = PlayerAssetManager.Instance.GetBasicTeamAffection(TeamAffectionCardId);

		if (_Unit != null)
		{
			_Unit.love += m_LoveResult.earn_point;
		}
		else
		{
			_Unit = new BasicTeamAffection(TeamAffectionCardId, m_LoveResult.earn_point);
			PlayerAssetManager.Instance.m_TeamAffectionList.Add(_Unit.card_tid, _Unit);
		}
	}

	private void ShowTeamAffectionEffect()
	{
		SetTeamAffectionPoint(m_LoveResult.earn_point);

		// earn_point 2 or more plays the triple success effect, 1 plays the single one, and 0 or
		// less plays the fail effect.
		if (m_LoveResult.earn_point > 0)
		{
			if (m_LoveResult.earn_point > 1)
				m_TaEffect.StartSuccess3Effect(NumPointCallBack, EndFunc);
			else
				m_TaEffect.StartSuccessEffect(NumPointCallBack, EndFunc);
		}
		else
		{
			m_TaEffect.StartFailEffect(NumPointCallBack, EndFunc);
		}
	}

	private Card GetTeamEventCardInfo(int nNumberCardId)
	{
		foreach (Card card in Singleton<BattleInfo>.Instance.UserPlayer.m_CardList)
		{
			if (card.data.CharInfo.Ch_Number == nNumberCardId && card.eHelpCard == eHELPCARD.NOTHING) return card;
		}

		return null;
	}

	private void EndFunc()
	{
		ParentResult.gameObject.SetActive(true);
		Transform Heart = ParentResult.Find("Heart");

		BasicTeamAffection _Unit = PlayerAssetManager.Instance.GetBasicTeamAffection(TeamAffectionCardId);

		if (_Unit != null)
		{
			Skill Instruc = DBManager.Instance.GetSkill(961);

			int nLove = _Unit.love;
			// The text is skill 961's description formatted with the total love.
			LabelResultEffect.text = Instruc.GetDescStr(1, nLove); ;
			LabelResultPoint.text = string.Format("[FF3482]{0}[-] / {1}", nLove, 30);

			// Each of three hearts covers 10 points; heart i gets love minus 10 times i, scaled by
			// 0.1. For love 23 the values are 2.3, 1.3 and 0.3; for love 10 heart 1 gets 0 and is
			// hidden.
			float fAlpha = nLove;
			for (int i = 0; i < 3; ++i)
			{
				UISprite SprFill = Heart.Find(string.Format("Enable{0}", i)).GetComponent<UISprite>();

				float fVal = fAlpha - i * 10;

				if (fVal > 0.0f)
				{
					SprFill.gameObject.SetActive(true);
					float fPow = fVal * 0.1f;
					SprFill.fillAmount = fPow;
				}
				else
				{
					SprFill.gameObject.SetActive(false);
				}
			}
		}

		// The success sound plays only when points were earned.
		if (m_LoveResult.earn_point > 0)
		{
			CSoundManager.Instance.PlaySound("snd_love_success_part3");
		}

		StartCoroutine(CloseCoroutine());
	}

	IEnumerator CloseCoroutine()
	{
		yield return new WaitForSeconds(1.5f);

		Destroy(this.gameObject);
	}

	public void AppBackButtonClick()
	{
	}

	/// <summary>
	/// Positive points go to the success label with a "+" sign, others to the fail label, so 0
	/// shows as "0" there; the value is kept for NumPointCallBack.
	/// </summary>
	public void SetTeamAffectionPoint(int nPoint)
	{
		if (nPoint > 0)
			LabelSuccess.text = "+" + nPoint;
		else
			LabelFail.text = nPoint.ToString();

		m_nTeamAffectionPoint = nPoint;
	}

	/// <summary>
	/// Picks the label that matches the sign, moves it to arPosY[1] over 0.4 s while alpha plays
	/// forward, then EndMoveCenter waits 0.5 s and moves it to arPosY[2] while alpha plays in
	/// reverse.
	/// </summary>
	private void NumPointCallBack()
	{
		if (m_nTeamAffectionPoint > 0)
		{
			LabelPoint = LabelSuccess;
			CSoundManager.Instance.PlaySound("snd_love_success_part2");
		}
		else
			LabelPoint = LabelFail;

		LabelPoint.gameObject.SetActive(true);
		TweenPosition TwPos = TweenPosition.Begin(LabelPoint.gameObject, 0.4f, new Vector3(0, arPosY[1], -2));
		TwPos.method = UITweener.Method.EaseInOut;
		TwPos.onFinished = EndMoveCenter;

		LabelPoint.GetComponent<TweenAlpha>().Play(true);
		LabelPoint.GetComponent<TweenAlpha>().Reset();
	}

	private void EndMoveCenter(UITweener tween)
	{
		StartCoroutine(EndMoveOut());
	}

	IEnumerator EndMoveOut()
	{
		yield return new WaitForSeconds(0.5f);

		TweenPosition TwPos = TweenPosition.Begin(LabelPoint.gameObject, 0.4f, new Vector3(0, arPosY[2], -2));
		TwPos.method = UITweener.Method.EaseInOut;
		TwPos.onFinished = EndMoveOut;

		LabelPoint.GetComponent<TweenAlpha>().Play(false);
		LabelPoint.GetComponent<TweenAlpha>().Reset();
	}

	/// <summary>
	/// The tween overload ends the label animation chain.
	/// </summary>
	private void EndMoveOut(UITweener tween)
	{
	}
}
