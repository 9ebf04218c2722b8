/*
 * Shows the cards from one draw as a popup and turns them face up one by one. SetData fills either
 * the single-card slot or the first N list slots. Open plays the background fade and the card move
 * tweens, and the end of the last move starts CardFaceUpRoutine. Each new card waits for its
 * effect and the card info popup, using IsCardFaceUpFinished as a flag shared by callbacks and the
 * waiting coroutine. IsOpenFinished turns true after the last card, and only then can OnClick
 * close the popup and its parent. SetData must run before Open, because Open branches on the mode
 * SetData chose.
 */
using UnityEngine;
using System.Collections.Generic;

//==================================================================================================
/// <summary>
/// 重なる箇所が多く、機能も類似しているため、ガチャポップアップの名前と共通化
/// </summary>
public class GachaFinishPopupBehaviour : MonoBehaviour
{

	//==========================================================================
	#region UI関連

	public TweenAlpha m_BgTw;
	/// <summary>
	/// Slots for multi-card results; SetData uses the first cards.Count entries, so the list must
	/// hold at least that many.
	/// </summary>
	public List<SealedCardBehaviour> m_CardList;
	public SealedCardBehaviour m_SingleCard;
	public ShowEffect m_ShowEffect;

	#endregion
	//==========================================================================
	#region メンバ変数

	private bool m_IsSingle = false;

	#endregion
	//==========================================================================
	#region プロパティ

	public bool IsOpenFinished { get; set; }

	/// <summary>
	/// Set true when the current card needs no further wait; CheckCardFaceUpFinishedRoutine polls
	/// it and then resets it to false.
	/// </summary>
	private bool IsCardFaceUpFinished { get; set; }

	/// <summary>
	/// Hidden together with this popup in OnComplete; while it is null, OnClick never schedules the
	/// close.
	/// </summary>
	public GameObject ParentObj { get; private set; }

	#endregion
	//==========================================================================
	#region メソッド

