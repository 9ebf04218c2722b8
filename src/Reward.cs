/*
 * Reward data types and the popup that shows them. RewardData holds a type and a value; the box
 * and card subclasses reuse that value as an ID and add a count or card stats. Each Open* entry
 * point sets the title and which of three title icons shows, turns its inputs into a RewardData
 * list and calls Open, which centers the grid and fills the list items. Confirming walks through
 * new cards one at a time in the card info popup before running the close callback.
 */
using UnityEngine;
using System.Collections.Generic;


#region Data

public class RewardData
{
    public eRewardType RewardType { get; protected set; }
    /// <summary>
    /// Val is the amount for plain rewards and the ID for box and card rewards, which expose it as
    /// ID.
    /// </summary>
    public int Val { get; protected set; }

    public RewardData(eRewardType type, int val)
    {
        SetData(type, val);
    }

    /// <summary>
    /// Virtual and called from the constructor, so a subclass override would run before the
    /// subclass constructor body.
    /// </summary>
    public virtual void SetData(eRewardType type, int val)
    {
        RewardType = type;
        Val = val;
    }
}
public class RewardData_Box : RewardData
{
    /// <summary>
    /// Alias for Val, so setting ID also changes the base value.
    /// </summary>
    public int ID { get { return Val; } private set { Val = value; } }
    public int Cnt { get; private set; }


    public RewardData_Box(eRewardType type, int id, int cnt)
        : base(type, id)
    {
        Cnt = cnt;
    }

    public void SetBoxData(eRewardType type, int id, int cnt)
    {
        SetData(type, id);
        Cnt = cnt;
    }
}
public class RewardData_Card : RewardData
{
    /// <summary>
    /// Alias for Val; the base constructor stores the card ID there as a CARD reward.
    /// </summary>
    public int ID { get { return Val; } private set { Val = value; } }
    public ushort Lv { get; private set; }
    public bool IsNew { get; private set; }
    
    // 기보 카드 정보
    public ushort POWPlusCnt  { get; private set; }
    public ushort TECPlusCnt { get; private set; }
    public ushort PHYPlusCnt  { get; private set; }
    public ushort SPDPlusCnt  { get; private set; }
    /// <summary>
    /// Number of copies; OpenPVPRewardCards passes its card count here, and other callers leave it
    /// 0.
    /// </summary>
    public ushort Cnt { get; private set; }


    public RewardData_Card(int id, ushort lv, bool isNew,
        ushort powPlusCnt = 0, ushort tecPlusCnt = 0, ushort phyPlusCnt = 0, ushort spdPlusCnt = 0, ushort cnt = 0)
        : base(eRewardType.CARD, id)
    {
        // Sets type, ID, level, new flag, stat counts and count in one place; the base constructor
        // has already stored the ID with CARD type.
        SetCardData(id, lv, isNew, powPlusCnt, tecPlusCnt, phyPlusCnt, spdPlusCnt, cnt);
        	
        Lv = lv;
    }

    public void SetCardData(int id, ushort lv, bool isNew, 
        ushort powPlusCnt = 0, ushort tecPlusCnt = 0, ushort phyPlusCnt = 0, ushort spdPlusCnt = 0, ushort cnt = 0)
    {
        SetData(eRewardType.CARD, id);
        Lv = lv;
        IsNew = isNew;
        // 기보 카드 정보
        POWPlusCnt = powPlusCnt;
        TECPlusCnt = tecPlusCnt;
        PHYPlusCnt = phyPlusCnt;
        SPDPlusCnt = spdPlusCnt;
        Cnt = cnt;
    }
}
#endregion

public class MsgBoxRewardBehaviour : MonoBehaviour
{
	public GameObject m_BackStar;
	/// <summary>
	/// The serialized default of 1 is replaced by half the grid cell width on the first Init.
	/// </summary>
	[SerializeField] private float m_HalfCellWidth = 1f;
	public UISprite m_TitleIcon;
    public UISprite m_TitleIconLeague;
    public UISprite m_TitleIconMission;
	public UILabel m_TitleLabel;

	public UIGrid m_Grid;
	/// <summary>
	/// Fixed pool of list item slots; slots beyond the reward count are given null.
	/// </summary>
	public List<RewardListItem> m_RewardListItems;

