/*
 * Controls the gacha scene panel. Two radio buttons switch between the rare and the friend gacha
 * tab, and the panel registers itself as the static Instance used by the finish popup. OnRecvGacha
 * turns a server draw message into cards and new-card flags, hides the panel and passes them to
 * the perform page. The finish popup later either shows this panel again or calls
 * OnClickPrevSceneBtn, which unloads the sub scene. Static properties hold event and free-draw
 * times read elsewhere. Start may call Awake itself, and IsAwaked keeps that setup from running
 * twice.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//==================================================================================================
/// <summary>
/// クロノストーンガチャシーンパネル
/// 各ガチャ関連表示は子で別管理
/// </summary>
public class GachaScenePanel : MonoBehaviour
{
    //==========================================================================
    #region 定数

    public const uint SeasonTermSec      = 604800u;	// 7日=60*60*24*7
    /// <summary>
    /// 259200 seconds is 3 * 86400.
    /// </summary>
    public const uint FreeGachaTermSec   = 259200u;	// 3日
    public const uint FreeFriendGachaTermSec = 86400u;   // 1日

    #endregion
    //==========================================================================
    #region UI関連

    public UICheckbox m_RareGachaRadioBtn;
    /// <summary>
    /// Shown only while its radio button is checked.
    /// </summary>
    public GameObject m_RareGachaRadioBtnActiveCtrlsObj;

    public UICheckbox m_FriendGachaRadioBtn;
    public GameObject m_FriendGachaRadioBtnActiveCtrlsObj;

    public TabPageBehaviour m_RareGachaTab;			// 視線、クリック判定にBoxColliderが必要
    public TabPageBehaviour m_FriendGachaTab;


    public TweenPosition m_TitleBarTw;		// タイトルバー
    public TweenPosition m_BottomBarTw;		//下のボタン出現用
    public UISlider m_MileageProgressBar;	// マイレージプログレスバー
    public TweenAlpha m_MileageProgressBarTw;	// マイレージプログレスバーのTweenAlpha
    public GameObject m_MileageRotateEffObj;	// マイレージプログレスバー回転エフェクト
    public GachaPerformPage m_PerformPage;	// 演出ページ
    public MsgBoxCardList m_MsgBoxCardList; // カードリスト表示ポップアップ

    public GameObject PrefabMentSoundPopup;

    #endregion
    //==========================================================================
    #region メンバ辞書

    private List<UICheckbox> m_RadioBtnList = new List<UICheckbox>();

	#endregion
	//==========================================================================
	#region プロパティ

	//--------------------------------------------------------------------------
	/// <summary>
	/// インスタンスの取得
	/// </summary>
	public static GachaScenePanel Instance { get; private set; }

	/// <summary>
	/// Assigned to the rare tab's GachaInfo in Start, so it has to be set before the panel starts.
	/// </summary>
	public static GachaEvent GachaEventInfo { get; set; }
	public static int GachaEventManagerID { get; set; }
	public static DateTime EventEndTime { get; set; }

	public static DateTime FreeGachaTime { get; set; }

	/// <summary>
	/// True once the stored time is now or earlier, so a default DateTime counts as already
	/// reached.
	/// </summary>
	public static bool IsFreeGachaTime { get { return FreeGachaTime.CompareTo(DateTime.Now) <= 0; } }

	public static DateTime FreeFriendGachaTime { get; set; }

	public static bool IsFreeFriendGachaTime { get { return FreeFriendGachaTime.CompareTo(DateTime.Now) <= 0; } }

	/// <summary>
	/// Read by the finish popup to choose between leaving the scene and showing this panel again.
	/// </summary>
	public bool IsBySkill { get; private set; }

	#endregion
	//==========================================================================
	#region メソッド

	//--------------------------------------------------------------------------
	/// <summary>
	///　破棄処理
	/// </summary>
	void OnDestroy()
	{
		// Clearing the static Instance keeps other code from reaching a destroyed panel through
		// it.
		this.IsAwaked = false;
		GachaScenePanel.Instance = null;
	}
		
	//--------------------------------------------------------------------------
	/// <summary>
	/// Awakeが呼ばれているかログ表示する用
	/// </summary>
	public bool IsAwaked { get; private set; }
	//--------------------------------------------------------------------------
	/// <summary>
	/// 起動直後
	/// </summary>
	void Awake()
	{
		// Start can call Awake directly; this guard keeps the handlers from being reassigned and
		// the buttons from being added to m_RadioBtnList twice.
		if (IsAwaked) { return; }
		IsAwaked = true;

		//---------------------------
		//　UI用ラジオボタン設定
		//---------------------------
		// 監視関数登録
		m_RareGachaRadioBtn.onStateChange = (state) =>
		{
			m_RareGachaRadioBtnActiveCtrlsObj.SetActive(state);
			m_RareGachaTab.OnStateChange(state);
		};
		m_FriendGachaRadioBtn.onStateChange = (state) =>
		{
			m_FriendGachaRadioBtnActiveCtrlsObj.SetActive(state);
			m_FriendGachaTab.OnStateChange(state);
		};

		// リスト追加
		m_RadioBtnList.Add(m_RareGachaRadioBtn);
		m_RadioBtnList.Add(m_FriendGachaRadioBtn);
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// オブジェクトアクティブ化時の処理
	/// </summary>
	void OnEnable()
	{
		CSoundManager.Instance.PlayGachaBgSound();
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// オブジェクト非アクティブ化時の処理
	/// </summary>
	void OnDisable()
	{
		CSoundManager.Instance.StopGachaBgSound();
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// 初期化処理
	/// </summary>
	public void Start()
	{
		// 　Awake実行チェック
		if (!IsAwaked)
		{
			Awake();
		}

		Instance = this;		// インスタンス設定
		// Checked before PopAllMsg runs at the end of Start.
		this.IsBySkill = Singleton<MsgOverScenesManager>.Instance.HasMsg("GachaBySkill");
		gameObject.SetActive(true);
		AppBackButtonManager.Instance.AddObject(this);


		// 期間限定召喚情報があれば設定
		// なければ無限に引けるので null を設定して
		// ガチャシーンタブが反応できないようにしておく
		m_RareGachaTab.GetComponent<GachaSceneTab>().GachaInfo = GachaEventInfo;
		m_FriendGachaTab.GetComponent<GachaSceneTab>().GachaInfo = null;

		// ラジオボタン設定
		foreach (var radioBtn in m_RadioBtnList)
		{
			// Set before the rare button is checked; the check fires its onStateChange, which
			// shows the rare controls and tab.
			radioBtn.optionCanBeNone = false;
		}
		m_RareGachaRadioBtn.isChecked = true;

		// チュートリアル
		if (TutorialManager.CreateInstance) {
			TutorialManager.Instance.Initialize();
		}

		Singleton<MsgOverScenesManager>.Instance.PopAllMsg(this.gameObject);
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// 演出アンロード時の処理
	/// </summary>
	public void OnUnload()
	{
        // OnDisableで初期化すると、ガチャ終了から少し経つとUIがおかしくなるため、こちらで対応
        foreach (var radioBtn in m_RadioBtnList)
        {
            if (radioBtn.isChecked)
            {
                // optionCanBeNone is set true first so the checked button can be turned off,
                // leaving both buttons unchecked.
                radioBtn.optionCanBeNone = true;
                radioBtn.isChecked = false;
            }
        }
    }

    //--------------------------------------------------------------------------
    /// <summary>
    /// 前のシーンを読み込む
    /// </summary>
    public void OnClickPrevSceneBtn()
    {
        // チュートリアル
        if (TutorialManager.CreateInstance && TutorialManager.Instance.IsState(eTutorialStep.STEP_GACHA10))
        {
            TutorialManager.Instance.SetNextStep();
        }
        // Back-button registration is removed before the sub scene is unloaded, and then the BGM
        // of the current menu page starts.
        AppBackButtonManager.Instance.RemoveObject(this);
        SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.GACHA);
		CSoundManager.Instance.PlayBGM((int)MenuMain.instance.CurPage);

    }

    //--------------------------------------------------------------------------
    /// <summary>
    /// アプリ内戻るボタン押下時の処理
    /// </summary>
    public void AppBackButtonClick()
    {
        // While the perform page is showing, the back button does nothing except clear Waiting.
        if (m_PerformPage.gameObject.activeSelf)
        {
            AppBackButtonManager.Instance.Waiting = false;
            return;
        }
        OnClickPrevSceneBtn();
    }

    //--------------------------------------------------------------------------
    /// <summary>
    /// ガチャ成功時の処理
    /// </summary>
    /// <param name="msg">SC_Gacha</param>
    public void OnRecvGacha(SC_Gacha msg)
    {
        // Parallel lists: cards[i] and isNews[i] both describe msg.info[i].
        var cards = new List<InvenCard>();
        var isNews = new List<bool>();
        for (int i = 0; i < msg.count; ++i)
        {
            InvenCard card = Singleton<Inventory>.Instance.GetCard(msg.info[i].card_sid);
            // Cards missing from the inventory are built from the message fields; owned cards get
            // a new InvenCard made from the inventory card, with Handle set to 0.
            if (card == null)
            {
                card = new InvenCard(msg.info[i].card_sid, msg.info[i].card_id, 1, 0, 0, msg.info[i].iPOWplusCnt, msg.info[i].iTECplusCnt, msg.info[i].iPHYplusCnt, msg.info[i].iSPDplusCnt, cloverCnt: msg.info[i].iClover);
            }
            else
            {
                card = new InvenCard(card,true);
                card.Handle = 0;
            }
            cards.Add(card);
            // A card counts as new only when isnewcard equals 1.
            isNews.Add(msg.info[i].isnewcard == 1);
        }
        // The panel stays hidden until the finish popup's OnComplete shows it again, unless the
        // draw came from a skill.
        this.gameObject.SetActive(false);
        // gacha_type 0 marks a rare draw, which enables the point value in GetGp.
        m_PerformPage.Open(cards, isNews, (msg.gacha_type == 0)); // 0:レアガチャ

		// チュートリアル
		if (TutorialManager.CreateInstance && TutorialManager.Instance.IsState(eTutorialStep.STEP_GACHA7)) {
			TutorialManager.Instance.SetNextStep();
		}
	}

	void GachaBySkill(SC_Gacha msg)
	{
		// Passes the message to OnRecvGacha unchanged.
		OnRecvGacha(msg);
	}

    //--------------------------------------------------------------------------
    /// <summary>
    /// ガチャ失敗時の処理
    /// </summary>
    /// <param name="resultCode">SC_Gachaで送られてくるリザルトコード</param>
    public void OnRecvGachaFail(int resultCode)
    {
        // Result code 2 opens a prompt leading to the shop and code 3 opens a notice; any other
        // code shows nothing.
        switch (resultCode)
        {
        case 2:
            MsgBoxManager.Instance.MsgBoxYN.OpenGotoShopForBuyCash("ui_transfer_chronostone_shortage_title", "ui_cashshop_chrono_shortage");
            break;
        case 3:
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, null, "ui_n_info_req_fp");
            break;
        }

    }
    #endregion


}