	//--------------------------------------------------------------------------
	/// <summary>
	/// 初期化処理
	/// </summary>
	private void Awake()
	{
		// The single card's move callback is wired once here, while the list cards' callbacks are
		// rebuilt in every SetData.
		m_SingleCard.GetComponent<TweenTransform>().onFinished = (_) =>
		{
			OnMoveFinished();
		};
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// 表示するカード情報を設定する
	/// </summary>
	/// <param name="cards">カード情報リスト</param>
	/// <param name="isNews">新規獲得リスト</param>
	public void SetData(List<InvenCard> cards, List<bool> isNews)
	{
		// Every slot is hidden and its old callback dropped first, so a smaller result than the
		// last one leaves no stale card visible and no stale last-card callback.
		m_SingleCard.gameObject.SetActive(false);
		foreach (var card in m_CardList) {
			card.gameObject.SetActive(false);
			card.GetComponent<TweenTransform>().onFinished = null;
		}

		// Exactly one card selects the single slot; any other count uses the list.
		m_IsSingle = (cards.Count == 1);

		if (m_IsSingle) {
			m_SingleCard.gameObject.SetActive(true);
			m_SingleCard.SetData(cards[0], isNews[0]);
			m_SingleCard.GetComponent<TweenTransform>().Reset();
		} else {
			for (int i = 0; i < cards.Count; ++i) {
				var card = m_CardList[i];

				card.gameObject.SetActive(true);
				card.SetData(cards[i], isNews[i]);

				var tf = card.GetComponent<TweenTransform>();
				tf.Reset();

				// Only the last card's tween starts the turn-over, so it runs once per open; with
				// 3 cards only slot 2 gets the callback.
				if (i == cards.Count - 1) {
					tf.onFinished = (_) =>
					{
						OnMoveFinished();
					};
				}
			}
		}
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// ポップアップを開く
	/// </summary>
	/// <param name="parentObj">親オブジェクト</param>
	public void Open(GameObject parentObj = null)
	{
		ParentObj = parentObj;
		IsOpenFinished = false;
		this.gameObject.SetActive(true);
		// Play followed by Reset restarts the fade from its beginning even when it has run before.
		m_BgTw.Play(true);
		m_BgTw.Reset();

		if(m_IsSingle) {
			m_SingleCard.GetComponent<TweenTransform>().Play(true);
		} else {
			foreach(var card in m_CardList) {
				if(card.gameObject.activeSelf) {
					card.GetComponent<TweenTransform>().Play(true);
				}
			}
		}
		CSoundManager.Instance.PlaySound("snd_card_acquire_part1", true);
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// カード移動完了時の処理
	/// </summary>
	private void OnMoveFinished()
	{
		StartCoroutine(CardFaceUpRoutine());
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// カード裏返しルーチン
	/// </summary>

	private System.Collections.IEnumerator CardFaceUpRoutine()
	{
		// Each card waits on CheckCardFaceUpFinishedRoutine before the next starts, so effects and
		// info popups appear one at a time.
		if(m_IsSingle) {
			IsCardFaceUpFinished = false;
			OnCardFaceUpFinished(m_SingleCard);
			yield return StartCoroutine(CheckCardFaceUpFinishedRoutine());
		} else {
			// Stops at the first inactive slot, which comes after cards.Count entries, or after 10
			// slots.
			for(int i = 0; i < 10; i++) {
				var card = m_CardList[i];
				if(!card.gameObject.activeSelf) {
					break;
				}
				IsCardFaceUpFinished = false;
				OnCardFaceUpFinished(card);
				yield return StartCoroutine(CheckCardFaceUpFinishedRoutine());
			}
		}
		IsOpenFinished = true;
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// カード裏返し完了時の処理
	/// </summary>
	private void OnCardFaceUpFinished(SealedCardBehaviour sealedCard = null)
	{
		// Cards that are not new finish at once; new cards finish only when the info popup is
		// closed.
		if(sealedCard != null && sealedCard.m_CardContent.IsNew) {
			if(m_ShowEffect != null) {
				m_ShowEffect.StartCardAni(sealedCard.m_CardContent.CardInfo, () => {
					OpenCardInfoPopup(sealedCard);
				});
			} else {
				OpenCardInfoPopup(sealedCard);
			}
		} else {
			IsCardFaceUpFinished = true;
		}
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// カード情報を開く
	/// </summary>
	private void OpenCardInfoPopup(SealedCardBehaviour sealedCard)
	{
		// Closing the info popup calls OnCardFaceUpFinished with no card, which takes the else
		// branch and sets the flag that releases the waiting coroutine.
		MsgBoxManager.Instance.CardInfoPopup.OnCloseFunc = () =>
		{
			OnCardFaceUpFinished();
		};
		MsgBoxManager.Instance.CardInfoPopup.Open(sealedCard.m_CardContent.CardInfo, true, true);
		CSoundManager.Instance.PlayAppearSound(sealedCard.m_CardContent.CardInfo.ID, true, MsgBoxManager.Instance.CardInfoPopup.CreateCardInfoSpeechBubble);
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// カード裏返し終了を確認するルーチン
	/// </summary>
	private System.Collections.IEnumerator CheckCardFaceUpFinishedRoutine()
	{
		while(!IsCardFaceUpFinished) {
			yield return null;
		}
		IsCardFaceUpFinished = false;

		// A 0.1 second pause separates consecutive cards.
		yield return new WaitForSeconds(0.1f);
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// クリック時の処理
	/// </summary>
	public void OnClick()
	{
		// The IsInvoking check drops repeated clicks during the 0.5 second wait, so OnComplete
		// runs once per open.
		if(!this.gameObject.activeSelf || !IsOpenFinished || this.IsInvoking("OnComplete")) {
			return;
		}
		if(ParentObj != null) {
			Invoke("OnComplete", 0.5f);
		}
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// 完了時の処理
	/// </summary>
	private void OnComplete()
	{
		this.gameObject.SetActive(false);
		ParentObj.SetActive(false);

		// A draw started by a skill goes straight back to the previous scene; otherwise the gacha
		// panel is shown again, mission rewards appear and the tutorial may advance.
		if(GachaScenePanel.Instance.IsBySkill) {
			GachaScenePanel.Instance.OnClickPrevSceneBtn();
		} else {
			GachaScenePanel.Instance.gameObject.SetActive(true);
			Singleton<MissionRewardManager>.Instance.ShowMissionRewardPopup();

			if(TutorialManager.CreateInstance && TutorialManager.Instance.IsState(eTutorialStep.STEP_GACHA9)) {
				TutorialManager.Instance.SetNextStep();
			}
		}
	}

	#endregion
}