    public GameObject m_NoticeBar;
    public UILabel m_NoticeBarLabel;

    /// <summary>
    /// Runs on confirm only after every new card has been shown.
    /// </summary>
    System.Action m_OnCloseFunc;
    bool m_IsInit = false;
    /// <summary>
    /// Next slot index for CheckNewCard; each Open resets it to 0, so new cards are shown in slot
    /// order, each once.
    /// </summary>
    int m_NextCheckNewCardIdx = 0;


    void Awake()
    {
        var tp = m_NoticeBar.GetComponent<TweenPosition>();
        var ta = m_NoticeBar.GetComponent<TweenAlpha>();
        // Chains the notice bar animations: when the slide finishes the fade starts, and when the
        // fade finishes the bar is hidden.
        tp.onFinished = delegate(UITweener tween)
        {
            ta.Play(true);

            ta.Reset();
        };

        ta.onFinished = delegate(UITweener tween)
        {
            m_NoticeBar.SetActive(false);
        };
    }

    void OnEnable()
	{
        AppBackButtonManager.Instance.AddObject(this);
        AppBackButtonManager.Instance.Waiting = false;

		CSoundManager.Instance.PlaySound("snd_button_open1");


	}

    void OnDisable()
    {
        AppBackButtonManager.Instance.RemoveObject(this);

        m_NoticeBar.gameObject.SetActive(false);

		// Runs on every disable, including the one in OnClickConfirmBtn before any new card popup
		// opens.
		Singleton<MissionRewardManager>.Instance.ShowMissionRewardPopup();
    }

	/// <summary>
	/// Runs once; later calls keep the first computed half width.
	/// </summary>
	void Init()
	{
		if (!m_IsInit)
		{
			m_HalfCellWidth = m_Grid.cellWidth / 2;

			m_IsInit = true;
		}
	}

    public void OpenAllStarReward(List<RewardData> rewardList, System.Action onCloseFunc = null)
    {
		m_TitleLabel.text = DBManager.Instance.GetText("ui_rmatch_reward");
        m_TitleIcon.gameObject.SetActive(true);
        m_TitleIconLeague.gameObject.SetActive(false);
        m_TitleIconMission.gameObject.SetActive(false);

        Open(rewardList, onCloseFunc);
    }

    public void OpenCollectionReward(SC_CollectionReward msg, System.Action onCloseFunc = null)
    {
		m_TitleLabel.text = DBManager.Instance.GetText("ui_rmatch_reward");
        m_TitleIcon.gameObject.SetActive(false);
        m_TitleIconLeague.gameObject.SetActive(false);
        m_TitleIconMission.gameObject.SetActive(false);

        List<RewardData> rewardList = new List<RewardData>();
        // The message's value becomes a single CASH reward.
        rewardList.Add(new RewardData(eRewardType.CASH, msg.value));

        Open(rewardList, onCloseFunc);

		CSoundManager.Instance.PlaySound("snd_match_get");
    }

    public void OpenTradeResult(SC_Enchant msg, System.Action onCloseFunc = null)
    {
		m_TitleLabel.text = DBManager.Instance.GetText("ui_trade_title");
        m_TitleIcon.gameObject.SetActive(false);
        m_TitleIconLeague.gameObject.SetActive(false);
        m_TitleIconMission.gameObject.SetActive(false);

        List<RewardData> rewardList = new List<RewardData>();
        // One card at level 1 with the trade's stat counts; IsNew is true only when isnewcard
        // equals 1.
        rewardList.Add(new RewardData_Card(
            msg.new_card, 1, msg.isnewcard == 1, 
            msg.iPOWplusCnt, msg.iTECplusCnt, msg.iPHYplusCnt, msg.iSPDplusCnt));

        Open(rewardList, onCloseFunc);
    }

    public void OpenGiftResult(eRewardType type, int value, System.Action onCloseFunc = null)
    {
        m_TitleLabel.text = DBManager.Instance.GetText("ui_giftbox_open_result_title");
        m_TitleIcon.gameObject.SetActive(false);
        m_TitleIconLeague.gameObject.SetActive(false);
        m_TitleIconMission.gameObject.SetActive(false);

        List<RewardData> rewardList = new List<RewardData>();
        // Card gifts become level-1 cards not flagged new; every other type keeps the raw value.
        if (type == eRewardType.CARD)
        {
            rewardList.Add(new RewardData_Card(value, 1, false, 0, 0, 0, 0, 0));
        }
        else
        {
            rewardList.Add(new RewardData(type, value));
        }

        Open(rewardList, onCloseFunc);

        CSoundManager.Instance.PlaySound("snd_match_get");
    }

