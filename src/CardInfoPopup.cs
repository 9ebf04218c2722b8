/*
 * Drives the detail popup for a single inventory card. Open stores the card, picks a voice list
 * and a starting tab, and each radio tab (stats, skills, spirit stones, story, or the single
 * manager page) re-renders its panel from that card when it becomes active. Stats are built by
 * loading the card into a battle-side Card, then adding passive specialization and spirit-stone
 * skills, the formation position bonus and chain effects before SetGameStat writes the labels.
 * Network requests (favorite lock, stone unequip) register a receiver before sending and
 * deregister in their reply handler. Tapping the card flips it to a full-screen view with normal
 * or evolved art, and the back key is routed through AppBackButtonClick, which closes the
 * innermost open sub-popup first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class CardInfoPopup : MonoBehaviour
{
    /// <summary>
    /// Set in OnEnable and cleared in OnDisable, so it is non-null only while this popup's object
    /// is active; the most recently enabled instance wins.
    /// </summary>
    public static CardInfoPopup Instance { get; private set; }

    #region Components
    /// <summary>
    /// One-shot callback for the animated close. The close tween's finish handler clears it before
    /// invoking it, so it runs at most once per close, and a handler assigned during that call is
    /// kept for the next close.
    /// </summary>
    public Action OnCloseFunc {
        get;
        set;
    }

    public FullSizeCard m_FullSizeCard;
    public TweenAlpha m_FullScreenCardBackTw;
    public UILabel m_FullScreenCardBackILLUSTLabel;
    public UILabel m_FullScreenCardBackCVLabel;
    public UICheckbox m_FullScreenCardBackNormalRadioBtn;
    public UICheckbox m_FullScreenCardBackEvolutionRadioBtn;
    public UIButton m_PlayVoiceBtn;
    public UIButton m_CloseBtn;
    public UILabel m_CurLvLabel;
    public UILabel m_MaxLvLabel;
    public UILabel m_ReqExpLabel;
    public UISlider m_ExpProgressBar;
    public LimitBreakInfoBehaviour m_LimitBreak;
    public GameObject m_RadioBtnsRootObj;
    public UICheckbox m_StatsRadioBtn;
    public UICheckbox m_SkillRadioBtn;
    public UICheckbox m_SpiritStoneRadioBtn;
    public UICheckbox m_StoryRadioBtn;
    public GameObject m_StatsContentObj;
    public GameObject m_SkillContentObj;
    public GameObject m_SpiritStoneContentObj;
    public GameObject m_StoryContentObj;
    public GameObject m_ManagerContentObj;
    // 등급별 Stats 표시
    public UISprite m_CharacterTypeIcon;
    public UILabel m_CharacterTypeTitleLabel;
    public UILabel m_CharacterTypeDescLabel;
    // 날씨 면역 정보 표시
    public UISprite m_WeatherIcon;
    public UILabel m_WeatherImmuneLabel;
    // Stats
    public BasicStatDisplayBehaviour m_POWDisplayer;
    public BasicStatDisplayBehaviour m_TECDisplayer;
    public BasicStatDisplayBehaviour m_PHYDisplayer;
    public BasicStatDisplayBehaviour m_SPDDisplayer;
    public UILabel m_AttackLabel;
    public UILabel m_StealLabel;
    public UILabel m_PassLabel;
    public UILabel m_ActionSpeedLabel;
    public UILabel m_CriticalChanceLabel;
    public UILabel m_CriticalDamageLabel;
    public UILabel m_DefenceLabel;
    public UILabel m_HitPointLabel;
    public UILabel m_ReflexesLabel;
    public UILabel m_RecoveryLabel;
    public UILabel m_CounterResistLabel;
    public UILabel m_CriticalResistLabel;
    public UILabel m_DecDamageLabel;
    public UILabel m_PenetrationLabel;
    public GameObject m_StatInfoPopupObj;
    public GameObject m_PositionPointsObj;
    public Transform m_EvolutionObjTrans;
    public List<CardListUIContentCopy> m_MatContents;
    public GameObject m_EvolutionGoldObj;
    public UILabel m_EvolutionGoldLabel;
    public UIButton m_EvolutionBtn;
    public GameObject m_EvolutionableObj;
    public GameObject m_EvolutionCompletedObj;
    // Manager
    public Transform m_EvolutionPlayerTrans;
    public Transform m_EvolutionManagerTrans;
    public EvolutionPopupBehaviour m_EvolutionPopup;
    // Skills
    public UILabel m_AceEffNameLabel;
    public UILabel m_AceEffDescLabel;
    public UILabel m_AceEffNotExistLabel;
    public List<GameObject> m_NoticeSpecializePoints;
    public UIButton m_OpenSpecializePopupBtn;
    public List<SpecializeSlotBehaviour> m_SpecializeSlots;
    public GameObject m_CurSkObj;
    public GameObject m_CurSkSpinEffObj;
    public List<GameObject> m_CurSkArrowObjs;
    public List<GameObject> m_LeftRightArrowObjs;
    public UIDraggablePanel m_CurSkScrollPanel;
    public UIGrid m_CurSkGrid;
    public List<SkillInfoBehaviour> m_CurSkInfoList;
    public SpecializePopupBehaviour m_SpecializePopup;
    // Spirit stone
    public GameObject m_PrismSlotInfoPopupObj;
    public GameObject m_SpiritStoneInfoPopupObj;
    // Story
    public GameObject m_FavoriteBtnObj;
    public GameObject m_SexPropertyObj;
    public GameObject m_TeamPropertyObj;
    public UIDraggablePanel m_StoryScrollPanel;
    public UILabel m_StoryLabel;
    public List<ChainItem> m_ChainItems;
    public UILabel m_AcquisitionRouteLabel;
    // 매니저
    public SkillInfoBehaviour m_ActiveSkillInfo;
    public SkillInfoBehaviour m_PassiveSkillInfo;
    public UILabel m_ActiveSkillCoolTimeLabel;
    public UIDraggablePanel m_ManagerStoryScrollPanel;
    public UILabel m_ManagerStoryLabel;

    public MsgBoxYNBehaviour m_MsgBoxNotice;
    public MsgBoxYNBehaviour m_MsgBoxYN;
    // 구슬
    public List<SpiritStoneSlotBehaviour> m_SpiritStoneSlotList;
    public GameObject m_SpiritOptBtns;
    public SpiritStoneManageMain m_SpiritManageMain;
    public SSEnchantPopupUI m_SpiritEnchantPopup;

    /// <summary>
    /// Instantiated under the full-size card by CreateCardInfoSpeechBubble, once for each subtitle
    /// line that has text.
    /// </summary>
    public GameObject PrefabSpeechBubble;
    public Transform ParentTeamAffection = null;
    public TeamAffectionInfoPopup TeamAffectionPopup = null;

    /// <summary>
    /// Instantiated under this popup when a voice is played while voice sound is off and the "don't
    /// show again" option is unset.
    /// </summary>
    public GameObject PrefabMentSoundPopup;

    public GameObject m_SpecialCharBtnObj;
    public GameObject m_SpecialCharInfoPopupObj;

    public GameObject m_CloverBtnObj;
    public UILabel m_CloverLabel;
    public GameObject m_CloverInfoPopupObj;
    public UILabel m_CloverInfoPopupTitleLabel;
    public List<UISprite> m_CloverInfoPopupDots;
    public List<UILabel> m_CloverInfoPopupDescLabels;

    public CharChainPopupBehaviour m_CharChainPopup;

    private const float PlayerDescObjY = -300.0f;
    private const float ManagerDescObjY = -116.0f;

    /// <summary>
    /// These panels are faded in from 0.01 to 1 over 0.3 s when Open performs its entrance, and
    /// back to 0.01 on the animated close.
    /// </summary>
    public List<GameObject> m_AlphaPanelObjs = new List<GameObject>();
    #endregion

    #region Members
    /// <summary>
    /// True when the voice button should do nothing at all: the character has no sound ID, or the
    /// caller muted it without asking for a notice.
    /// </summary>
    bool m_NullSound;
    /// <summary>
    /// Cooldown flag. It is cleared when a voice plays and set again one second later by
    /// PossiblePlaySoundDelay.
    /// </summary>
    bool m_PossiblePlayMentSound = true;
    /// <summary>
    /// Guards InitCloverInfoPopup so the clover texts and layout are built only once per component
    /// lifetime.
    /// </summary>
    bool m_IsInitCloverInfoPopup;

    // 라벨 및 버튼 기본 색상 변경을 위한 메시지 초기 생성
    static string m_StatBuffColor = "[6BE4FE]";

    /// <summary>
    /// Board markers for each position row. FW, MF and DF each map to three children named like
    /// "FW0".."FW2", and GK maps to the single "GK0". Filled in Awake and indexed by
    /// Position.positionH, then positionW.
    /// </summary>
    Dictionary<eChPosition, GameObject[]> m_PositionPointDic = new Dictionary<eChPosition, GameObject[]>();

    /// <summary>
    /// Entry of m_CurSkInfoList that is currently centered. Its GameObject name is parsed as its
    /// index.
    /// </summary>
    GameObject m_CurSkFocusedObj;

    /// <summary>
    /// Resting local z of the full-size card, captured in Start and restored after the full-screen
    /// transform tween plays backwards.
    /// </summary>
    float m_OriginFullSizeCardPosZ;

    /// <summary>
    /// Battle-side card rebuilt by RenderStats from the inventory card. ApplySkill adds passive
    /// effects to it, and SetGameStat reads its derived values.
    /// </summary>
    Card m_CardForCalcGameStat = new Card() { };

    /// <summary>
    /// Card being shown. Open sets it, and every render method reads it through CardInfo.
    /// </summary>
    InvenCard m_Card;
    /// <summary>
    /// Holds the normal and evolved IDs for the full-screen art toggle. It stays null until it is
    /// built locally for an evolved card or filled by OnRecvCollectionInfo, and it is cleared on
    /// disable.
    /// </summary>
    CollectionCardInfo m_CollectionCardInfo;

    public InvenCard CardInfo {
        get {
            return m_Card;
        }
    }

    /// <summary>
    /// Voice players built in Awake; each entry takes a character ID and plays one fixed clip
    /// category and index. The player list holds 10 entries (3 battle, 3 win, 2 skill, 2 lose) and
    /// the manager list holds 9.
    /// </summary>
    List<Action<int>> m_PlayPlayerVoiceFuncList = new List<Action<int>>();
    List<Action<int>> m_PlayManagerVoiceFuncList = new List<Action<int>>();

    /// <summary>
    /// List UI that opened the popup. It is kept when Open refreshes without the entrance
    /// performance.
    /// </summary>
    CardListUI m_CardListUI;
    /// <summary>
    /// Ownership flag supplied by the caller; only RenderStory ORs it into the inventory ownership
    /// test.
    /// </summary>
    bool m_IsOwned;

    /// <summary>
    /// When false, the forum button on the stats tab is disabled.
    /// </summary>
    bool m_bForumOpen = true;

    int m_PlayVoiceIdx;
    /// <summary>
    /// Points at one of the two voice lists, or is null when the popup was opened muted.
    /// </summary>
    List<Action<int>> PlayVoiceFuncList {
        get;
        set;
    }
    /// <summary>
    /// Any index outside the list, or any index while the list is null, is stored as 0. Example:
    /// the player list has 10 entries, so after index 9 plays, the increment passes 10 and the
    /// setter stores 0.
    /// </summary>
    int PlayVoiceIdx {
        get {
            return m_PlayVoiceIdx;
        }
        set {
            if (PlayVoiceFuncList == null || value < 0 || PlayVoiceFuncList.Count <= value) {
                m_PlayVoiceIdx = 0;
            } else {
                m_PlayVoiceIdx = value;
            }
        }
    }

    /// <summary>
    /// Reusable card filled with normal or evolved data for the full-screen art toggle. Both mode
    /// handlers write into this same object.
    /// </summary>
    InvenCard m_DummyCard = new InvenCard() { };

    /// <summary>
    /// One flag per material slot that needs a material: true when enough unused cards exist. Null
    /// means materials have not been checked since the last Open.
    /// </summary>
    List<bool> m_HasMatCard;
    /// <summary>
    /// Inventory cards chosen as evolution materials and handed to the evolution popup.
    /// </summary>
    List<InvenCard> m_MatCards = new List<InvenCard>();
    int m_EvolutionGold;
    /// <summary>
    /// Position bonus for the card's slot in the current formation, or null. Restored when a
    /// pressed position marker is released.
    /// </summary>
    Position DefaultPositionBonused {
        get;
        set;
    }
    #endregion

    #region UGUI
    /// <summary>
    /// Builds the voice closures, looks up the board markers by name, and wires the tab and
    /// specialization-slot handlers. It must run before Open, which depends on all of these.
    /// </summary>
    void Awake()
    {
        // 7각
        for (int i = 0; i < 3; i++) {
            // A fresh copy of the loop counter, so each closure keeps its own 1-based clip index
            // instead of sharing the loop's final value.
            int idx = i + 1;
            m_PlayPlayerVoiceFuncList.Add((int id) => { CSoundManager.Instance.PlayCharBattleSound(id, idx, true, CardInfoSpeechBubble); });
        }

        for (int i = 0; i < 3; i++) {
            int idx = i + 1;
            m_PlayPlayerVoiceFuncList.Add((int id) => { CSoundManager.Instance.PlayCharWinSound(id, idx, true, CardInfoSpeechBubble); });
        }

        for (int i = 0; i < 2; i++) {
            int idx = i + 1;
            m_PlayPlayerVoiceFuncList.Add((int id) => { CSoundManager.Instance.PlayCharSkillSound(id, idx, true, CardInfoSpeechBubble); });
        }

        for (int i = 0; i < 2; i++) {
            int idx = i + 1;
            m_PlayPlayerVoiceFuncList.Add((int id) => { CSoundManager.Instance.PlayCharLoseSound(id, idx, true, CardInfoSpeechBubble); }); // 2
        }

        // profile
        for (int i = 0; i < 3; i++) {
            int idx = i + 1;
            m_PlayManagerVoiceFuncList.Add((int id) => { CSoundManager.Instance.PlayCharIdleSound(id, idx, true, CardInfoSpeechBubble); });
        }

        for (int i = 0; i < 3; i++) {
            int idx = i + 1;
            m_PlayManagerVoiceFuncList.Add((int id) => { CSoundManager.Instance.PlayCharReadySound(id, idx, true, CardInfoSpeechBubble); });
        }

        for (int i = 0; i < 3; i++) {
            int idx = i + 1;
            m_PlayManagerVoiceFuncList.Add((int id) => { CSoundManager.Instance.PlayCharActionSound(id, idx, true, CardInfoSpeechBubble); });
        }

        // Markers are found by child name under m_PositionPointsObj; renaming those children makes
        // Find return null and this line throw.
        foreach (var pos in new eChPosition[] { eChPosition.FW, eChPosition.MF, eChPosition.DF, }) {
            var bgPoints = new GameObject[3];
            for (int i = 0; i < 3; i++) {
                bgPoints[i] = m_PositionPointsObj.transform.Find(string.Format("{0}{1}", pos, i)).gameObject;
            }
            m_PositionPointDic.Add(pos, bgPoints);
        }
        m_PositionPointDic.Add(eChPosition.GK, new GameObject[] { m_PositionPointsObj.transform.Find("GK0").gameObject });

        // A tab's checkbox state change toggles its content panel, and the tab is rendered only
        // when it becomes active.
        m_StatsRadioBtn.onStateChange = OnActivateStats;
        m_SkillRadioBtn.onStateChange = OnActivateSkill;
        m_SpiritStoneRadioBtn.onStateChange = OnActivateSpiritStone;
        m_StoryRadioBtn.onStateChange = OnActivateStory;

        for (int i = 0; i < m_SpecializeSlots.Count; i++) {
            // Captures the slot's position for each iteration, so OnClickSpecializeSlot receives
            // the index of the slot that was clicked.
            var idx = i;
            m_SpecializeSlots[i].OnClickFunc = (SpecializeSlotBehaviour slot) => {
                OnClickSpecializeSlot(slot, idx);
            };
        }
    }

    void Start()
    {
        m_OriginFullSizeCardPosZ = m_FullSizeCard.transform.localPosition.z;
        // When the full-screen transform tween finishes backwards (negative amountPerDelta), the
        // card's z returns to its stored value. In either direction, a card whose Ch_Value is 5 or
        // more gets back the rare effect layer that OnClickFullSizeCard hid.
        m_FullSizeCard.GetComponent<TweenTransform>().onFinished = delegate (UITweener tween) {
            if (tween.amountPerDelta < 0f) {
                var localPos = tween.transform.localPosition;
                tween.transform.localPosition = new Vector3(localPos.x, localPos.y, m_OriginFullSizeCardPosZ);
            }

            if (CardInfo != null && CardInfo.CharInfo.Ch_Value >= 5) {
                m_FullSizeCard.m_RareEffLayerObj.SetActive(true);
            }
        };
        // The backdrop hides itself only after playing in reverse, and then lets the back-button
        // manager accept input again.
        m_FullScreenCardBackTw.onFinished = delegate (UITweener tween) {
            if (tween.amountPerDelta < 0f) {
                tween.gameObject.SetActive(false);
                AppBackButtonManager.Instance.Waiting = false;
            }
        };

        m_FullScreenCardBackNormalRadioBtn.onStateChange = OnActivateNormalMode;
        m_FullScreenCardBackEvolutionRadioBtn.onStateChange = OnActivateEvolutionMode;
        m_CurSkScrollPanel.onDragFinished = OnCurSkDragFinished;
    }

    /// <summary>
    /// Fills the clover help labels from keys ui_ch_clover_info_1, _2 and so on. Each label is
    /// positioned against the previous one with offset 12, and against its dot with offset 3. The
    /// dot list must be at least as long as the label list.
    /// </summary>
    private void InitCloverInfoPopup()
    {
        if (!m_IsInitCloverInfoPopup) {
            m_CloverInfoPopupTitleLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_clover_title");
            for (int i = 0; i < m_CloverInfoPopupDescLabels.Count; i++) {
                m_CloverInfoPopupDescLabels[i].text = SingletonBehaviour<DBManager>.Instance.GetText(string.Format("ui_ch_clover_info_{0}", i + 1));
                if (i > 0) {
                    UIUtil.RepositionObj(m_CloverInfoPopupDescLabels[i - 1].transform, m_CloverInfoPopupDescLabels[i].transform, 12);
                }
                UIUtil.RepositionObjCenterY(m_CloverInfoPopupDescLabels[i].transform, m_CloverInfoPopupDots[i].transform, 3);
            }
            m_IsInitCloverInfoPopup = true;
        }
    }

    private void OnClickCloverInfoCloseBtn()
    {
        m_CloverInfoPopupObj.SetActive(false);
    }

    private void OnClickCloverBtn()
    {
        m_CloverInfoPopupObj.SetActive(true);
        InitCloverInfoPopup();
    }

    /// <summary>
    /// The stats, skill and story handlers first close an open stone enchant popup, so it does not
    /// stay over another tab.
    /// </summary>
    void OnActivateStats(bool isActive)
    {
        if (m_SpiritEnchantPopup != null && m_SpiritEnchantPopup.gameObject.activeSelf) {
            m_SpiritEnchantPopup.Close();
        }

        m_StatsContentObj.SetActive(isActive);
        if (isActive) {
            RenderStats();
        }
    }

    void OnActivateSkill(bool isActive)
    {
        if (m_SpiritEnchantPopup != null && m_SpiritEnchantPopup.gameObject.activeSelf) {
            m_SpiritEnchantPopup.Close();
        }

        m_SkillContentObj.SetActive(isActive);
        if (isActive) {
            RenderSkill();
        }
    }

    /// <summary>
    /// Unlike the other tab handlers, this one leaves an open enchant popup in place, since that
    /// popup belongs to this tab.
    /// </summary>
    void OnActivateSpiritStone(bool isActive)
    {
        m_SpiritStoneContentObj.SetActive(isActive);
        if (isActive) {
            RenderSpiritStone();
        }
    }

    void OnActivateStory(bool isActive)
    {
        if (m_SpiritEnchantPopup != null && m_SpiritEnchantPopup.gameObject.activeSelf) {
            m_SpiritEnchantPopup.Close();
        }

        m_StoryContentObj.SetActive(isActive);
        if (isActive) {
            RenderStory();
        }
    }

    /// <summary>
    /// Acts only when collection info already exists. For an evolved card it rebuilds the info
    /// locally; otherwise it requests the collection list from the server.
    /// </summary>
    public void InitCollectionCardInfo()
    {
        if (m_CollectionCardInfo != null) {
            if (CardInfo.CharInfo.IsEvolutioned) {
                m_CollectionCardInfo = new CollectionCardInfo { };
                // For an evolved card, Ch_Number serves as the normal ID and the card's own ID as
                // the evolved one. State 2 is the value that enables the evolution toggle.
                m_CollectionCardInfo.state = 2;
                m_CollectionCardInfo.info.Col_Player_N = CardInfo.CharInfo.Ch_Number;
                m_CollectionCardInfo.info.Col_Player_E = CardInfo.ID;
            } else {
                // 컬렉션 정보를 서버에 요청하여 카드 도감 정보를 가져옴
                var req = new CS_CollectionList();
                SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
            }
        }
    }

    /// <summary>
    /// Fills the dummy card with the normal-form ID plus the shown card's level, plus counts,
    /// upgrade, level-break and clover counts (the other arguments are zero or null) and displays
    /// it. The texture download is given the evolution button object.
    /// </summary>
    void OnActivateNormalMode(bool isActive)
    {
        if (isActive && m_CollectionCardInfo != null) {
            // tempCard is the same object as m_DummyCard, so SetData fills the card that is
            // assigned to the full-size view below.
            var tempCard = m_DummyCard;
            ushort tempPOWBuff = CardInfo.POWPlusCnt; // 임시 스탯 저장을 위한 변수
            ushort tempTECBuff = CardInfo.TECPlusCnt;
            ushort cloverCnt = CardInfo.CloverCnt;
            tempCard.SetData(m_CollectionCardInfo.info.Col_Player_N, CardInfo.Lv, 0, 0, tempPOWBuff, tempTECBuff, CardInfo.PHYPlusCnt, CardInfo.SPDPlusCnt, 0, null, null, CardInfo.UpgradedValueCnt, CardInfo.LvBreakCnt, cloverCnt);

            m_FullSizeCard.CardInfo = m_DummyCard;
            m_FullSizeCard.UpdateNewTextureDownLoad(m_FullScreenCardBackEvolutionRadioBtn.gameObject);
        }
    }

    void OnActivateEvolutionMode(bool isActive)
    {
        if (isActive && m_CollectionCardInfo != null) {
            // Same as normal mode, but it uses the evolved ID and gives the download the normal
            // button object.
            var tempCard = m_DummyCard;
            ushort tempPOWBuff = CardInfo.POWPlusCnt; // 임시 스탯 저장을 위한 변수
            ushort tempTECBuff = CardInfo.TECPlusCnt;
            ushort cloverCnt = CardInfo.CloverCnt;
            tempCard.SetData(m_CollectionCardInfo.info.Col_Player_E, CardInfo.Lv, 0, 0, tempPOWBuff, tempTECBuff, CardInfo.PHYPlusCnt, CardInfo.SPDPlusCnt, 0, null, null, CardInfo.UpgradedValueCnt, CardInfo.LvBreakCnt, cloverCnt);

            m_FullSizeCard.CardInfo = m_DummyCard;
            m_FullSizeCard.UpdateNewTextureDownLoad(m_FullScreenCardBackNormalRadioBtn.gameObject);
        }
    }

    /// <summary>
    /// Disabling both the collider and the component makes the checkbox ignore taps; the child
    /// named "Label" is grayed to match.
    /// </summary>
    void SetEnableEvolutionRadioBtn(bool isEnable)
    {
        m_FullScreenCardBackEvolutionRadioBtn.collider.enabled = isEnable;
        m_FullScreenCardBackEvolutionRadioBtn.enabled = isEnable;
        m_FullScreenCardBackEvolutionRadioBtn.transform.Find("Label").GetComponent<UILabel>().color = isEnable ? Color.white : Color.gray;
    }

    void SetEnableNormalRadioBtn(bool isEnable)
    {
        m_FullScreenCardBackNormalRadioBtn.collider.enabled = isEnable;
        m_FullScreenCardBackNormalRadioBtn.enabled = isEnable;
        m_FullScreenCardBackNormalRadioBtn.transform.Find("Label").GetComponent<UILabel>().color = isEnable ? Color.white : Color.gray;
    }

    /// <summary>
    /// Enables the evolution toggle only for state 2 and checks the mode that matches the shown
    /// card: evolved when its ID equals the stored evolved ID. Without collection info, only normal
    /// mode is offered.
    /// </summary>
    void RefreshNormalEvolutionMode()
    {
        if (m_CollectionCardInfo != null) {
            SetEnableEvolutionRadioBtn(m_CollectionCardInfo.state == 2);

            if (CardInfo.ID == m_CollectionCardInfo.info.Col_Player_E) {
                m_FullScreenCardBackEvolutionRadioBtn.isChecked = true;
            } else {
                m_FullScreenCardBackNormalRadioBtn.isChecked = true;
            }
        } else {
            SetEnableEvolutionRadioBtn(false);
            m_FullScreenCardBackNormalRadioBtn.isChecked = true; // 진화 카드만 불러온 경우 이곳을 갱신해준다.
        }
    }

    void OnEnable()
    {
        Instance = this;
        AppBackButtonManager.Instance.AddObject(this);
    }

    /// <summary>
    /// Clears collection info, so the next full-screen view rebuilds or re-requests it. It also
    /// drops any pending card-lock reply, and stops and hides the special-character popup and its
    /// tweens so a scheduled close cannot fire while the popup is inactive.
    /// </summary>
    void OnDisable()
    {
        Instance = null;
        m_CollectionCardInfo = null;
        AppBackButtonManager.Instance.RemoveObject(this);
        SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_CARD_LOCK, this);
        CancelInvoke("CloseSpecialCharInfoPopup");
        m_SpecialCharInfoPopupObj.gameObject.SetActive(false);
        m_SpecialCharInfoPopupObj.GetComponent<TweenPosition>().enabled = false;
        m_SpecialCharInfoPopupObj.GetComponent<TweenAlpha>().enabled = false;
    }

    /// <summary>
    /// Rebuilds every stat on the stats tab. It recomputes the battle card, fills the character
    /// type and weather rows, layers skill, position and chain bonuses, updates the labels and
    /// board markers, and then places the evolution block under the player panel.
    /// </summary>
    void RenderStats()
    {
        var cardInfo = CardInfo;
        // The position bonus is reset and the game stats are recomputed before the card is loaded,
        // so bonuses from an earlier render or a pressed marker do not carry over.
        cardInfo.ResetPositionBonusInfo(); // 포지션 리셋
        cardInfo.CalcGameStats(); // 인벤의 카드 정보를 전투 정보에 적합하게 계산

        m_CardForCalcGameStat.data = cardInfo;
        // Init runs after data is assigned. The skill and bonus steps below add to this
        // initialized card.
        m_CardForCalcGameStat.Init(typeof(Player));

        // The lowercased Ch_Type name builds the text keys ui_character_type_info_<type> and
        // ui_character_type_info_<type>_spec.
        string chCharType = cardInfo.CharInfo.Ch_Type.ToString().ToLower();
        m_CharacterTypeIcon.spriteName = Singleton<ResourceManager>.Instance.GetChTypeIconSprName(cardInfo.CharInfo.Ch_Type);
        m_CharacterTypeTitleLabel.text = string.Format("[{0}] {1}",
            SingletonBehaviour<DBManager>.Instance.GetText(string.Format("ui_character_type_info_{0}", chCharType)),
            SingletonBehaviour<DBManager>.Instance.GetText(string.Format("ui_character_type_info_{0}_spec", chCharType)));

        StringBuilder sb = new StringBuilder();
        List<int> jobSkIDs = new List<int>();
        m_CardForCalcGameStat.InsertJobSkill(ref jobSkIDs);
        // Job skill descriptions are joined with newlines, and IDs the DB does not return are
        // skipped.
        foreach (int skilId in jobSkIDs) {
            Skill skillData = SingletonBehaviour<DBManager>.Instance.GetSkill(skilId);
            if (skillData != null) {
                if (sb.Length > 0) {
                    sb.Append('\n');
                }
                sb.Append(skillData.GetDescStr(cardInfo.Lv, 1));
            }
        }
        m_CharacterTypeDescLabel.text = sb.ToString();
        UIUtil.RepositionObjCenterY(m_CharacterTypeDescLabel.transform.parent, -2.5f);
        // The same icon and texts are copied into the "CharType" page of the special info popup,
        // which OnClickCharType opens.
        var targetTrans = m_SpecialCharInfoPopupObj.transform.Find("Content").Find("CharType");
        targetTrans.Find("Icon").GetComponent<UISprite>().spriteName = m_CharacterTypeIcon.spriteName;
        targetTrans.Find("TitleLabel").GetComponent<UILabel>().text = m_CharacterTypeTitleLabel.text;
        targetTrans.Find("DescLabel").GetComponent<UILabel>().text = m_CharacterTypeDescLabel.text;

        // 날씨 면역 정보 표시
        var showImmune = cardInfo.CharInfo.Ch_Weather_immune1 != 0;
        m_WeatherIcon.transform.parent.gameObject.SetActive(showImmune);
        if (showImmune) {
            m_WeatherIcon.spriteName = string.Format("weatherCon_{0}", cardInfo.CharInfo.Ch_Weather_immune1);
            m_WeatherImmuneLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(string.Format("sk_na_110000{0}", cardInfo.CharInfo.Ch_Weather_immune1));
        }

        // 하단의 스탯 정보를 cardInfo를 통해 갱신
        m_POWDisplayer.Display(cardInfo.POW, cardInfo.POWPlusCnt, cardInfo, NumValCalculator.CalcPOW, Singleton<ManagementManager>.Instance.GetIncValueByManager(cardInfo, eSKEFFECT.SK_Eff_IncAllPow));
        m_TECDisplayer.Display(cardInfo.TEC, cardInfo.TECPlusCnt, cardInfo, NumValCalculator.CalcTEC, Singleton<ManagementManager>.Instance.GetIncValueByManager(cardInfo, eSKEFFECT.SK_Eff_IncAllTec));
        m_PHYDisplayer.Display(cardInfo.PHY, cardInfo.PHYPlusCnt, cardInfo, NumValCalculator.CalcPHY, Singleton<ManagementManager>.Instance.GetIncValueByManager(cardInfo, eSKEFFECT.SK_Eff_IncAllPhy));
        m_SPDDisplayer.Display(cardInfo.SPD, cardInfo.SPDPlusCnt, cardInfo, NumValCalculator.CalcSPD, Singleton<ManagementManager>.Instance.GetIncValueByManager(cardInfo, eSKEFFECT.SK_Eff_IncAllSpd));

        // 특기에 따른 스탯 정보 갱신
        for (int i = 1; i < cardInfo.CharInfo.Skill_IDs.Length; i++) {
            var specalizeSkill = cardInfo.GetSpecializedSkill(i);
            if (specalizeSkill == null) {
                break;
            }
            int specalizeSkLv = cardInfo.GetSpecializeLv(i);
            ApplySkill(specalizeSkill, specalizeSkLv);
        }

        // Each skill of every equipped stone that has item info is passed at its level; ApplySkill
        // decides which ones change stats.
        for (int i = 0; i < m_SpiritStoneSlotList.Count; i++) {
            var stone = cardInfo.GetSpiritStone(i);
            if (stone != null && stone.ItemInfo != null) {
                var skillDatas = stone.SkillLevels;
                foreach (var skillData in skillDatas) {
                    ApplySkill(skillData.SkillData, skillData.Level);
                }
            }
        }

        // If the team formation view exists and the card belongs to the user, that view's
        // formation is used and chain effects are left unchanged. Otherwise chain effects are
        // reset and, only while the formation tab is showing, recomputed from the manager's
        // current formation.
        bool bCalcTeamFormation = MenuMain.instance != null && MenuMain.instance.teamformationView != null && cardInfo.CardOwner == eINVENCARD_OWN.USER;
        DefaultPositionBonused = null;
        TeamFormation teamFormation = null;
        if (bCalcTeamFormation) {
            teamFormation = MenuMain.instance.teamformationView.CurUserTeamFormation;
        } else {
            cardInfo.ResetChainEff();
            if (FormationTap.Instance != null && FormationTap.Instance.gameObject.activeSelf) {
                teamFormation = Singleton<TeamFormationManager>.Instance.CurTeamFormation;
            }
        }

        if (teamFormation != null) {
            eChPosition tfPos;
            int formationPos;
            teamFormation.GetFormationPosIdx(cardInfo, out tfPos, out formationPos);
            // A card not placed in the formation (position NONE or index -1) gets no position
            // bonus, so DefaultPositionBonused stays null.
            if (tfPos != eChPosition.NONE && formationPos != -1) {
                DefaultPositionBonused = cardInfo.CharInfo.GetPositionBonused(tfPos, formationPos);
                if (!bCalcTeamFormation) {
                    cardInfo.CalcChainEff(teamFormation);
                }
            }
        }

        // The formation bonus is stored on the card so SetGameStat colors the boosted labels;
        // releasing a pressed marker restores this same value.
        m_Card.SetPositionBonusInfo(DefaultPositionBonused); // 다시 리셋할 때 풀 스탯으로 보이도록 한다.
        SetGameStat();

        // Every marker is hidden first, so markers from a previously shown card do not remain.
        foreach (var dicElem in m_PositionPointDic.Values) {
            foreach (var bg in dicElem) {
                bg.SetActive(false);
            }
        }

        // Positions are read until the first NONE entry. The entry equal to Ch_PositionM gets the
        // main marker style and the rest get the sub style.
        foreach (var pos in cardInfo.CharInfo.Positions) {
            if (pos == eChExpertPosition.NONE) {
                break;
            }

            Position data = SingletonBehaviour<DBManager>.Instance.GetPosition(pos);
            SetPosition(data, m_PositionPointDic[data.positionH][data.positionW], pos == cardInfo.CharInfo.Ch_PositionM);
        }

        var charForumBtn = m_StatsContentObj.transform.Find("CharForumBtn").GetComponent<UIButton>();
        // The forum button is enabled only when the forum is allowed and the card is not an extra
        // card.
        charForumBtn.SetEnableWithLabel(m_bForumOpen && !InvenCard.IsExtraCardID(cardInfo.CharInfo.Ch_ID, cardInfo.CharInfo.Ch_Position, cardInfo.CharInfo.Ch_Element));

        // The shared evolution block is reparented here under the player panel, and in
        // RenderManager under the manager panel.
        m_EvolutionObjTrans.parent = m_EvolutionPlayerTrans;
        m_EvolutionObjTrans.localPosition = Vector3.zero;
        RenderEvolution();
    }

    /// <summary>
    /// Non-evolvable cards show only the "completed" mark when already evolved, then return.
    /// Evolvable cards hide that mark and continue.
    /// </summary>
    void RenderEvolution()
    {
        var cardInfo = CardInfo;
        m_EvolutionableObj.SetActive(cardInfo.CharInfo.IsEvolutionable);
        if (m_EvolutionableObj.activeSelf) {
            m_EvolutionCompletedObj.SetActive(false);
        } else {
            m_EvolutionCompletedObj.SetActive(cardInfo.CharInfo.IsEvolutioned);
            return;
        }

        // While a battle atlas is loaded, both evolution indicators are hidden and materials are
        // not checked.
        if (SingletonBehaviour<ThumbnailAtlasManager>.Instance.GetBattleAtlas() != null) {
            m_EvolutionableObj.SetActive(false);
            m_EvolutionCompletedObj.SetActive(false);
            return;
        }

        CheckAndRenderEvolutionMats();
        // A card counts as owned only when it has a nonzero handle that the inventory still
        // resolves; the same test recurs throughout this class.
        bool isOwn = (cardInfo.Handle != 0 && Singleton<Inventory>.Instance.GetCard(cardInfo.Handle) != null);
        var tweenAlpha = m_EvolutionBtn.tweenTarget.GetComponent<TweenAlpha>();
        tweenAlpha.alpha = 1.0f;
        tweenAlpha.enabled = false;
        m_EvolutionBtn.gameObject.SetActive(isOwn);
        if (isOwn) {
            // The button pulses only when HasEvolutionMats is exactly true and the gold covers the
            // cost. Otherwise it stays at full alpha without tweening.
            var lackGoldForEvol = SingletonBehaviour<PlayerAssetManager>.Instance.Gold < EvolutionGold;
            if (HasEvolutionMats == true && !lackGoldForEvol) {
                tweenAlpha.Reset();
                tweenAlpha.Play(true);
            }
        }
    }

    /// <summary>
    /// Fills the manager page: the active skill with its cool time, the passive from
    /// Skill_Talant_ID1, the evolution block and the story text.
    /// </summary>
    void RenderManager()
    {
        var cardInfo = CardInfo;
        // 능력치 패널
        var skillData = cardInfo.ActiveSkill;
        m_ActiveSkillInfo.SetSkill(skillData, cardInfo.Lv, 1, cardInfo.MainSkLv);
        var artCoolTime = NumValCalculator.CalcSkillCoolTime(skillData, 1);
        // The label is empty when the cool time is 0 or less; otherwise it shows "@" followed by
        // the formatted time.
        m_ActiveSkillCoolTimeLabel.text = artCoolTime > 0 ? string.Format("@{0}", UIUtil.ConvertToCoolTimeStr(artCoolTime)) : string.Empty;

        // 일단 패시브 스킬은 2개 이상 없다고 가정. 1회성 값이기 때문에 1회성 함수도 notinlist에서 참조하지 부적합.
        skillData = SingletonBehaviour<DBManager>.Instance.GetSkill(cardInfo.CharInfo.Skill_Talant_ID1);
        m_PassiveSkillInfo.SetSkill(skillData, cardInfo.Lv, cardInfo.ManagerPassiveSkLv);

        m_EvolutionObjTrans.parent = m_EvolutionManagerTrans;
        m_EvolutionObjTrans.localPosition = Vector3.zero;
        RenderEvolution();

        // 이야기 패널
        m_ManagerStoryScrollPanel.ResetPositionOrigin();
        m_ManagerStoryLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(cardInfo.CharInfo.Ch_Story_Symbol);
        // Adds a widget collider to the story label's parent, so the scroll panel can receive
        // drags on it.
        NGUITools.AddWidgetCollider(m_ManagerStoryLabel.transform.parent.gameObject);
    }

    /// <summary>
    /// Null until CheckAndRenderEvolutionMats runs after an Open. False if any checked slot lacks
    /// material; true otherwise, including when no slot needs a material.
    /// </summary>
    bool? HasEvolutionMats {
        get {
            if (m_HasMatCard == null) {
                return null;
            }

            foreach (var hasCard in m_HasMatCard) {
                if (hasCard == false) {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Setting the cost also writes its comma-formatted value to the gold label.
    /// </summary>
    int EvolutionGold {
        get { return m_EvolutionGold; }
        set {
            m_EvolutionGold = value;
            m_EvolutionGoldLabel.text = UIUtil.ConvertToNumStrWithComma(value);
        }
    }

    /// <summary>
    /// Runs once per Open: the null check turns later calls into no-ops until Open clears
    /// m_HasMatCard.
    /// </summary>
    void CheckAndRenderEvolutionMats()
    {
        if (HasEvolutionMats != null) {
            return;
        }

        var evolutionData = SingletonBehaviour<DBManager>.Instance.GetEvolution(CardInfo.CharInfo.Ch_Evolution1);

        m_MatCards.Clear();
        EvolutionGold = evolutionData.Evol_Cost; // 진화 골드 비용 갱신

        bool isOwn = (CardInfo.Handle != 0 && Singleton<Inventory>.Instance.GetCard(CardInfo.Handle) != null);
        // Formats a slot's count. Owned cards show the current count, capped at 99, over the
        // needed count: cur 120 and need 3 gives "[FFFFFF]99[-]/3". Unowned cards show only "3".
        // The label pulses only when the card is owned and the current count meets the need.
        Action<CardListUIContentCopy, int, int> pln = delegate (CardListUIContentCopy c, int cur, int need) {
            c.PrintText(isOwn ? string.Format("[FFFFFF]{0}[-]/{1}", cur > 99 ? 99 : cur, need) : need.ToString());
            TweenAlpha tweenAlpha = c.m_TextLabel.GetComponent<TweenAlpha>();
            if (isOwn && cur >= need) {
                tweenAlpha.Play(true);
                tweenAlpha.Reset();
            } else {
                tweenAlpha.alpha = tweenAlpha.from;
                tweenAlpha.enabled = false;
            }
        };
        
        m_HasMatCard = new List<bool>();
        // A list holding only the shown card, handed to the inventory lookup together with the
        // material ID.
        List<InvenCard> v = new List<InvenCard>();
        v.Add(CardInfo);

        for (int i = 0; i < m_MatContents.Count; i++) {
            var content = m_MatContents[i];
            // Slots beyond the evolution's material lists read as code 0 or count 0. They are
            // cleared without adding a flag to m_HasMatCard.
            int reqMatCode = evolutionData.Evol_Materials.Count > i ? evolutionData.Evol_Materials[i] : 0;
            int reqMatCnt = evolutionData.Evol_Material_counts.Count > i ? evolutionData.Evol_Material_counts[i] : 0;
            if (reqMatCode == 0 || reqMatCnt == 0) {
                content.CardInfo = null;
            } else {
                List<InvenCard> cardsList = null;
                bool isEnough = false;
                // 검색 중에 사용중이 아닌 카드만 리스트에 담아 둠.
                List<InvenCard> canutiliCardsList = new List<InvenCard>();
                if (isOwn) {
                    cardsList = Singleton<Inventory>.Instance.GetCardsByID(reqMatCode, v);
                    isEnough = cardsList.Count >= reqMatCnt;
                    foreach (var invenCard in cardsList) {
                        // Manager cards count as in use when the management manager uses them;
                        // other cards count as in use when they sit in any formation. Only unused
                        // cards can be consumed.
                        bool isInUse = invenCard.CharInfo.Ch_Position.IsManager() ? Singleton<ManagementManager>.Instance.IsCardUsing(invenCard) : Singleton<TeamFormationManager>.Instance.HasCardAtAnyFormation(invenCard);
                        if (!isInUse) {
                            canutiliCardsList.Add(invenCard);
                        }
                    }
                    // There are enough cards in total but too few unused ones: a placeholder for
                    // the material is shown grayed out as deployed.
                    if (isEnough == true) {
                        if (canutiliCardsList.Count >= reqMatCnt) {
                            // Takes the first reqMatCnt unused cards; the slot then displays the
                            // last card added.
                            for (int mi = 0; mi < reqMatCnt; mi++) {
                                m_MatCards.Add(canutiliCardsList[mi]);
                            }
                            var lastCard = m_MatCards[m_MatCards.Count - 1];
                            content.CardInfo = lastCard;
                            content.IsFictional = false;
                            pln(content, canutiliCardsList.Count, reqMatCnt);
                            m_HasMatCard.Add(true);
                        } else {
                            content.CardInfo = new InvenCard(0, reqMatCode);
                            content.IsFictional = true;
                            content.IsDeployed = true; // 출전중인 카드로 처리하여 흑백으로 보이도록 한다.
                            pln(content, canutiliCardsList.Count, reqMatCnt);
                            m_HasMatCard.Add(false);
                        }
                    }
                }
                // Covers unowned popups and owned cards with too few copies overall. The count
                // shown is the number of unused cards found, which is 0 when the card is unowned.
                if (!isEnough) {
                    content.CardInfo = new InvenCard(0, reqMatCode);
                    content.IsFictional = true;
                    pln(content, canutiliCardsList.Count, reqMatCnt);
                    m_HasMatCard.Add(false);
                }
            }
        }
    }

    void OnClickEvolutionBtn()
    {
        // The evolution popup gets the chosen materials, the per-slot flags and whether gold is
        // short. The high-res texture is released only if the popup actually opened.
        bool isOpened = m_EvolutionPopup.Open(CardInfo, m_MatCards, m_HasMatCard, SingletonBehaviour<PlayerAssetManager>.Instance.Gold < EvolutionGold);
        if (isOpened) {
            m_FullSizeCard.HighImgTextureClear();
        }
    }
    #endregion

    #region Skill
    void RenderSkill()
    {
        var cardInfo = CardInfo;

        // 기본 특기
        m_AceEffNameLabel.text = cardInfo.AceSkill != null ? string.Format("[{0}] {1}", SingletonBehaviour<DBManager>.Instance.GetText("ui_method_ace_title"), SingletonBehaviour<DBManager>.Instance.GetText(cardInfo.AceSkill.Sk_na_id_Symbol)) : string.Empty;
        m_AceEffDescLabel.text = cardInfo.AceSkill != null ? cardInfo.AceSkill.GetDescStr(cardInfo.Lv, 1) : string.Empty;
        m_AceEffNotExistLabel.gameObject.SetActive(cardInfo.AceSkill == null);

        // 특기 보유 정보
        m_CurSkFocusedObj = null;
        int idx = 0;
        bool setCurSkInfo = false;
        // Slots are filled by index, and the first slot holding a skill is clicked so the detail
        // strip starts on it. If no slot has a skill, the strip, the popup button and the spin
        // effect stay hidden.
        foreach (var slot in m_SpecializeSlots) {
            slot.SetData(cardInfo.GetSpecializedSkill(idx), cardInfo.GetSpecializeLv(idx), cardInfo.Lv, false);
            if (!setCurSkInfo && slot.SkillInfo != null) {
                setCurSkInfo = true;
                slot.OnClick();
            }
            ++idx;
        }

        m_CurSkObj.SetActive(setCurSkInfo);
        m_OpenSpecializePopupBtn.gameObject.SetActive(setCurSkInfo);
        m_CurSkSpinEffObj.SetActive(setCurSkInfo);
        
        bool isOwn = (cardInfo.Handle != 0 && Singleton<Inventory>.Instance.GetCard(cardInfo.Handle) != null);
        // The popup button is visible whenever a skill exists, but it is enabled only for owned
        // cards.
        m_OpenSpecializePopupBtn.SetEnableWithLabel(isOwn);

        // Restarts every tween under the left/right arrow objects, so the arrows animate from the
        // start each time the tab renders.
        foreach (var arrows in m_LeftRightArrowObjs) {
            foreach (var arrow in arrows.GetComponentsInChildren<UITweener>()) {
                arrow.Play(true);
                arrow.Reset();
            }
        }
    }

    private int GetCurSkFocusedObjIdx()
    {
        // -1 means nothing is focused. Entries of m_CurSkInfoList must be named by index ("0", "1"
        // and so on), otherwise int.Parse throws.
        return m_CurSkFocusedObj != null ? int.Parse(m_CurSkFocusedObj.name) : -1; // 말단 오브젝트에 위치 인덱스를 저장하도록 한다.
    }

    void OnCurSkDragFinished()
    {
        int curIdx = GetCurSkFocusedObjIdx();
        if (curIdx != -1) {
            // After a drag, the grid snaps to a new focus, and the flags tell Adjust whether the
            // current entry is first or last. Example: with 4 entries focused at 3, curIdx < 1 is
            // false and 3 + 1 >= 4 is true.
            m_CurSkFocusedObj = m_CurSkGrid.Adjust(false,
                new AdjustCriterionInfo(m_CurSkFocusedObj, 50f, (curIdx < 1), (curIdx + 1 >= m_CurSkInfoList.Count)));
        }
    }

    void OnCurSkLeftClick()
    {
        int curIdx = GetCurSkFocusedObjIdx();
        // Moving left happens only from index 1 or more; moving right only when not on the last
        // entry. Both animate the new focus.
        if (curIdx > 0) {
            m_CurSkFocusedObj = m_CurSkInfoList[curIdx - 1].gameObject;
            m_CurSkGrid.SetFocus(m_CurSkFocusedObj, true);
        }
    }

    void OnCurSkRightClick()
    {
        int curIdx = GetCurSkFocusedObjIdx();
        if (curIdx != -1 && curIdx < m_CurSkInfoList.Count - 1) {
            m_CurSkFocusedObj = m_CurSkInfoList[curIdx + 1].gameObject;
            m_CurSkGrid.SetFocus(m_CurSkFocusedObj, true);
        }
    }

    /// <summary>
    /// Moves the spin effect onto the clicked slot and shows only the arrow for that slot index. It
    /// then fills entry i of the detail strip with the slot's skill at level i and focuses, without
    /// animation, the entry at the slot's current skill level, so SkLv must be below the entry
    /// count.
    /// </summary>
    void OnClickSpecializeSlot(SpecializeSlotBehaviour slot, int idx)
    {
        if (slot.SkillInfo == null) {
            return;
        }
        m_CurSkSpinEffObj.transform.parent = slot.transform;
        m_CurSkSpinEffObj.transform.localPosition = Vector3.zero;
        m_CurSkSpinEffObj.SetActive(true);

        for (int i = 0; i < m_CurSkArrowObjs.Count; i++) {
            m_CurSkArrowObjs[i].SetActive(i == idx);
        }

        for (int i = 0; i < m_CurSkInfoList.Count; i++) {
            m_CurSkInfoList[i].SetSkill(slot.SkillInfo, slot.CardLv, i);
        }

        m_CurSkFocusedObj = m_CurSkInfoList[slot.SkLv].gameObject;
        m_CurSkGrid.SetFocus(m_CurSkFocusedObj, false);
    }
    #endregion

    #region SpiritStone
    void RenderSpiritStone()
    {
        var cardInfo = CardInfo;

        // Non-owned cards get unclickable slots with equip buttons reset. The option buttons need
        // both ownership and a stone manage screen.
        bool isOwn = (cardInfo.Handle != 0 && Singleton<Inventory>.Instance.GetCard(cardInfo.Handle) != null);
        RefreshSpiritStone(bUpdateSpiritStonePopup: false);
        foreach (var slot in m_SpiritStoneSlotList) {
            slot.collider.enabled = isOwn;
            if (!isOwn) {
                slot.SetEquipBtnState(false);
            }
        }
        m_SpiritOptBtns.SetActive(isOwn && m_SpiritManageMain != null);
    }
    #endregion

    #region Story
    void RenderStory()
    {
        var cardInfo = CardInfo;

        // 프로퍼티 상단 랜더링
        SetProperty(m_SexPropertyObj, Singleton<ResourceManager>.Instance.GetChGenderIconSprName(cardInfo.CharInfo.Ch_Gender), Singleton<ResourceManager>.Instance.GetChGenderText(cardInfo.CharInfo.Ch_Gender));

        string teamText = Singleton<ResourceManager>.Instance.GetChTeamText(cardInfo.CharInfo.Ch_Team_ID_Enum);
        // For non-special cards, the collection team name, when the DB has one, is appended after
        // a slash, for example "Team / Collection".
        if (cardInfo.CharInfo.Ch_Sorttype_Enum != eChSortType.SPECIAL_CARD) {
            string collectionTeamName = SingletonBehaviour<DBManager>.Instance.GetCollectionTeamName(cardInfo.CharInfo.Ch_Number);
            if (!string.IsNullOrEmpty(collectionTeamName)) {
                teamText = string.Format("{0} / {1}", teamText, collectionTeamName);
            }
        }
        SetProperty(m_TeamPropertyObj, Singleton<ResourceManager>.Instance.GetChTeamEmblemSprName(cardInfo.CharInfo.Ch_Team_ID_Enum), teamText);

        // 선수 이야기 랜더링
        m_StoryScrollPanel.ResetPositionOrigin();
        m_StoryLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(cardInfo.CharInfo.Ch_Story_Symbol);
        NGUITools.AddWidgetCollider(m_StoryLabel.transform.parent.gameObject);
        // Here, unlike the other tabs, the caller's isOwned flag also counts as ownership.
        bool isOwn = (cardInfo.Handle != 0 && Singleton<Inventory>.Instance.GetCard(cardInfo.Handle) != null) || m_IsOwned;

        // The chain section is hidden when the character has no chain data. Unowned cards get a
        // fresh all-false array sized to m_ChainItems; owned data is indexed by the same
        // positions, so it needs at least that many entries.
        var charChain = SingletonBehaviour<DBManager>.Instance.GetCharacterCh(cardInfo.CharInfo.Ch_Chain_Id);
        m_ChainItems[0].transform.parent.gameObject.SetActive(charChain != null);
        if (charChain != null) {
            // 현재 카드의 체인 활성화 정보를 받아온다.
            bool[] chainActiveInfo = isOwn ? Singleton<CharChainManager>.Instance.GetData(cardInfo.CharInfo.Ch_Number) : new bool[m_ChainItems.Count];
            for (int i = 0; i < m_ChainItems.Count; i++) {
                // Chain items are numbered from 1, so item i gets link number i + 1.
                m_ChainItems[i].SetData(cardInfo.CharInfo, (byte)(i + 1), chainActiveInfo[i], isOwn);
            }
        }

        // 카드 획득루트 정보 표시
        m_AcquisitionRouteLabel.text = cardInfo.CharInfo.GetAcquisitionText();
    }
    #endregion

    #region Methods
    #region Open Card Info Popup
    /// <summary>
    /// A null card is ignored. Otherwise it resets per-open state, decides mute, optionally plays
    /// the entrance, activates the object, fills the common level labels, and renders the manager
    /// page or the active player tab, followed by credits, affection, special-character and clover
    /// info.
    /// </summary>
    public void Open(InvenCard card, bool isNew = false, bool bDoOpenPerform = true, CardListUI cardListUI = null, bool bMute = false, bool bHideIllustCv = false, bool bNoticeIfMute = true, bool isOwned = false, bool bForumOpen = true)
    {
        if (card == null) {
            return;
        }
        // Re-enabled here because the animated close disables it to block repeated taps.
        m_CloseBtn.isEnabled = true; // 뒤로가기 버튼 연속 클릭 범위가 넓어 생긴 에러로 예외처리 수정. 전체화면카드 전환 시 이벤트 게이트

        // Clearing the material state makes the next RenderEvolution recheck materials for the new
        // card.
        m_HasMatCard = null;
        m_MatCards.Clear();

        m_bForumOpen = bForumOpen;
        m_PossiblePlayMentSound = true;

        m_NullSound = false;
        // No sound ID forces mute. Muting with bNoticeIfMute false also silences the button;
        // muting with the notice allowed leaves the button active so it can show why.
        if (card.CharInfo.Ch_Sound_ID == 0) {
            m_NullSound = true;
            bMute = true;
        }
        if (bMute && !bNoticeIfMute) {
            m_NullSound = true;
        }

        // A refresh without entrance on a list-opened popup updates the list item's remaining
        // specialization points and keeps the previous list UI. Otherwise the given list UI,
        // possibly null, replaces it.
        if (!bDoOpenPerform && m_CardListUI != null) {
            if (card.CardListRenderData.TargetContent != null) {
                card.CardListRenderData.TargetContent.PrintRemainSpecializePoint(); // CardInfoPopup.Open()을 통해 카드 정보가 갱신되는 경우에 한해 갱신
            }
        } else {
            m_CardListUI = cardListUI;
        }

        m_IsOwned = isOwned;
        m_Card = card;

        bool isManager = card.CharInfo.Ch_Position.IsManager();
        // The index is reset while the list is still set, so it lands on 0. Muting then nulls the
        // list, which OnClickPlayVoiceBtn treats as "show the notice".
        PlayVoiceFuncList = isManager ? m_PlayManagerVoiceFuncList : m_PlayPlayerVoiceFuncList;
        PlayVoiceIdx = 0;
        m_PlayVoiceBtn.tweenTarget.GetComponent<UISprite>().spriteName = bMute ? "card_btn_speaker_dis" : "card_btn_speaker";
        if (bMute) {
            PlayVoiceFuncList = null;
        }

        if (bDoOpenPerform) {
            // 카드가 날아온다던가 날아가는 연출 Perform 트윈 실행
            foreach (var panelObj in m_AlphaPanelObjs) {
                // Begin fades each panel to 1 over 0.3 s. Forcing from and alpha to 0.01 makes the
                // fade start almost transparent even if the panel was already visible.
                var panelAlpha = TweenAlpha.Begin(panelObj, 0.3f, 1.0f);
                panelAlpha.from = 0.01f;
                panelAlpha.alpha = 0.01f;
            }

            var tweenPos = m_FullSizeCard.GetComponent<TweenPosition>();
            // Clearing onFinished keeps a leftover close handler from deactivating the popup when
            // the fly-in ends.
            tweenPos.onFinished = null;
            tweenPos.position = tweenPos.from;
            tweenPos.Play(true);
            tweenPos.Reset();

            m_FullSizeCard.IsNew = isNew;

        }
        // Activated before the rest of the refresh, so OnEnable registers Instance and the back
        // button, and the tab content renders while active.
        gameObject.SetActive(true);
        RefreshFavoriteBtnSpr();

        m_FullSizeCard.CardInfo = card;

        // Update Common Labels
        m_CurLvLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_level"), card.Lv); ;
        m_MaxLvLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_maxlevel"), card.CurMaxLv);
        // At max level the remaining experience shows 0; otherwise it shows ReqExp minus Exp.
        m_ReqExpLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_nextlevel"), card.IsMaxLv ? 0 : card.ReqExp - card.Exp); ;
        m_ExpProgressBar.sliderValue = card.ExpRate;
        m_LimitBreak.SetLimitBreakCnt(card.LimitBreakCnt);

        // Update Radio Buttons
        if (isManager) {
            // Managers get no radio tabs: only the "Manager" child stays active and its page is
            // rendered directly.
            m_RadioBtnsRootObj.SetActive(false);
            UIUtil.ActivateChildWithName(m_ManagerContentObj.transform.parent, "Manager");
            RenderManager();
        } else {
            m_RadioBtnsRootObj.SetActive(true);
            m_ManagerContentObj.SetActive(false);
            // On entrance, a started stats tab is either re-rendered directly when already checked
            // or checked, which fires its handler. Without entrance, the handler of whichever tab
            // is checked runs again, so the current tab refreshes for the new data.
            if (bDoOpenPerform) {
                var radioStatsBtn = m_StatsRadioBtn;
                if (radioStatsBtn.isStarted) {
                    if (radioStatsBtn.isChecked) {
                        OnActivateStats(true);
                    } else {
                        radioStatsBtn.isChecked = true;
                    }
                }
            } else {
                foreach (var radioBtn in m_StatsRadioBtn.radioButtonRoot.GetComponentsInChildren<UICheckbox>()) {
                    if (radioBtn.isChecked) {
                        if (radioBtn.onStateChange != null) {
                            radioBtn.onStateChange(true);
                        }
                        break;
                    }
                }
            }
            bool isOwn = (card.Handle != 0 && Singleton<Inventory>.Instance.GetCard(card.Handle) != null);
            // Specialization notices appear only for owned cards that can specialize further,
            // showing the remaining points.
            if (isOwn) {
                foreach (var notice in m_NoticeSpecializePoints) {
                    notice.SetActive(card.IsCanSpecializeMore);
                    if (notice.activeSelf) {
                        notice.transform.Find("Label").GetComponent<UILabel>().text = card.CurRemainSpecializePoint.ToString();
                    }
                }
            } else {
                foreach (var notice in m_NoticeSpecializePoints) {
                    notice.SetActive(false);
                }
            }
        }

        // Update Illust
        if (Singleton<OptionManager>.Instance.Language == eLanguage.ko) {
            m_FullScreenCardBackILLUSTLabel.transform.parent.gameObject.SetActive(true);
            m_FullScreenCardBackCVLabel.transform.parent.gameObject.SetActive(true);
            m_FullScreenCardBackILLUSTLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(bHideIllustCv ? new Symbol("ui_ch_title_info_hidden") : card.CharInfo.Ch_Illust_Symbol);
            m_FullScreenCardBackCVLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(bHideIllustCv ? new Symbol("ui_ch_title_info_hidden") : card.CharInfo.Ch_Cv_Symbol);
        } else {
            m_FullScreenCardBackILLUSTLabel.transform.parent.gameObject.SetActive(false);
            m_FullScreenCardBackCVLabel.transform.parent.gameObject.SetActive(false);
        }

        // Update TeamAffection
        SetTeamAffectionInfo();

        // 집사, 매니저 특수 설명
        m_SpecialCharBtnObj.SetActive(card.CharInfo.IsSpecial || card.CharInfo.IsLegend);
        if (m_SpecialCharBtnObj.activeSelf) {
            var tempTrans = m_SpecialCharInfoPopupObj.transform.Find("Content").Find("Special");
            if (card.CharInfo.IsSpecial) {
                m_SpecialCharBtnObj.transform.Find("Background").GetComponent<UISprite>().spriteName = "spacial_icon";

                tempTrans.Find("Icon").GetComponent<UISprite>().spriteName = "spacial_icon";
                tempTrans.Find("TitleLabel").GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_title_special_title");
                tempTrans.Find("DescLabel0").GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_title_special_material");
                tempTrans.Find("DescLabel1").GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_title_special_sell");
                tempTrans.Find("DescLabel2").GetComponent<UILabel>().text = string.Empty;

                if (PlayerPrefs.GetInt("ViewSpecialCharInfo", 0) == 0) {
                    OpenSpecialCharInfoPopup(false);
                    PlayerPrefs.SetInt("ViewSpecialCharInfo", 1);
                }
            } else if (card.CharInfo.IsLegend) {
                m_SpecialCharBtnObj.transform.Find("Background").GetComponent<UISprite>().spriteName = "legend_icon";

                tempTrans.Find("Icon").GetComponent<UISprite>().spriteName = "legend_icon";
                tempTrans.Find("TitleLabel").GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_title_legend_title");
                tempTrans.Find("DescLabel0").GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_title_legend_leading");
                tempTrans.Find("DescLabel1").GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_title_legend_performance");
                tempTrans.Find("DescLabel2").GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_title_legend_hard");

                if (PlayerPrefs.GetInt("ViewLegendCharInfo", 0) == 0) {
                    OpenSpecialCharInfoPopup(false);
                    PlayerPrefs.SetInt("ViewLegendCharInfo", 1);
                }
            }
        }

        // The clover button appears only for cards with at least one clover and shows the count.
        m_CloverBtnObj.SetActive((card.CloverCnt > 0));
        if (m_CloverBtnObj.activeSelf) {
            m_CloverLabel.text = card.CloverCnt.ToString();
        }
    }

    /// <summary>
    /// Only passive or item skills at level 1 or higher, with target section 1 and condition 2, get
    /// through. A temporary CardSkill built on m_CardForCalcGameStat then runs each effect at skLv,
    /// which changes the stats SetGameStat reads.
    /// </summary>
    void ApplySkill(Skill skillInfo, int skLv)
    {
        if (skillInfo == null) {
            return;
        }
        if (!(skillInfo.Sk_Type == eSkType.passive || skillInfo.Sk_Type == eSkType.item)
            || skLv < 1 || skillInfo.Sk_Target_Section != 1 || skillInfo.Sk_condition1 != 2) { // 팀 제한, 패시브/아이템 제한, 레벨 제한, 타겟 섹션 제한, 주인공 제한
            return;
        }

        CardSkill cs = new CardSkill();
        cs.CreatePassiveSkill(m_CardForCalcGameStat, skillInfo, null);
        for (int i = 0; i < cs.SkillEffectList.Count; i++) {
            cs.SkillEffectList[i].ExecuteSkillEffect(cs, i, skLv);
        }
    }
    #endregion

    #region FavoriteBtn
    void RefreshFavoriteBtnSpr()
    {
        // The favorite button is shown only for cards the inventory resolves; Favorite 0 shows the
        // "off" sprite and any other value the "on" sprite.
        if (m_Card != null && m_Card.Handle != 0 && Singleton<Inventory>.Instance.GetCard(m_Card.Handle) != null) {
            m_FavoriteBtnObj.SetActive(true);
            m_FavoriteBtnObj.GetComponentInChildren<UISprite>().spriteName = m_Card.Favorite == 0 ? "icon_like_off" : "icon_like_on";
        } else {
            m_FavoriteBtnObj.SetActive(false);
        }
    }

    void OnClickFavoriteBtn()
    {
        // The receiver is registered before sending, so the reply cannot arrive unheard. The
        // request asks for the opposite state: Favorite 1 sends false, anything else sends true.
        SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_CARD_LOCK, this);

        CS_CardLock cp = new CS_CardLock();
        cp.card_sid = CardInfo.Handle;
        cp.iFavorite = CardInfo.Favorite == 1 ? false : true;

        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(cp);
    }
    #endregion
    #endregion
    #region OnRecv Methods
    void OnRecv_SC_CardLock(SC_CardLock msg)
    {
        // Deregisters first, so later card-lock replies do not reach this popup. Any nonzero
        // result leaves the flag unchanged.
        SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_CARD_LOCK, this);

        if (msg.result != 0) {
            return;
        }

        // XOR flips the local flag (0 to 1, 1 to 0) to match the server, and then the button, the
        // list item and the card manage screen are refreshed.
        m_Card.Favorite ^= 1;
        RefreshFavoriteBtnSpr();
        if (m_CardListUI != null) {
            // 카드가 표시된 서브 UI 모두 덮어씌우기
            if (m_Card.CardListRenderData.TargetContent != null) {
                m_Card.CardListRenderData.TargetContent.RefreshFavoriteIcon();
            }
        }
        if (CardManageMain.Instance != null) {
            CardManageMain.Instance.OnRefreshFavorite();
        }
    }
    #endregion
    #region Position
    void SetGameStat()
    {
        // Stats that vary with position get the color prefix and blink when their bonus is
        // positive. Attack, speed, critical chance, defence, HP and reflexes add the chain bonus;
        // steal, pass and recovery use only the position bonus.
        Position posObj = m_Card.PositionBonusInfo.GetSafeInstance();
        // 포지션 능력치 가변
        var chainEffect = m_Card.ChainEffBonusInfo;
        m_AttackLabel.text = string.Format("{0}{1}", posObj.ATK + chainEffect.ATK > 0 ? m_StatBuffColor : string.Empty, m_CardForCalcGameStat.ATK);
        m_StealLabel.text = string.Format("{0}{1}", posObj.STEAL > 0 ? m_StatBuffColor : string.Empty, m_CardForCalcGameStat.STEAL);
        m_PassLabel.text = string.Format("{0}{1}", posObj.PASS > 0 ? m_StatBuffColor : string.Empty, m_CardForCalcGameStat.PASS);
        m_ActionSpeedLabel.text = string.Format("{0}{1}", posObj.SPD + chainEffect.SPD > 0 ? m_StatBuffColor : string.Empty, m_CardForCalcGameStat.ActionSpeed);
        m_CriticalChanceLabel.text = string.Format("{0}{1:f1}%", posObj.SWIFT + chainEffect.SWIFT > 0 ? m_StatBuffColor : string.Empty, m_CardForCalcGameStat.CriticalChance * 100f);
        // Critical damage is a base of 0.5 plus PlusCritical, shown as a percentage: PlusCritical
        // 0.25 shows "75.0%".
        m_CriticalDamageLabel.text = string.Format("{0:f1}%", (0.5f + m_CardForCalcGameStat.PlusCritical) * 100f);
        m_DefenceLabel.text = string.Format("{0}{1}", posObj.DEF + chainEffect.DEF > 0 ? m_StatBuffColor : string.Empty, m_CardForCalcGameStat.DEF);
        m_HitPointLabel.text = string.Format("{0}{1}", posObj.HP + chainEffect.HP > 0 ? m_StatBuffColor : string.Empty, (int)m_CardForCalcGameStat.MaxHP);
        // Reflexes are CounterChance times 1000, truncated: 0.0425 shows 42.
        m_ReflexesLabel.text = string.Format("{0}{1}", posObj.COUNTER + chainEffect.COUNTER > 0 ? m_StatBuffColor : string.Empty, (int)(m_CardForCalcGameStat.CounterChance * 1000f));
        m_RecoveryLabel.text = string.Format("{0}{1:f2}", posObj.MENTAL > 0 ? m_StatBuffColor : string.Empty, m_CardForCalcGameStat.Mental);
        // 포지션 능력치 고정
        m_CounterResistLabel.text = string.Format("{0:f1}%", m_CardForCalcGameStat.RateCounterResist * 100f);
        m_CriticalResistLabel.text = string.Format("{0:f1}%", m_CardForCalcGameStat.RateCriticalResist * 100f);
        m_DecDamageLabel.text = string.Format("{0:f1}%", m_CardForCalcGameStat.GetRateDamage() * 100f);
        m_PenetrationLabel.text = string.Format("{0:f1}%", m_CardForCalcGameStat.RatePenetration * 100f);

        CheckflickerGameStat(m_AttackLabel, posObj.ATK + chainEffect.ATK);
        CheckflickerGameStat(m_StealLabel, posObj.STEAL);
        CheckflickerGameStat(m_PassLabel, posObj.PASS);
        CheckflickerGameStat(m_ActionSpeedLabel, posObj.SPD + chainEffect.SPD);
        CheckflickerGameStat(m_DefenceLabel, posObj.DEF + chainEffect.DEF);
        CheckflickerGameStat(m_HitPointLabel, posObj.HP + chainEffect.HP);
        CheckflickerGameStat(m_CriticalChanceLabel, posObj.SWIFT + chainEffect.SWIFT);
        CheckflickerGameStat(m_ReflexesLabel, posObj.COUNTER + chainEffect.COUNTER);
        CheckflickerGameStat(m_RecoveryLabel, posObj.MENTAL);
    }
    /// <summary>
    /// A positive bonus restarts the label's alpha tween so it blinks. Otherwise the label is held
    /// at full alpha with the tween stopped.
    /// </summary>
    void CheckflickerGameStat(UILabel statLabel, float bonus)
    {
        var tweenAlpha = statLabel.GetComponent<TweenAlpha>();
        if (bonus > 0) {
            tweenAlpha.Play(true);
            tweenAlpha.Reset();
        } else {
            tweenAlpha.alpha = 1.0f;
            tweenAlpha.enabled = false;
        }
    }

    void SetPosition(Position posInfo, GameObject targetObj, bool isMainPos)
    {
        // A null position leaves the marker hidden, as RenderStats hid it beforehand.
        if (posInfo == null)
            return;

        targetObj.SetActive(true);
        targetObj.GetComponentInChildren<UISprite>().spriteName = isMainPos ? "CV_soccerBoard_point_main" : "CV_soccerBoard_point_sub";
        var posLabel = targetObj.GetComponentInChildren<UILabel>();
        // The main position label is orange (254,99,0) and a sub position label is gold
        // (215,186,70); both are divided by 255 to get 0..1 color values.
        posLabel.color = isMainPos ? new Color(254.0f, 99.0f, 0f, 255.0f) / 255.0f : new Color(215.0f, 186.0f, 70.0f, 255.0f) / 255.0f;
        posLabel.text = posInfo.position.ToString();
    }
    /// <summary>
    /// Pressing a marker previews the stats with that position's bonus. The label text, which
    /// SetPosition set from the enum, is parsed back, so Enum.Parse throws if that text is not an
    /// eChExpertPosition name.
    /// </summary>
    void OnPressPositionPoint(GameObject obj)
    {
        var pos = (eChExpertPosition)System.Enum.Parse(typeof(eChExpertPosition), obj.GetComponentInChildren<UILabel>().text);
        m_Card.SetPositionBonusInfo(SingletonBehaviour<DBManager>.Instance.GetPosition(pos));
        SetGameStat();
    }

    /// <summary>
    /// Releasing a marker restores the formation bonus, which is null when the card is not placed.
    /// </summary>
    void OnReleasePositionPoint(GameObject obj)
    {
        m_Card.SetPositionBonusInfo(DefaultPositionBonused);
        SetGameStat();
    }

    void OnClickOpenSpecializePopupBtn()
    {
        m_SpecializePopup.Open(m_Card);
    }

    void SetProperty(GameObject targetObj, string sprName, string txt)
    {
        // The target must have children named IconSprite and TextLabel.
        targetObj.transform.FindChild("IconSprite").GetComponent<UISprite>().spriteName = sprName;
        targetObj.transform.FindChild("TextLabel").GetComponent<UILabel>().text = txt;
    }
    #endregion
    #region Events
    void OnClickPlayVoiceBtn()
    {
        // The guards run in order: silent button, muted notice, then the one-second cooldown. When
        // voice sound is off, the popup still plays the voice after spawning the reminder.
        if (m_NullSound) {
            return;
        }

        if (PlayVoiceFuncList == null) {
            m_MsgBoxNotice.Open(null, "ui_collection_none_card_title", "ui_collection_none_card", null);
            return;
        }

        if (!m_PossiblePlayMentSound)
            return;

        if (!Singleton<OptionManager>.Instance.SndMentOn && !Singleton<OptionManager>.Instance.IsDontShowMentSoundPopupLastSee) {
            var ob = Instantiate(PrefabMentSoundPopup) as GameObject;

            ob.transform.parent = transform;
            ob.transform.localScale = Vector3.one;
            ob.transform.localPosition = Vector3.back * 100.0f;
        }

        m_PossiblePlayMentSound = false;
        StartCoroutine(PossiblePlaySoundDelay());

        // Plays the current voice for the ID of the card on the full-size view, which in
        // full-screen mode is the dummy card, then moves to the next voice, wrapping to 0.
        PlayVoiceFuncList[PlayVoiceIdx](m_FullSizeCard.CardInfo.ID);
        ++PlayVoiceIdx;
    }
    IEnumerator PossiblePlaySoundDelay()
    {
        yield return new WaitForSeconds(1.0f);

        m_PossiblePlayMentSound = true;
    }

    void OnClickStatInfoBtn()
    {
        m_StatInfoPopupObj.SetActive(true);
    }

    void OnClickStatInfoPopup()
    {
        m_StatInfoPopupObj.SetActive(false);
    }

    void OnClickPrismSlotInfoBtn()
    {
        m_PrismSlotInfoPopupObj.SetActive(true);
    }

    void OnClickPrismSlotPopup()
    {
        m_PrismSlotInfoPopupObj.SetActive(false);
    }

    void OnClickSpiritStoneInfoBtn()
    {
        m_SpiritStoneInfoPopupObj.SetActive(true);
    }

    void OnClickSpiritStoneInfoPopup()
    {
        m_SpiritStoneInfoPopupObj.SetActive(false);
    }

    public void OnClickSpiritStoneSlot(byte slotIdx)
    {
        // A slot with a stone first closes the manage screen. If its unequip button is showing, a
        // confirm box with the comma-formatted unequip price appears and, on yes, the unequip
        // request is sent.
        if (m_SpiritStoneSlotList[slotIdx].StoneInfo != null) {

            if (m_SpiritManageMain != null && m_SpiritManageMain.gameObject.activeSelf) {
                m_SpiritManageMain.Close();
            }

            if (m_SpiritEnchantPopup != null) {
                if (m_SpiritStoneSlotList[slotIdx].GetEquipBtnState()) {  // 장착해제 버튼 활성화 상태인 경우 슬릇 아이템 장착해제버튼을 활성화 상태로 표시
                    // 슬릇을 비우시겠습니까?
                    m_MsgBoxYN.OpenByFullStrDesc(() => {
                        UnequipStone(slotIdx);
                    }, "ui_item_select_empty_check",
                    string.Format(
                        SingletonBehaviour<DBManager>.Instance.GetText("ui_item_select_empty_caution"),
                        UIUtil.ConvertToNumStrWithComma(NumValCalculator.CalcSpiritStoneUnequipPrice(m_SpiritStoneSlotList[slotIdx].StoneInfo))
                    ),
                    "ui_item_select_bt_empty");
                } else {
                    // Marks this slot's button and opens the enchant popup. Its callbacks
                    // re-render the tab on change, open the manage screen to replace the stone,
                    // and clear the slot's button on close.
                    ResetSlotBtn(slotIdx, true);
                    m_SpiritEnchantPopup.Open(m_SpiritStoneSlotList[slotIdx].StoneInfo, (SpiritStone s) => {
                        RenderSpiritStone();
                        ResetSlotBtn(slotIdx, true);
                    }, isRight: false, card: CardInfo, slotIdx: slotIdx, canEnchant: true, onReplaceFunc: () => {
                        // 구슬 관리 화면
                        m_SpiritManageMain.Open(false, CardInfo, slotIdx);
                    }, onSuccessCloseFunc: null, onCloseFunc: () => {
                        ResetSlotBtn(slotIdx, false);
                    });
                }
            }

        } else {
            // An empty slot clears the buttons, closes any enchant popup and opens the manage
            // screen on this slot.
            ResetSlotBtn(slotIdx, false);

            if (m_SpiritEnchantPopup != null && m_SpiritEnchantPopup.gameObject.activeSelf) {
                m_SpiritEnchantPopup.Close();
            }

            // 구슬 관리 화면
            if (m_SpiritManageMain != null) {
                m_SpiritManageMain.Open(false, CardInfo, slotIdx);
            }
        }
    }

    /// <summary>
    /// Among slots holding a stone, the given slot gets equipF and any other slot with its button
    /// on is switched off; empty slots are left as they are.
    /// </summary>
    void ResetSlotBtn(byte slotIdx, bool equipF)
    {
        for (int i = 0; i < m_SpiritStoneSlotList.Count; i++) {
            if (m_SpiritStoneSlotList[i].StoneInfo == null) {
                continue;
            }

            if (i == slotIdx) {
                m_SpiritStoneSlotList[i].SetEquipBtnState(equipF);
            } else {
                if (m_SpiritStoneSlotList[i].StoneInfo != null) {
                    if (m_SpiritStoneSlotList[i].GetEquipBtnState())
                        m_SpiritStoneSlotList[i].SetEquipBtnState(false);    // 슬롯에 이넘이 장착되어 있는 상태에서 장착해제 버튼을 누르지 않고 해제 버튼을 누르면 장착해제 버튼을 비활성화시킴
                }
            }
        }
    }

    void UnequipStone(int slotIdx)
    {
        // Registers for the reply before sending. Item ID 0 tells the server to empty the given
        // slot.
        SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_ITEM_EQUIP, this);

        var packet = new CS_Item_Equip();
        packet.card_sid = CardInfo.Handle;
        packet.slot = (byte)slotIdx;
        packet.item_sid = 0;    // 해당 값과 동일한 경우 슬롯을 해제하는 형식으로 동작함

        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(packet);
    }

    void OnRecv_SC_Item_Equip(SC_Item_Equip msg)
    {
        SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_ITEM_EQUIP, this);

        // Result 4 opens the gold-shortage notice; any other failure returns without a message. On
        // success, an open enchant popup is closed.
        if (msg.result != 0) {
            if (msg.result == 4) {
                MsgBoxManager.Instance.MsgBoxNotice.OpenShortageGoldNotice(MsgBoxManager.Instance.MsgBoxYN, "ui_item_none_gold", "ui_item_none_gold_enc_caution");
            }
            return;
        }

        if (m_SpiritEnchantPopup != null && m_SpiritEnchantPopup.gameObject.activeSelf) {
            m_SpiritEnchantPopup.Close();
        }
    }

    public void RefreshSpiritStone(bool bUpdateSpiritStonePopup = true)
    {
        eChElement element = eChElement.nothing;

        // Skips the update while the first slot is inactive in the hierarchy, meaning the stone
        // tab is not shown.
        if (!m_SpiritStoneSlotList[0].gameObject.activeInHierarchy) {
            return;
        }

        for (int i = 0; i < m_SpiritStoneSlotList.Count; i++) {
            // Slot i takes element i + 1 from the character's elements, or nothing when the list
            // is too short. The last argument is true unless the card is a special card.
            element = CardInfo.CharInfo.Ch_Elements.Count > i + 1 ? CardInfo.CharInfo.Ch_Elements[i + 1] : eChElement.nothing;
            m_SpiritStoneSlotList[i].SetData(element, CardInfo.GetSpiritStone(i), (byte)i, CardInfo.IsLastSSSlotOpen, CardInfo.CharInfo.Ch_Sorttype_Enum != eChSortType.SPECIAL_CARD);
        }
    }

    /// <summary>
    /// Closes at once, without the fly-out tween, and does not run OnCloseFunc.
    /// </summary>
    public void Close()
    {
        if (m_SpiritEnchantPopup != null && m_SpiritEnchantPopup.gameObject.activeSelf) {
            m_SpiritEnchantPopup.Close();
        }

        if (m_SpiritManageMain != null && m_SpiritManageMain.gameObject.activeSelf) {
            m_SpiritManageMain.Close();
        }

        gameObject.SetActive(false);
    }

    #region Full Screen Card
    bool OnClickCloseBtn()
    {
        if (m_SpiritEnchantPopup != null && m_SpiritEnchantPopup.gameObject.activeSelf) {
            m_SpiritEnchantPopup.Close();
        }

        var tweenTrans = m_FullSizeCard.GetComponent<TweenTransform>();
        // Returns false while the full-screen transform tween is running. Otherwise it disables
        // the close button, fades the panels, plays the fly-in backwards and clears the high-res
        // texture.
        if (tweenTrans.enabled) {
            return false;
        }

        m_CloseBtn.isEnabled = false;

        foreach (var panelObj in m_AlphaPanelObjs) {
            var panelAlpha = TweenAlpha.Begin(panelObj, 0.3f, 0.01f);
        }

        var tweenPos = m_FullSizeCard.GetComponent<TweenPosition>();
        // When the fly-out ends, the popup deactivates and the one-shot OnCloseFunc runs.
        tweenPos.onFinished = delegate (UITweener tw) {
            gameObject.SetActive(false);

            if (OnCloseFunc != null) {
                var func = OnCloseFunc;
                OnCloseFunc = null;
                func();
            }
        };
        tweenPos.Play(false);

        m_FullSizeCard.HighImgTextureClear();

        return true;
    }

    bool OnClickFullSizeCard()
    {
        // Refused while the card texture is downloading or the fly-in tween is running, so toggles
        // cannot overlap. Otherwise the card and the backdrop tween toggle together.
        if (m_FullSizeCard.IsDownloading) {
            return false;
        }

        var tweenPos = m_FullSizeCard.GetComponent<TweenPosition>();
        if (tweenPos.enabled) {
            return false;
        }

        m_FullSizeCard.m_RareEffLayerObj.SetActive(false);
        var tweenTrans = m_FullSizeCard.GetComponent<TweenTransform>();
        tweenTrans.Toggle();

        m_FullScreenCardBackTw.gameObject.SetActive(true);
        m_FullScreenCardBackTw.Toggle();
        // A backdrop tween factor of 0 or less is treated as entering full screen. Collection info
        // is then built or requested once, the normal toggle is enabled and the texture download
        // is started for the opposite form.
        if (m_FullScreenCardBackTw.tweenFactor <= 0.0f) {
            // 컬렉션 정보를 한 번이라도 가져오지 못했다면 얻어 온다.
            if (m_CollectionCardInfo == null) {
                if (CardInfo.CharInfo.IsEvolutioned) {
                    m_CollectionCardInfo = new CollectionCardInfo { };
                    m_CollectionCardInfo.state = 2;
                    m_CollectionCardInfo.info.Col_Player_N = CardInfo.CharInfo.Ch_Number;
                    m_CollectionCardInfo.info.Col_Player_E = CardInfo.ID;
                } else {
                    // 컬렉션 정보를 서버에 요청하여 카드 도감 정보를 가져옴
                    var req = new CS_CollectionList();
                    SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
                }
            }
            SetEnableNormalRadioBtn(true);

            // 3성 이하 카드에 한해 일반모드로 UI상에서 보일 수 있도록 한다.
            m_FullSizeCard.StartTextureDownLoad(CardInfo.CharInfo.IsEvolutioned ? m_FullScreenCardBackNormalRadioBtn.gameObject : m_FullScreenCardBackEvolutionRadioBtn.gameObject);
        }

        // Updates the toggles on every call, whether entering or leaving full screen.
        RefreshNormalEvolutionMode();

        return true;
    }

    /// <summary>
    /// Replaces any existing info with the state and IDs from CollectionManager and updates only
    /// the evolution toggle's enabled state; no mode is checked here.
    /// </summary>
    public void OnRecvCollectionInfo()
    {
        m_CollectionCardInfo = new CollectionCardInfo { };
        m_CollectionCardInfo.state = Singleton<CollectionManager>.Instance.GetCollectionState(CardInfo.CharInfo, out m_CollectionCardInfo.info);
        SetEnableEvolutionRadioBtn(m_CollectionCardInfo.state == 2);
    }
    #endregion

    #endregion

    #region Class
    /// <summary>
    /// State plus the normal (Col_Player_N) and evolved (Col_Player_E) IDs used by the full-screen
    /// mode toggles. State 2 enables the evolution toggle.
    /// </summary>
    private class CollectionCardInfo
    {
        public byte state;
        public ColPlayerInfo info;
    }
    #endregion


    private void SetTeamAffectionInfo()
    {
        // 호감도 정보
        bool isOwn = (m_Card.Handle != 0 && Singleton<Inventory>.Instance.GetCard(m_Card.Handle) != null);
        // The panel is hidden for unowned cards, and unowned user-side cards return right away.
        // Other unowned cards, such as rival cards, continue but stay hidden; managers also hide
        // the panel.
        ParentTeamAffection.gameObject.SetActive(isOwn);
        if (!isOwn && m_Card.CardOwner == eINVENCARD_OWN.USER) return;
        bool isManager = m_Card.CharInfo.Ch_Position.IsManager();
        ParentTeamAffection.gameObject.SetActive(!isManager);
        if (isManager) {
            return;
        }
        // The effect text comes from the description of skill 961 at level 1, with the love value
        // as the second argument, or 0 when there is none.
        Skill skillData = SingletonBehaviour<DBManager>.Instance.GetSkill(961);
        BasicTeamAffection teamAffection = SingletonBehaviour<PlayerAssetManager>.Instance.GetBasicTeamAffection(m_Card.CharInfo.Ch_Number);
        // Owned user cards use the stored affection, rival cards use their nonzero RivalCardLove,
        // and any other card gets the level-0 text with all hearts hidden.
        if (teamAffection != null && m_Card.CardOwner == eINVENCARD_OWN.USER)           // 카드가 내 소유일 경우

            SetTeamAffectionSprite(ParentTeamAffection, skillData, teamAffection.love);

        else if(m_Card.CardOwner == eINVENCARD_OWN.RIVAL && m_Card.RivalCardLove != 0)  // 상대 카드일 경우 로비에서 호감도 정보를 가진다.

            SetTeamAffectionSprite(ParentTeamAffection, skillData, m_Card.RivalCardLove); 
        
        else            // 뽑기 선수일 경우
        {
            ParentTeamAffection.Find("LabelEffect").GetComponent<UILabel>().text = skillData.GetDescStr(1, 0);

            // 하트표시
            Transform heartTrans = ParentTeamAffection.Find("Heart");
            for (int idx = 0; idx < 3; idx++) {
                var sprHartEnable = heartTrans.Find(string.Format("Enable{0}", idx)).GetComponent<UISprite>();
                sprHartEnable.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Each heart i covers love from i*10 upward, with fill (love - i*10) * 0.1. Example: love 15
    /// gives heart 0 fill 1.5, heart 1 fill 0.5, and heart 2 hidden because 15 - 20 is negative.
    /// </summary>
    private void SetTeamAffectionSprite(Transform _ParentTeamAffection,Skill _SkillData, int nLove)
    {
        _ParentTeamAffection.Find("LabelEffect").GetComponent<UILabel>().text = _SkillData.GetDescStr(1, nLove);

        // 하트표시
        Transform heartTrans = _ParentTeamAffection.Find("Heart");

        // fillAmount 변수는 0.0f ~ 1.0f 으로 값을 조절해야함.
        float fHelpValue = nLove;   // 정상적인 형변환이 이루어지지 않으므로 도움 변수를 사용한다.
        for (int i = 0; i < 3; i++) {
            var sprHartEnable = heartTrans.Find(string.Format("Enable{0}", i)).GetComponent<UISprite>();

            float fOriginalValue = fHelpValue - (i * 10);
            if (fOriginalValue > 0) {
                sprHartEnable.gameObject.SetActive(true);
                float fValue = fOriginalValue * 0.1f;
                sprHartEnable.fillAmount = fValue;
            }
            else {
                sprHartEnable.gameObject.SetActive(false);
                continue;
            }
        }
    }


    /// <summary>
    /// Activates the affection popup object before opening it with the shown card.
    /// </summary>
    void TeamAffectionPopupClick()
    {
        TeamAffectionPopup.gameObject.SetActive(true);
        TeamAffectionPopup.Open(m_Card);
    }


    void OpenSpecialCharInfoPopup(bool isForCharType = false)
    {
        // Shows either the "CharType" page or the "Special" page, resets alpha to opaque, and
        // replays the slide-in from its start position.
        UIUtil.ActivateChildWithName(m_SpecialCharInfoPopupObj.transform.Find("Content"), isForCharType ? "CharType" : "Special");

        m_SpecialCharInfoPopupObj.gameObject.SetActive(true);
        m_SpecialCharInfoPopupObj.collider.enabled = true;
        var tweenAlpha = m_SpecialCharInfoPopupObj.GetComponent<TweenAlpha>();
        tweenAlpha.alpha = 1f;
        tweenAlpha.enabled = false;
        var tweenTrans = m_SpecialCharInfoPopupObj.GetComponent<TweenPosition>();
        // The finish handler is attached only once. Each time the slide-in ends, it schedules an
        // automatic close after 3 seconds.
        if (tweenTrans.onFinished == null) {
            tweenTrans.onFinished = delegate (UITweener tween) {
                Invoke("CloseSpecialCharInfoPopup", 3.0f);
            };
        }
        // Cancels an earlier scheduled close, so reopening restarts the 3-second wait after the
        // new slide-in.
        CancelInvoke("CloseSpecialCharInfoPopup");
        tweenTrans.Play(true);
        tweenTrans.Reset();
        tweenTrans.position = tweenTrans.from;
    }

    void CloseSpecialCharInfoPopup()
    {
        CancelInvoke("CloseSpecialCharInfoPopup");

        // The disabled collider marks a close already in progress, so a tap and the timer cannot
        // both start the fade.
        if (!m_SpecialCharInfoPopupObj.activeSelf || !m_SpecialCharInfoPopupObj.collider.enabled) {
            return;
        }
        m_SpecialCharInfoPopupObj.collider.enabled = false;

        var tweenAlpha = m_SpecialCharInfoPopupObj.GetComponent<TweenAlpha>();
        // The fade's finish handler is also attached once and deactivates the popup when the alpha
        // tween ends.
        if (tweenAlpha.onFinished == null) {
            tweenAlpha.onFinished = delegate (UITweener tween) {
                tween.gameObject.SetActive(false);
            };
        }

        tweenAlpha.Play(true);
        tweenAlpha.Reset();
    }

    void OnClickSpecialCharBtn()
    {
        OpenSpecialCharInfoPopup();
    }

    void OnClickCharType()
    {
        OpenSpecialCharInfoPopup(true);
    }

    void OnClickSpecialCharInfoPopup()
    {
        CloseSpecialCharInfoPopup();
    }

    void OnClickSellStone()
    {
        if (m_SpiritManageMain != null) {
            // Opens the stone manage screen with true instead of a card and slot, which the inline
            // comment ties to the disposal tab.
            m_SpiritManageMain.Open(true);   // 구슬 관리 화면 SS 처분 탭으로 열기
        }
    }

    void OnClickCollectionStone()
    {
        // Closes immediately, without OnCloseFunc, before switching to the collection screen.
        Close();
        MenuMain.instance.ShowCollection(true);
    }

    void OnClickCharForumBtn()
    {
        if (MsgBoxManager.Instance != null)
            MsgBoxManager.Instance.CharForumPopup.Open(true, m_Card.CharInfo.Ch_ID);
    }

    /// <summary>
    /// Closes the innermost open layer in priority order: specialize, enchant, manage, info popups,
    /// evolution, chain, full screen, then the popup itself. For sub-popups, Waiting is cleared
    /// right away. For full screen and close, Waiting is cleared only if the action was refused;
    /// leaving full screen clears it when its backdrop tween ends.
    /// </summary>
    public void AppBackButtonClick()
    {
        if (m_SpecializePopup.gameObject.activeSelf) {
            m_SpecializePopup.OnAppBackButtonClick();
            AppBackButtonManager.Instance.Waiting = false;
        } else if (m_SpiritEnchantPopup != null && m_SpiritEnchantPopup.gameObject.activeSelf) {
            m_SpiritEnchantPopup.Close();
            AppBackButtonManager.Instance.Waiting = false;
        } else if (m_SpiritManageMain != null && m_SpiritManageMain.gameObject.activeSelf) {
            m_SpiritManageMain.Close();
            AppBackButtonManager.Instance.Waiting = false;
        } else if (m_PrismSlotInfoPopupObj.activeSelf) {
            OnClickPrismSlotPopup();
            AppBackButtonManager.Instance.Waiting = false;
        } else if (m_StatInfoPopupObj.activeSelf) {
            OnClickStatInfoPopup();
            AppBackButtonManager.Instance.Waiting = false;
        } else if (m_SpiritStoneInfoPopupObj.activeSelf) {
            OnClickSpiritStoneInfoPopup();
            AppBackButtonManager.Instance.Waiting = false;
        } else if (m_EvolutionPopup.gameObject.activeSelf) {
            m_EvolutionPopup.OnAppBackButtonClick();
            AppBackButtonManager.Instance.Waiting = false;
        } else if (m_CharChainPopup.gameObject.activeSelf) {
            m_CharChainPopup.OnAppBackButtonClick();
            AppBackButtonManager.Instance.Waiting = false;
        } else if (m_FullScreenCardBackTw.gameObject.activeSelf) {
            if (!OnClickFullSizeCard()) {
                AppBackButtonManager.Instance.Waiting = false;
            }
        } else if (!OnClickCloseBtn()) {
            AppBackButtonManager.Instance.Waiting = false;
        }
    }

    /// <summary>
    /// Does nothing when subtitles are off. The sound name is prefixed with "subtitles_", and a DB
    /// text equal to that key is treated as missing. Otherwise a bubble is created under the
    /// full-size card at local z -1 with identity rotation and unit scale.
    /// </summary>
    public void CreateCardInfoSpeechBubble(string strSpeech)
    {
        if(!Singleton<OptionManager>.Instance.SpeechBubble)
        {
            return;
        }

        strSpeech = "subtitles_" + strSpeech;

        if (SingletonBehaviour<DBManager>.Instance.GetText(strSpeech).Equals(strSpeech)) {
            return;
        }

        GameObject ob = Instantiate(PrefabSpeechBubble) as GameObject;

        ob.transform.parent = m_FullSizeCard.transform;
        ob.transform.localPosition = Vector3.back;
        ob.transform.localRotation = Quaternion.identity;
        ob.transform.localScale = Vector3.one;
        var scr = ob.GetComponent<CCardInfoSpeechBubble>();

        scr.SetSpeechBubble(SingletonBehaviour<DBManager>.Instance.GetText(strSpeech));
    }

    /// <summary>
    /// Passed to every sound call built in Awake; it forwards the played sound's name to the
    /// subtitle bubble.
    /// </summary>
    void CardInfoSpeechBubble(string SoundName)
    {
        CreateCardInfoSpeechBubble(SoundName);
    }
}
