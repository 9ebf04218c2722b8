/*
 * Runs the draw animation page. Open gives each card slot a distinct random landing point and
 * start point, readies the finish popup with the same cards, and plays the sky, ground and touch
 * prompt tweens. Each tap after the prompt fade-in launches one ship: the next card in order, from
 * a random remaining slot, with steam and splash effects on landing and a label showing how many
 * remain. After the last launch the prompt fades out and the finish popup opens three seconds
 * later; later taps go to the popup's OnClick. Init wires tween callbacks once, and Open calls it
 * before the touch tweens are used.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//==================================================================================================
/// <summary>
/// 重なる箇所が多く、機能も類似しているため、ガチャポップアップの名前と共通化
/// </summary>
public class GachaPerformPage : MonoBehaviour
{
	//==========================================================================
	#region UI関連

	public List<Transform> m_StartPointList;
	/// <summary>
	/// Must hold at least as many points as there are cards, because Open removes one point from
	/// the pool per card; the same holds for m_StartPointList.
	/// </summary>
	public List<Transform> m_LandingPointList;
	/// <summary>
	/// Indexed by slot number 0 to cards.Count-1, so one ship is needed per card.
	/// </summary>
	public List<GachaShipBehaviour> m_ShipList;
	public GameObject m_LargeSteamEffObj;
	public GameObject m_SplashEffObj;
	public TweenPosition m_GroundTw;
	public TweenPosition m_SkyTw;
	public GameObject m_TouchScreenEffObj;
	public UILabel m_TouchScreenCountLabel;
	public GameObject m_CenterBottomBgObj;
	public GachaFinishPopupBehaviour m_GachaFinishPopup;

	#endregion
	//==========================================================================
	#region メンバ変数

	private TweenAlphaGroup m_TouchScreenEffFadeInTw;
	private TweenAlphaGroup m_TouchScreenEffFlickerTw;
	/// <summary>
	/// Inspector delay of the fade-in tween, restored by Open because CreateShip sets the delay to
	/// zero for the final fade-out.
	/// </summary>
	private float m_TouchScreenEffFadeInTwDefaultDelay;
	private bool m_IsInit = false;

	/// <summary>
	/// Landing point index for each slot, sorted ascending, so slot i gets the i-th smallest chosen
	/// point.
	/// </summary>
	private List<int> m_LpIdxList = new List<int>();
	/// <summary>
	/// Start point index for each slot, left in random order.
	/// </summary>
	private List<int> m_SpIdxList = new List<int>();
	/// <summary>
	/// Slots not yet launched; CreateShip removes one at random per tap.
	/// </summary>
	private List<int> m_PlayIdxList = new List<int>();

	#endregion
	//==========================================================================
	#region プロパティ

	private List<InvenCard> Cards { get; set; }

	private List<bool> IsNews { get; set; }

	/// <summary>
	/// Index into Cards of the next card to launch; cards go out in order while the slots are
	/// random.
	/// </summary>
	private int CurCardIdx { get; set; }

	private bool IsRareGacha { get; set; }

	#endregion
	//==========================================================================
	#region メソッド

	//--------------------------------------------------------------------------
	/// <summary>
	/// 初期化処理
	/// </summary>
	private void Init()
	{
		if (!m_IsInit) {
			m_GroundTw.onFinished = (_) => {
				m_CenterBottomBgObj.SetActive(true);
			};
			var alpha = m_LargeSteamEffObj.transform.Find("LargeSteamEff").GetComponent<TweenAlpha>();
			alpha.onFinished = (_) => {
				m_LargeSteamEffObj.SetActive(false);
			};
			m_SplashEffObj.GetComponent<TweenAlphaGroup>().onFinished = (_) =>
			{
				m_SplashEffObj.SetActive(false);
			};

			var alphaGroups = m_TouchScreenEffObj.GetComponents<TweenAlphaGroup>();
			foreach(var alphaGroup in alphaGroups) {
				// The touch effect is expected to carry one Once tween, used for fade-in and
				// fade-out, and one Loop tween, used for flicker.
				if(alphaGroup.style == UITweener.Style.Once) {
					m_TouchScreenEffFadeInTw = alphaGroup;
				} else if(alphaGroup.style == UITweener.Style.Loop) {
					m_TouchScreenEffFlickerTw = alphaGroup;
				}
			}
			m_TouchScreenEffFadeInTwDefaultDelay = m_TouchScreenEffFadeInTw.delay;

			m_IsInit = true;
		}
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// 初期化処理
	/// </summary>
	private void Start ()
	{
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// 活性化時の処理
	/// </summary>
	private void OnEnable ()
	{
		CSoundManager.Instance.StopBGM();
		CSoundManager.Instance.PlayGachaBgSound2();
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// 非活性化時の処理
	/// </summary>
	void OnDisable()
	{
		CSoundManager.Instance.StopBGM();
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// ガチャポイント獲得量を取得
	/// </summary>
	/// <param name="rarity">レアリティ</param>
	/// <returns>ガチャポイント獲得量</returns>
	private int GetGp(int rarity)
	{
		// Only rarity 3 in a rare draw grants points: rarity 3 with IsRareGacha gives 6, and
		// rarity 3 in any other draw gives 0.
		if(IsRareGacha && rarity == 3) {
			return 6;	// レア演出最高レアリティ獲得GP固定
		}
		return 0;
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// 船を作成する
	/// </summary>
	/// <returns>true:作成成功false:作成失敗</returns>
	private bool CreateShip()
	{
		if (m_PlayIdxList.Count < 1) {
			return false;
		}
		// With remaining slots [0,2,3], plIdx 1 launches slot 2 from start point m_SpIdxList[2] to
		// landing point m_LpIdxList[2].
		int plIdx = UnityEngine.Random.Range(0, m_PlayIdxList.Count);
		int crtIdx = m_PlayIdxList[plIdx];
		m_PlayIdxList.RemoveAt(plIdx);
		var ship = m_ShipList[crtIdx];
		var card = this.Cards[CurCardIdx];
		var spPoint = m_StartPointList[m_SpIdxList[crtIdx]];
		var lpPoint = m_LandingPointList[m_LpIdxList[crtIdx]];
		ship.Create(card.CharInfo.Ch_Value, spPoint, lpPoint, GetComponent<CCameraShakeLocal>(), StartSplashEffect, GetGp(card.CharInfo.Ch_Value));
		++CurCardIdx;

		// After the last launch the fade-in is played backwards with no delay to hide the prompt,
		// and its finish callback now opens the finish popup after 3 seconds instead of starting
		// the flicker.
		if(m_PlayIdxList.Count == 0) {
			m_TouchScreenEffFadeInTw.delay = 0.0f;
			m_TouchScreenEffFadeInTw.onFinished = (_) => {
				Invoke("OpenFinishPopup", 3.0f);
			};
			m_TouchScreenEffFlickerTw.enabled = false;
			m_TouchScreenEffFadeInTw.Play(false);
		} else {
			m_TouchScreenCountLabel.text = m_PlayIdxList.Count.ToString();
		}

		return true;
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// 終了ポップアップを開く
	/// </summary>
	private void OpenFinishPopup()
	{
		m_GachaFinishPopup.Open(gameObject);
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// ページを開く
	/// </summary>
	/// <param name="cards">カードリスト</param>
	/// <param name="isNews">新規カードリスト</param>
	public void Open(List<InvenCard> cards, List<bool> isNews, bool isRareGacha)
	{
		Init();
		IsRareGacha = isRareGacha;

		// リセット
		DateTime t = DateTime.Now;
		// The seed is milliseconds plus seconds of the clock, so it lies between 0 and 1058.
		UnityEngine.Random.seed = (int)t.Millisecond + t.Second;

		// NULLチェック
		if(cards == null || cards.Count < 1 || isNews == null || cards.Count != isNews.Count) {
			// Empty or mismatched input leaves the page hidden, although Init and the seeding have
			// already run.
			return;
		}
		gameObject.SetActive(true);
		m_CenterBottomBgObj.SetActive(false);

		this.Cards = cards;
		this.IsNews = isNews;

		foreach(var ship in m_ShipList) {
			ship.Clear();
		}

		// 着陸位置設定
		m_LpIdxList.Clear();
		// Draws cards.Count distinct indices without replacement; the pool shrinks by one per
		// card.
		List<int> flagList = new List<int>();
		for (int i = 0; i < m_LandingPointList.Count; ++i) {
			flagList.Add(i);
		}
		for (int i = 0; i < this.Cards.Count; ++i) {
			int idx = UnityEngine.Random.Range(0, flagList.Count);
			m_LpIdxList.Add(flagList[idx]);
			flagList.RemoveAt(idx);
		}
		m_LpIdxList.Sort();

		// 発射位置設定
		m_SpIdxList.Clear();
		flagList.Clear();
		for (int i = 0; i < m_StartPointList.Count; ++i) {
			flagList.Add(i);
		}
		for (int i = 0; i < this.Cards.Count; ++i) {
			int idx = UnityEngine.Random.Range(0, flagList.Count);
			m_SpIdxList.Add(flagList[idx]);
			flagList.RemoveAt(idx);
		}

		m_PlayIdxList.Clear();
		for (int i = 0; i < this.Cards.Count; ++i) {
			m_PlayIdxList.Add(i);
		}
		CurCardIdx = 0;

		// The popup receives the same lists now, so its slots are filled before OpenFinishPopup
		// opens it.
		m_GachaFinishPopup.SetData(cards, isNews);

		m_TouchScreenCountLabel.text = cards.Count.ToString();

		m_SkyTw.Play(true);
		m_SkyTw.Reset();
		m_GroundTw.Play(true);
		m_GroundTw.Reset();

		// Restores the delay and the flicker-starting callback that the previous run's last launch
		// replaced.
		m_TouchScreenEffFadeInTw.delay = m_TouchScreenEffFadeInTwDefaultDelay;
		m_TouchScreenEffFadeInTw.onFinished = (_) => {
			m_TouchScreenEffFlickerTw.Play(true);
			m_TouchScreenEffFlickerTw.Reset();
		};
		m_TouchScreenEffFadeInTw.Play(true);
		m_TouchScreenEffFadeInTw.Reset();
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// 画面クリック時の処理
	/// </summary>
	public void OnClickScreen()
	{
		// Taps are ignored while the prompt tween is running, both during the first fade-in and
		// during the final fade-out.
		if(m_TouchScreenEffFadeInTw.enabled) {
			return;
		}
		// CreateShip returns false only once every slot has launched; after that, taps reach the
		// popup only while it is active.
		if(!CreateShip() && m_GachaFinishPopup.gameObject.activeSelf) {
			m_GachaFinishPopup.OnClick();
		}

		// チュートリアル
		if (TutorialManager.CreateInstance && TutorialManager.Instance.IsState(eTutorialStep.STEP_GACHA8)) {
			// Any tap in this tutorial step advances it, whether or not a ship was launched.
			TutorialManager.Instance.SetNextStep();
		}
	}

	//--------------------------------------------------------------------------
	private void StartSplashEffect()
	{
		// Inactive children are included because both effect objects hide themselves through the
		// callbacks set in Init.
		UITweener[] effs = m_LargeSteamEffObj.GetComponentsInChildren<UITweener>(true);
		m_LargeSteamEffObj.gameObject.SetActive(true);
		foreach (var eff in effs) {
			eff.Play(true);
			eff.Reset();
		}
		effs = m_SplashEffObj.GetComponentsInChildren<UITweener>(true);
		m_SplashEffObj.gameObject.SetActive(true);
		foreach (var eff in effs) {
			eff.Play(true);
			eff.Reset();
		}
	}

	#endregion

}