    public void OpenMailRandomBox( int nRewardType, int nValue , System.Action onCloseFunc = null)
    {
        m_TitleLabel.text = DBManager.Instance.GetText("ui_randombox_reward_title");
        m_TitleIcon.gameObject.SetActive(false);
        m_TitleIconLeague.gameObject.SetActive(false);
        m_TitleIconMission.gameObject.SetActive(false);


        // The int is narrowed to a byte before the enum cast, so only its low 8 bits count; e.g.
        // 258 becomes 2.
        eRewardType type = (eRewardType)(byte)nRewardType;

        List<RewardData> rewardList = new List<RewardData>();

        if (type == eRewardType.CARD)
        {
            rewardList.Add(new RewardData_Card(nValue, 1, false, 0, 0, 0, 0, 0));
        }
        else if (type == eRewardType.CARDBOX)
        {
            // A card box is shown as a single card whose ID is nValue.
            rewardList.Add(new RewardData_Card(nValue, 1, false, 0, 0, 0, 0, 0));
        }
        else if (type == eRewardType.ITEMBOX)
        {
            // An item box is shown as a plain ITEM reward with nValue as its value.
            rewardList.Add(new RewardData(eRewardType.ITEM, nValue));
        }
        else
        {
            rewardList.Add(new RewardData(type, nValue));
        }

        Open(rewardList, onCloseFunc);

        CSoundManager.Instance.PlaySound("snd_match_get");
    }

    public void OpenSpiritStoneEvolution(SpiritStone resultStone, System.Action onCloseFunc = null)
    {
		OpenSpiritStoneReward( resultStone, "ui_item_evol_title", onCloseFunc );
    }

	public void OpenSpiritStoneReward( SpiritStone rewardStone, string titleTxtID, System.Action onCloseFunc = null )
	{
		// With no stone nothing is shown and onCloseFunc is not called.
		if (null == rewardStone)
		{
			return;
		}

		m_TitleLabel.text = DBManager.Instance.GetText(titleTxtID);
		m_TitleIcon.gameObject.SetActive(false);
		m_TitleIconLeague.gameObject.SetActive(false);
		m_TitleIconMission.gameObject.SetActive(false);

		List<RewardData> rewardList = new List<RewardData>();
		rewardList.Add(new RewardData(eRewardType.ITEM, rewardStone.ID));

		Open(rewardList, onCloseFunc);
	}

	public void OpenLeagueMatchReward(int nLeagueChapterId, bool bReward ,System.Action onCloseFunc = null)
    {
		m_TitleLabel.text = DBManager.Instance.GetText("chapter_win_reward");
        m_TitleIcon.gameObject.SetActive(false);
        m_TitleIconLeague.gameObject.SetActive(true);
        m_TitleIconMission.gameObject.SetActive(false);

		Chapter battlechapter = DBManager.Instance.GetGameChapter(nLeagueChapterId);

		// The chapter's reward field decides the type, and chapter_rewordrate supplies the card ID
		// or amount.
		eRewardType rewardType = Util.GetRewardType(battlechapter.chapter_reword);
        List<RewardData> rewardList = new List<RewardData>();
        if (rewardType == eRewardType.CARD)
        {
            rewardList.Add(new RewardData_Card( battlechapter.chapter_rewordrate, 1, false,0,0,0,0,0));
        }
        else
        {
            rewardList.Add(new RewardData(rewardType, battlechapter.chapter_rewordrate));
        }
		
		// bReward decides whether the star particles play and whether the get sound plays.
		Open(rewardList, onCloseFunc , bReward);

		if( true == bReward )
			CSoundManager.Instance.PlaySound("snd_match_get");
    }

	public void OpenPVPRewardCards(int cardid, int cardcnt, int vipstonecnt)
	{
		m_TitleLabel.text = DBManager.Instance.GetText("ui_pvp_season_result_title");
		m_TitleIcon.gameObject.SetActive(false);
		m_TitleIconLeague.gameObject.SetActive(false);
		m_TitleIconMission.gameObject.SetActive(true);
		
		List<RewardData> rewardList = new List<RewardData>();

		// Either entry is left out when its count is 0; if both are, Open still runs and every
		// slot is given null.
		if( cardcnt > 0)
			rewardList.Add(new RewardData_Card(cardid, 1, false,0,0,0,0, (ushort)cardcnt));

		if( vipstonecnt >0)
			rewardList.Add(new RewardData(eRewardType.VSTONE, vipstonecnt));
		
		// No close callback is taken, so confirming only runs the new-card check, the sound and
		// the tutorial step.
		Open(rewardList, null);
		
		CSoundManager.Instance.PlaySound("snd_match_get");
	}

	public void OpenMissionReward(eMissionRewardType rewardType, int nValue, System.Action onCloseFunc = null, string noticeTxt = null)
    {
        m_TitleLabel.text = DBManager.Instance.GetText("ui_rmatch_reward");
        m_TitleIcon.gameObject.SetActive(false);
        m_TitleIconLeague.gameObject.SetActive(false);
        m_TitleIconMission.gameObject.SetActive(true);

		eRewardType type = Util.GetRewardType(rewardType);

		List<RewardData> rewardList = new List<RewardData>();

		if (type == eRewardType.CARD)
		{
			rewardList.Add(new RewardData_Card(nValue, 1, false, 0, 0, 0, 0, 0));
		}
		else if (type == eRewardType.CARDBOX)
		{
			rewardList.Add(new RewardData_Card(nValue, 1, false, 0, 0, 0, 0, 0));
		}
		else if (type == eRewardType.ITEMBOX)
		{
			rewardList.Add(new RewardData(eRewardType.ITEM, nValue));
		}
		else
		{
			rewardList.Add(new RewardData(type, nValue));
		}

		// Of the entry points here, only this one passes a notice text to Open.
		Open(rewardList, onCloseFunc, true, noticeTxt);

		CSoundManager.Instance.PlaySound("snd_match_get");
    }

    public void OpenMissionRewardList(byte[] arRewardType, int[] arRewardValue, System.Action onCloseFunc = null)
    {
        m_TitleLabel.text = DBManager.Instance.GetText("ui_rmatch_reward");
        m_TitleIcon.gameObject.SetActive(false);
        m_TitleIconLeague.gameObject.SetActive(false);
        m_TitleIconMission.gameObject.SetActive(true);

        List<RewardData> rewardList = new List<RewardData>();
        for (int i = 0; i < arRewardType.Length; i++)
        {
            // A type byte of 0 marks an unused slot and is skipped; the rest are shifted down by
            // one, e.g. byte 3 becomes mission reward type 2.
            if (arRewardType[i] == 0)
            {
                continue;
            }
            else
            {
                eMissionRewardType missionRewardType = (eMissionRewardType)(arRewardType[i]-1);

                eRewardType type = Util.GetRewardType(missionRewardType);
                // Values are read at the same index, so arRewardValue must be at least as long as
                // arRewardType.
                int value = arRewardValue[i];

                if (type == eRewardType.CARD)
                {
                    rewardList.Add(new RewardData_Card(value, 1, false, 0, 0, 0, 0, 0));
                }
                else
                {
                    rewardList.Add(new RewardData(type, value));
                }
            }
        }

        // With no rewards left the popup just closes and onCloseFunc is called at once.
        if (rewardList.Count == 0)
        {
            gameObject.SetActive(false);

            if (onCloseFunc != null)
            {
                onCloseFunc();
            }
        }
        else
        {
            Open(rewardList, onCloseFunc);
        }
    }


    public void OpenColosseumReward(eMissionRewardType rewardType, int nValue, System.Action onCloseFunc = null)
    {
        m_TitleLabel.text = DBManager.Instance.GetText("ui_rmatch_reward");
        m_TitleIcon.gameObject.SetActive(true);
        m_TitleIconLeague.gameObject.SetActive(false);
        m_TitleIconMission.gameObject.SetActive(false);

        eRewardType type = Util.GetRewardType(rewardType);

        List<RewardData> rewardList = new List<RewardData>();
        // Every type, cards included, is shown as a plain RewardData with nValue.
        rewardList.Add(new RewardData(type, nValue));

        Open(rewardList, onCloseFunc);
    }

	// 튜토리얼로 부여 되는 경기 보상들은 보상 내용이 SWF 동작시에 화면에 박히는 경우가 있을수 있다.
    public void Open(List<RewardData> rewardList, System.Action onCloseFunc = null, bool bPlaySWF = true, string noticeTxt = null)
    {
        // Caches the half cell width before it is used for centering below.
        Init();

        gameObject.SetActive(true);

        m_NextCheckNewCardIdx = 0;

        m_OnCloseFunc = onCloseFunc;

		// bPlaySWF only switches the background star particles on or off.
		if( bPlaySWF )
			m_BackStar.particleSystem.Play();
		else
			m_BackStar.particleSystem.Stop();

        if (noticeTxt == null)
        {
            m_NoticeBar.SetActive(false);
        }
        else
        {
            m_NoticeBar.SetActive(true);
            m_NoticeBarLabel.text = noticeTxt;

            var tp = m_NoticeBar.GetComponent<TweenPosition>();
            var ta = m_NoticeBar.GetComponent<TweenAlpha>();
            // The slide restarts and the fade is disabled at full alpha, so the bar stays opaque
            // until the slide's onFinished starts the fade.
            tp.Play(true);
            tp.Reset();
            ta.enabled = false;
            ta.alpha = 1.0f;
        }

        // Shifts the grid left by half a cell for each extra reward so the row is centered; e.g.
        // cell width 200 and 3 rewards give x = -200, and one reward gives 0.
        m_Grid.transform.localPosition = new Vector3( (rewardList.Count - 1) * -m_HalfCellWidth, 0f, 0f );

        int i = 0;
        foreach (RewardListItem item in m_RewardListItems)
        {
            // Slots past the end of rewardList get null; rewards beyond the slot count are not
            // shown.
            RewardData reward = rewardList.Count > i ? rewardList[i] : null;
            item.SetData(reward);
            ++i;
        }
    }

    void OnClickConfirmBtn()
    {
        // Hidden first, so the card info popup opened by CheckNewCard stands alone; that popup
        // calls this method again when it closes.
        gameObject.SetActive(false);

        // While new cards remain, the close callback, sound and tutorial step are put off until
        // the last one is dismissed.
        if (CheckNewCard())
        {
            return;
        }

        if (m_OnCloseFunc != null)
        {
            m_OnCloseFunc();
        }

		CSoundManager.Instance.PlaySound("snd_button_confirm");

        // 튜토리얼 미션들 중 보상 보여주고 넘어가야할 경우.
        if (TutorialManager.CreateInstance && TutorialManager.Instance.IsState(eTutorialStep.STEP_MISSION6))
        {
            TutorialManager.Instance.SetNextStep();
        }
    }

    bool CheckNewCard()
    {
        // Resumes from m_NextCheckNewCardIdx; e.g. with new cards in slots 0 and 2, the first call
        // opens slot 0 and stores 1, the second opens slot 2 and stores 3, and the third finds
        // none and returns false.
        int i = m_NextCheckNewCardIdx;
        for (; i < m_RewardListItems.Count; ++i)
        {
            if (m_RewardListItems[i].IsNewCard)
            {
                RewardData_Card card = m_RewardListItems[i].CardInfo;
                // A slot marked new but with no card data is passed over.
                if (null != card)
                {
                    m_NextCheckNewCardIdx = i + 1;
                    MsgBoxManager.Instance.CardInfoPopup.OnCloseFunc = OnClickConfirmBtn;

                    // 기보 카드 정보
                    ushort powPlusCnt = card.POWPlusCnt;
                    ushort tecPlusCnt = card.TECPlusCnt;

                    // Shows the card with its reward level and all four stat counts, marked new.
                    MsgBoxManager.Instance.CardInfoPopup.Open(new InvenCard(0, card.ID, card.Lv, 0, 0, powPlusCnt, tecPlusCnt, card.PHYPlusCnt, card.SPDPlusCnt, 0, null, null), 
                        isNew: true);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Empty handler: the back button does nothing while this popup is registered.
    /// </summary>
    public void AppBackButtonClick()
    {
    }
}
